// Stand-in for UnityEngine.Object: instance ids and names, "== null" for destroyed objects, Instantiate (a deep copy of a whole
// hierarchy with its components, references inside it pointing at the copies), Destroy at the end of the frame, DontDestroyOnLoad,
// FindObjectOfType(s) over active objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	public class Object
	{
		static int nextId;
		int id = ++nextId;
		string objName = "";
		internal bool destroyed;

		public string name
		{
			get { Component c = this as Component; return c != null && (object)c.go != null ? c.go.name : objName; }
			set { Component c = this as Component; if (c != null && (object)c.go != null) c.go.name = value; else objName = value; }
		}

		public int GetInstanceID() { return id; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		/// <summary>
		/// Reference equality in this stub, so a destroyed object does not Equals(null) even though
		/// it is == null. Unity's Equals compares the same way as its == operator.
		/// </summary>
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return id; }

		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { EngineHost.QueueDestroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { EngineHost.QueueDestroy(obj, t); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target is Component ? ((Component)target).go : null);
			if ((object)g != null)
				g.keep = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in EngineHost.Live(type))
				return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> all = new List<T>();
			foreach (Object o in EngineHost.Live(typeof(T)))
				all.Add((T)o);
			return all.ToArray();
		}

		public static Object Instantiate(Object original) { return Clone(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }

		// Copies the GameObject (or the component's GameObject) with its children as a new root, then wakes the copy.
		static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (Dead(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).go : null);
			if ((object)src == null)
			{
				// An object outside any GameObject gets a shallow field copy here, so arrays,
				// lists and dictionaries stay shared between the original and the copy. Unity's
				// Instantiate gives such an object copies of its own.
				Object copy = (Object)original.MemberwiseClone();
				copy.id = ++nextId;
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(src, null, map);
			foreach (KeyValuePair<object, object> kv in map)
				if (kv.Key is Component && !(kv.Key is Transform))
					CopyFields(kv.Key, kv.Value, map, 0);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = place ? position : src.transform.position;
			root.transform.localRotation = place ? rotation : src.transform.rotation;
			EngineHost.Wake(root);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, GameObject parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(src.name);
			g.tag = src.tag;
			g.layer = src.layer;
			g.self = src.self;
			Transform t = g.transform, st = src.transform;
			t.lpos = st.lpos;
			t.lrot = st.lrot;
			t.lscale = st.lscale;
			if ((object)parent != null)
			{
				t.parentT = parent.transform;
				parent.transform.children.Add(t);
			}
			map[src] = g;
			map[st] = t;
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed)
					map[c] = g.Attach((Component)Activator.CreateInstance(c.GetType(), true), false);
			foreach (Transform child in st.children)
				CopyTree(child.go, g, map);
			return g;
		}

		// Fields copied as Unity serializes them: for the game's scripts the public and [SerializeField] ones of serializable types;
		// for the engine's and plug-ins' stand-ins every field but delegates.
		static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				bool stub = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					if (!stub && (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || !(f.IsPublic || Marked(f)) || !Serializable(f.FieldType)))
						continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
				}
			}
			if (src is Behaviour)
				((Behaviour)dst).isEnabled = ((Behaviour)src).isEnabled;
		}

		static bool Marked(FieldInfo f)
		{
			foreach (object a in f.GetCustomAttributes(true))
				if (a.GetType().Name.StartsWith("SerializeField"))
					return true;
			return false;
		}

		static bool Serializable(Type t)
		{
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Serializable(t.GetGenericArguments()[0]);
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType && t.Assembly != typeof(object).Assembly;
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsValueType)
				return v;
			object m;
			if (v is Object)
				return map.TryGetValue(v, out m) ? m : v;
			// Deeper than this, a plain class, array or list is handed to the clone as the same
			// instance, shared with the original. Unity's serialized copies never share such
			// values between the original and its clone.
			if (depth > 7)
				return v;
			Type t = v.GetType();
			Array a = v as Array;
			if (a != null && a.Rank == 1)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v)
					copy.Add(CopyValue(e, map, depth + 1));
				return copy;
			}
			if (Serializable(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object copy = Activator.CreateInstance(t, true);
				CopyFields(v, copy, map, depth + 1);
				return copy;
			}
			return v;
		}
	}
}

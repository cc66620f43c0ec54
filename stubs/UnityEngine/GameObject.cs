// Stand-in for UnityEngine.GameObject: name, tag, layer, active state, its Transform and components (found by type, base type or
// interface), the scene-wide Find calls over active objects, and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool self = true, asset, keep;
		readonly Transform tr;

		/// <summary>
		/// Any string is taken as the tag in this stub, and FindGameObjectsWithTag then matches it,
		/// unlike Unity, which throws when a tag that is not defined in the Tag Manager is set.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is kept as the layer here, unlike Unity, which accepts only 0 to 31 and logs an
		/// error for other values.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			tr = (Transform)Attach(new Transform(), false);
			EngineHost.Created(this);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return !asset && !destroyed && self && ((object)tr.parentT == null || tr.parentT.go.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (self == value)
				return;
			bool was = activeInHierarchy;
			self = value;
			EngineHost.ActiveChanged(this, was);
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (Transform child in tr.children.ToArray())
				child.go.SetActiveRecursively(state);
			SetActive(state);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) { return Attach((Component)Activator.CreateInstance(componentType, true), true); }

		internal Component Attach(Component c, bool wake)
		{
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour)
				EngineHost.behaviours.Add((MonoBehaviour)c);
			if (wake && activeInHierarchy)
				EngineHost.Activate(this);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (!c.destroyed && c.GetType().Name == type)
					return c;
			return null;
		}

		internal void Collect<T>(List<T> into, bool children)
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T)
					into.Add((T)(object)c);
			if (children)
				foreach (Transform child in tr.children)
					if (child.go.activeInHierarchy)
						child.go.Collect(into, true);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject g in EngineHost.Live(typeof(GameObject)))
				if (g.name == name)
					return g;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject g in EngineHost.Live(typeof(GameObject)))
				if (g.tag == tag)
					found.Add(g);
			return found.ToArray();
		}

		public void SendMessage(string methodName) { Send(methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Send(methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, value, true, options); }

		// Calls the method on every script of this object, enabled or not; an inactive object gets nothing.
		void Send(string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour && !c.destroyed)
						received |= EngineHost.Call((MonoBehaviour)c, methodName, value, hasValue);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}

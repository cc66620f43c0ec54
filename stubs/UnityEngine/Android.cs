// Stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJNI, AndroidJNIHelper): there is no Java here,
// so each call is printed and answers the default value.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct jvalue
	{
		public IntPtr l;
	}

	public class AndroidJavaObject : IDisposable
	{
		internal readonly string className;
		readonly IntPtr raw;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			// Two objects made with the same class and arguments share one handle in this stub,
			// whereas in Unity each constructor call makes a new Java object.
			raw = AndroidJNI.Handle(className + "(" + AndroidJNI.Args(args) + ")");
			Debug.Log("Java: new " + AndroidJNI.Describe(raw));
		}

		protected AndroidJavaObject(string className, bool isClass)
		{
			this.className = className;
			raw = AndroidJNI.Handle(className);
		}

		public IntPtr GetRawObject() { return raw; }

		public IntPtr GetRawClass() { return AndroidJNI.Handle(className); }

		public void CallStatic(string method, params object[] args)
		{
			Debug.Log("Java: " + className + "." + method + "(" + AndroidJNI.Args(args) + ")");
		}

		public T GetStatic<T>(string field)
		{
			Debug.Log("Java: " + className + "." + field);
			return default(T);
		}

		public void Dispose() { }

		public override string ToString() { return AndroidJNI.Describe(raw); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}

	public static class AndroidJNI
	{
		// What each handed-out reference stands for (one reference per description), so that calls through raw references print readably.
		static readonly Dictionary<IntPtr, string> names = new Dictionary<IntPtr, string>();
		static readonly Dictionary<string, IntPtr> handles = new Dictionary<string, IntPtr>();

		internal static IntPtr Handle(string name)
		{
			IntPtr p;
			if (!handles.TryGetValue(name, out p))
			{
				p = new IntPtr(handles.Count + 1);
				handles[name] = p;
				names[p] = name;
			}
			return p;
		}

		internal static string Describe(IntPtr p)
		{
			string s;
			return names.TryGetValue(p, out s) ? s : "null";
		}

		internal static string Args(object[] args)
		{
			if (args == null)
				return "";
			string[] s = new string[args.Length];
			for (int i = 0; i < args.Length; i++)
				s[i] = args[i] == null ? "null" : (args[i] is string ? "\"" + args[i] + "\"" : args[i].ToString());
			return string.Join(", ", s);
		}

		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			string[] s = new string[args.Length];
			for (int i = 0; i < args.Length; i++)
				s[i] = Describe(args[i].l);
			Debug.Log("Java: " + Describe(obj) + "." + Describe(methodID) + "(" + string.Join(", ", s) + ")");
			return IntPtr.Zero;
		}

		public static void DeleteLocalRef(IntPtr obj) { }
	}

	public static class AndroidJNIHelper
	{
		public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature)
		{
			// javaClass is ignored in this stub, whereas Unity looks the method up in that class.
			return AndroidJNI.Handle(methodName + signature);
		}

		public static string GetSignature(object obj)
		{
			AndroidJavaObject o = obj as AndroidJavaObject;
			return o != null ? "L" + o.className.Replace('.', '/') + ";" : "";
		}

		public static jvalue[] CreateJNIArgArray(object[] args)
		{
			jvalue[] v = new jvalue[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				AndroidJavaObject o = args[i] as AndroidJavaObject;
				v[i].l = o != null ? o.GetRawObject() : AndroidJNI.Handle(AndroidJNI.Args(new object[] { args[i] }));
			}
			return v;
		}
	}
}

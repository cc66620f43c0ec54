// Stand-in for UnityEngine.Component and Behaviour: the link to the owning GameObject and the shortcuts to its members;
// Behaviour.enabled sends OnEnable/OnDisable to scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public Rigidbody rigidbody { get { return go.GetComponent<Rigidbody>(); } }
		public Collider collider { get { return go.GetComponent<Collider>(); } }
		public Renderer renderer { get { return go.GetComponent<Renderer>(); } }
		public Camera camera { get { return go.GetComponent<Camera>(); } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }

		public T[] GetComponents<T>()
		{
			List<T> all = new List<T>();
			go.Collect(all, false);
			return all.ToArray();
		}

		// Like Unity's default, only objects active in the hierarchy are searched.
		public T[] GetComponentsInChildren<T>()
		{
			List<T> all = new List<T>();
			if (go.activeInHierarchy)
				go.Collect(all, true);
			return all.ToArray();
		}
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				MonoBehaviour b = this as MonoBehaviour;
				if (b != null && (object)go != null && b.awoken && go.activeInHierarchy)
					EngineHost.SetEnabledState(b, value);
			}
		}
	}
}

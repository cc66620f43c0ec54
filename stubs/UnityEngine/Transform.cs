// Stand-in for UnityEngine.Transform: the parent/child hierarchy and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public sealed class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 lpos = Vector3.zero, lscale = Vector3.one;
		internal Quaternion lrot = Quaternion.identity;

		internal Transform() { }

		public Vector3 localPosition { get { return lpos; } set { lpos = value; } }
		public Quaternion localRotation { get { return lrot; } set { lrot = value; } }
		public Vector3 localScale { get { return lscale; } set { lscale = value; } }

		public Vector3 position
		{
			get { return (object)parentT == null ? lpos : parentT.ToWorld(lpos); }
			set { lpos = (object)parentT == null ? value : parentT.ToLocal(value); }
		}

		public Quaternion rotation
		{
			get { return (object)parentT == null ? lrot : parentT.rotation * lrot; }
			set { lrot = (object)parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		/// <summary>
		/// Multiplies the scales axis by axis and ignores the parents' rotations, which Unity's
		/// lossyScale takes into account, so rotated, unevenly scaled parents give other values.
		/// </summary>
		public Vector3 lossyScale { get { return (object)parentT == null ? lscale : Vector3.Scale(parentT.lossyScale, lscale); } }

		Vector3 ToWorld(Vector3 p)
		{
			for (Transform t = this; (object)t != null; t = t.parentT)
				p = t.lpos + t.lrot * Vector3.Scale(t.lscale, p);
			return p;
		}

		Vector3 ToLocal(Vector3 p)
		{
			if ((object)parentT != null)
				p = parentT.ToLocal(p);
			p = Quaternion.Inverse(lrot) * (p - lpos);
			return new Vector3(Div(p.x, lscale.x), Div(p.y, lscale.y), Div(p.z, lscale.z));
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		public void Translate(float x, float y, float z) { Translate(x, y, z, Space.Self); }
		public void Translate(float x, float y, float z, Space relativeTo)
		{
			Vector3 v = new Vector3(x, y, z);
			position = position + (relativeTo == Space.Self ? TransformDirection(v) : v);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(xAngle, yAngle, zAngle, Space.Self); }
		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(xAngle, yAngle, zAngle);
			if (relativeTo == Space.Self)
				lrot = lrot * q;
			else
				rotation = q * rotation;
		}

		// Setting the parent keeps the world position, rotation and scale, as Unity does.
		public Transform parent
		{
			get { return parentT; }
			set
			{
				if ((object)value == parentT)
					return;
				for (Transform p = value; (object)p != null; p = p.parentT)
					if ((object)p == this)
						throw new UnityException("A transform cannot be its own ancestor.");
				bool was = go.activeInHierarchy;
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				if ((object)parentT != null)
					parentT.children.Remove(this);
				parentT = value;
				if ((object)value != null)
					value.children.Add(this);
				position = pos;
				rotation = rot;
				Vector3 ps = (object)value == null ? Vector3.one : value.lossyScale;
				lscale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				EngineHost.ActiveChanged(go, was);
			}
		}

		public int childCount { get { return children.Count; } }
		/// <summary>
		/// A bad index throws the list's ArgumentOutOfRangeException here; Unity throws a
		/// UnityException for a child out of bounds.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }

		// A path of child names ("a/b"); inactive children are found too.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.go.name == part)
					{
						next = c;
						break;
					}
				if ((object)next == null)
					return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}

// Stand-in for Unity's physics (Rigidbody, Collider, BoxCollider, Collision, LayerMask, Physics): plain integration of velocity
// and box-overlap messages (OnTriggerEnter/Exit, OnCollisionEnter) following the project's layer-collision table; no collision response.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		// Below this speed a body falls asleep (its velocity becomes zero), as Unity's sleepVelocity.
		const float sleepVelocity = 0.14f;

		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public RigidbodyConstraints constraints;
		public RigidbodyInterpolation interpolation;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

		/// <summary>
		/// Empty here; in Unity WakeUp wakes a sleeping body, while this stub's bodies have no
		/// sleep state to leave, only a velocity zeroed in Step.
		/// </summary>
		public void WakeUp() { }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity += Change(force, mode);
		}

		/// <summary>
		/// The torque is divided by mass here, where Unity uses the body's inertia tensor, so the
		/// angular velocity differs from Unity's for the same torque.
		/// </summary>
		public void AddTorque(float x, float y, float z, ForceMode mode)
		{
			angularVelocity += Change(new Vector3(x, y, z), mode);
		}

		// Pushes away from the explosion, fading linearly to nothing at the radius (a radius of 0 does not fade).
		public void AddExplosionForce(float force, Vector3 explosionPosition, float radius)
		{
			Vector3 d = position - explosionPosition;
			float dist = d.magnitude;
			if (radius > 0f && dist >= radius)
				return;
			float f = radius > 0f ? force * (1f - dist / radius) : force;
			velocity += Change(d.normalized * f, ForceMode.Force);
		}

		Vector3 Change(Vector3 f, ForceMode mode)
		{
			if (isKinematic)
				return Vector3.zero;
			switch (mode)
			{
				case ForceMode.Force: return f * (Time.fixedDeltaTime / mass);
				case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
				case ForceMode.Impulse: return f / mass;
				default: return f;
			}
		}

		/// <summary>
		/// Unlike Unity, which accelerates bodies by gravity each step unless useGravity is off,
		/// this step adds no gravity; only set velocities move a body.
		/// </summary>
		internal void Step(float dt)
		{
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0f;
			if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) angularVelocity.x = 0f;
			if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) angularVelocity.y = 0f;
			if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) angularVelocity.z = 0f;

			if (velocity != Vector3.zero)
				transform.position = transform.position + velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 0f)
				transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;

			velocity *= Mathf.Max(0f, 1f - drag * dt);
			angularVelocity *= Mathf.Max(0f, 1f - angularDrag * dt);
			if (velocity.sqrMagnitude < sleepVelocity * sleepVelocity && angularVelocity.sqrMagnitude < sleepVelocity * sleepVelocity)
			{
				velocity = Vector3.zero;
				angularVelocity = Vector3.zero;
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The rigidbody on this object or the nearest parent.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null)
						return r;
				}
				return null;
			}
		}

		// The world box: its centre and its three half-axes.
		internal virtual bool WorldBox(out Vector3 c, out Vector3 ax, out Vector3 ay, out Vector3 az)
		{
			c = ax = ay = az = Vector3.zero;
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override bool WorldBox(out Vector3 c, out Vector3 ax, out Vector3 ay, out Vector3 az)
		{
			Transform t = transform;
			Vector3 s = t.lossyScale;
			Quaternion r = t.rotation;
			c = t.position + r * Vector3.Scale(center, s);
			ax = r * new Vector3(size.x * s.x * 0.5f, 0, 0);
			ay = r * new Vector3(0, size.y * s.y * 0.5f, 0);
			az = r * new Vector3(0, 0, size.z * s.z * 0.5f);
			return true;
		}
	}

	public class Collision
	{
		public Collider collider;
		public Rigidbody rigidbody;
		public Vector3 relativeVelocity;

		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
	}

	public struct LayerMask
	{
		public static int NameToLayer(string name)
		{
			return Array.IndexOf(ProjectSettings.layers, name);
		}
	}

	// The project's tags, layers and layer-collision table, from ProjectSettings/TagsAndLayers.txt beside the game.
	internal static class ProjectSettings
	{
		internal static readonly string[] layers = new string[32];
		internal static readonly List<string> tags = new List<string>();
		internal static readonly bool[,] ignore = new bool[32, 32];

		static ProjectSettings()
		{
			string path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagsAndLayers.txt");
			if (!File.Exists(path))
			{
				layers[0] = "Default";
				tags.Add("Untagged");
				return;
			}
			foreach (string raw in File.ReadAllLines(path))
			{
				string line = raw.Trim();
				if (line.StartsWith("tag "))
					tags.Add(line.Substring(4).Trim());
				else if (line.StartsWith("layer "))
				{
					string rest = line.Substring(6).Trim();
					int sp = rest.IndexOf(' ');
					layers[int.Parse(rest.Substring(0, sp))] = rest.Substring(sp + 1).Trim();
				}
			}
			foreach (string raw in File.ReadAllLines(path))
			{
				string line = raw.Trim();
				if (!line.StartsWith("ignore "))
					continue;
				string[] pair = line.Substring(7).Split('|');
				foreach (int a in Layers(pair[0].Trim()))
					foreach (int b in Layers(pair[1].Trim()))
						ignore[a, b] = ignore[b, a] = true;
			}
		}

		static IEnumerable<int> Layers(string name)
		{
			for (int i = 0; i < 32; i++)
				if (layers[i] == name)
					yield return i;
		}
	}

	public static class Physics
	{
		struct Pair
		{
			public Collider a, b;
			public bool trigger;
		}

		static Dictionary<long, Pair> touching = new Dictionary<long, Pair>();

		internal static void Reset()
		{
			touching.Clear();
		}

		// One fixed step: moves the bodies, then sends the messages for the box pairs that began or stopped overlapping.
		internal static void StepFixed(float dt)
		{
			foreach (Rigidbody r in Object.FindObjectsOfType<Rigidbody>())
				if (!r.isKinematic)
					r.Step(dt);

			List<Collider> cols = new List<Collider>();
			List<Vector3[]> boxes = new List<Vector3[]>();
			foreach (Collider col in Object.FindObjectsOfType<Collider>())
			{
				Vector3 c, ax, ay, az;
				if (col.enabled && col.WorldBox(out c, out ax, out ay, out az))
				{
					cols.Add(col);
					boxes.Add(new Vector3[] { c, ax, ay, az });
				}
			}

			Dictionary<long, Pair> now = new Dictionary<long, Pair>();
			List<Pair> entered = new List<Pair>();
			for (int i = 0; i < cols.Count; i++)
			{
				for (int j = i + 1; j < cols.Count; j++)
				{
					Pair p;
					if (!Eligible(cols[i], cols[j], out p.trigger) || !Overlap(boxes[i], boxes[j]))
						continue;
					bool ord = cols[i].GetInstanceID() < cols[j].GetInstanceID();
					p.a = ord ? cols[i] : cols[j];
					p.b = ord ? cols[j] : cols[i];
					long key = Key(p.a, p.b);
					now[key] = p;
					if (!touching.ContainsKey(key))
						entered.Add(p);
				}
			}

			List<Pair> exited = new List<Pair>();
			foreach (KeyValuePair<long, Pair> kv in touching)
			{
				Pair p = kv.Value;
				bool trigger;
				// A pair lost to deactivation, destruction, a disabled collider or an ignored layer ends without a message.
				if (!now.ContainsKey(kv.Key) && p.trigger && p.a != null && p.b != null && p.a.enabled && p.b.enabled
					&& p.a.gameObject.activeInHierarchy && p.b.gameObject.activeInHierarchy && Eligible(p.a, p.b, out trigger))
					exited.Add(p);
			}
			touching = now;

			// Only these enter messages and the trigger exits below are sent; Unity also sends
			// OnTriggerStay, OnCollisionStay and OnCollisionExit, which never arrive here.
			foreach (Pair p in entered)
			{
				if (p.trigger)
				{
					Send(p.a, "OnTriggerEnter", p.b);
					Send(p.b, "OnTriggerEnter", p.a);
				}
				else
				{
					Send(p.a, "OnCollisionEnter", MakeCollision(p.a, p.b));
					Send(p.b, "OnCollisionEnter", MakeCollision(p.b, p.a));
				}
			}
			foreach (Pair p in exited)
			{
				Send(p.a, "OnTriggerExit", p.b);
				Send(p.b, "OnTriggerExit", p.a);
			}
		}

		static long Key(Collider a, Collider b)
		{
			return ((long)a.GetInstanceID() << 32) ^ (uint)b.GetInstanceID();
		}

		// Unity's rules: colliders of one body never meet; a trigger pair needs a rigidbody, a solid pair a moving (non-kinematic) one.
		static bool Eligible(Collider a, Collider b, out bool trigger)
		{
			trigger = a.isTrigger || b.isTrigger;
			Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
			if ((ra == null && rb == null) || ra == rb)
				return false;
			if (ProjectSettings.ignore[a.gameObject.layer, b.gameObject.layer])
				return false;
			if (trigger)
				return true;
			return (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic);
		}

		// Separating axes in x and y (the edges of both boxes seen from the camera), plus the z ranges.
		static bool Overlap(Vector3[] p, Vector3[] q)
		{
			if (Mathf.Abs(p[0].z - q[0].z) >= Radius(p, new Vector3(0, 0, 1)) + Radius(q, new Vector3(0, 0, 1)))
				return false;
			for (int k = 1; k < 4; k++)
				if (Separates(p, q, p[k]) || Separates(p, q, q[k]))
					return false;
			return true;
		}

		static bool Separates(Vector3[] p, Vector3[] q, Vector3 edge)
		{
			Vector3 n = new Vector3(-edge.y, edge.x, 0);
			if (n.sqrMagnitude < 1E-12f)
				return false;
			return Mathf.Abs(Vector3.Dot(p[0] - q[0], n)) >= Radius(p, n) + Radius(q, n);
		}

		static float Radius(Vector3[] box, Vector3 n)
		{
			return Mathf.Abs(Vector3.Dot(box[1], n)) + Mathf.Abs(Vector3.Dot(box[2], n)) + Mathf.Abs(Vector3.Dot(box[3], n));
		}

		static Collision MakeCollision(Collider self, Collider other)
		{
			Rigidbody rs = self.attachedRigidbody, ro = other.attachedRigidbody;
			Vector3 vs = rs != null ? rs.velocity : Vector3.zero;
			Vector3 vo = ro != null ? ro.velocity : Vector3.zero;
			Collision c = new Collision();
			c.collider = other;
			c.rigidbody = ro;
			c.relativeVelocity = vs - vo;
			return c;
		}

		// To the collider's object and, for a collider on a child, to its rigidbody's object too.
		static void Send(Collider to, string message, object arg)
		{
			to.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody r = to.attachedRigidbody;
			if (r != null && r.gameObject != to.gameObject)
				r.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}

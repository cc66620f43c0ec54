// Stand-in for the Unity engine's own loop (the host side; the game never calls it). Usage, for the start and the tests:
//   EngineHost.Reset();                                       // between tests: destroys every object, clears time and registries
//   EngineHost.RegisterScene("Menu2", () => { var go = new GameObject("menu"); go.AddComponent<MenuGameManager>().field = ...; });
//   EngineHost.RegisterPrefab("music", () => { var go = new GameObject("music"); go.AddComponent<SolvaRaAudioManager>(); return go; });
//   GameObject template = EngineHost.MakePrefab(() => ...);   // an unregistered prefab for an inspector field (never woken itself)
//   EngineHost.LoadScene("Loading");                          // loads now, as Application.LoadLevel would at the end of a frame
//   EngineHost.Frame(); RunFrames(n); RunSeconds(s); RunUntil(() => cond, maxFrames) returns whether cond became true
//   EngineHost.Pause(true/false); EngineHost.Quit();          // OnApplicationPause; OnApplicationQuit then every object destroyed
// Builders run with Awake held back until they return (inspector fields are set first), as a scene file loads; objects a builder
// creates are scene objects, those a prefab builder creates are templates that Resources.Load returns and Instantiate copies.
// EngineHost.frameTime is the fixed length of a frame (1/30 s); exceptions thrown by scripts are printed and kept in `exceptions`.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public double due;
			public float rate;
			public int frame;
		}

		class Load
		{
			public string name;
			public bool additive;
			public AsyncOperation op;
		}

		/// <summary>
		/// Unlike Unity, where a frame lasts as long as the device takes to run it, every frame
		/// here moves time on by this fixed amount, so the same steps give the same times on every
		/// run.
		/// </summary>
		public static float frameTime = 1f / 30f;
		public static readonly List<Exception> exceptions = new List<Exception>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static readonly List<Load> loads = new List<Load>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> methodCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();
		static List<GameObject> built;
		static int building, pass;
		static bool assetMode;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterPrefab(string name, Func<GameObject> build) { prefabs[name] = build; }

		public static GameObject MakePrefab(Func<GameObject> build)
		{
			bool was = assetMode;
			assetMode = true;
			try { return build(); }
			finally { assetMode = was; }
		}

		public static void LoadScene(string name) { LoadNow(name, false); }

		public static void Reset()
		{
			DestroyAll();
			objects.Clear();
			behaviours.Clear();
			unstarted.Clear();
			coroutines.Clear();
			invokes.Clear();
			doomed.Clear();
			loads.Clear();
			scenes.Clear();
			prefabs.Clear();
			templates.Clear();
			exceptions.Clear();
			built = null;
			building = 0;
			assetMode = false;
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			Application.loadedLevelName = "";
		}

		// One frame in Unity's order. A click or touch the host delivers between frames belongs to the frame before, so a
		// load it asked for is done before this frame's updates, as at the end of that frame.
		public static void Frame()
		{
			RunLoads();
			Time.frame++;
			Time.now += frameTime * Time.timeScale;
			Time.real += frameTime;
			Input.BeginFrame();
			RunInvokes();
			while (Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-6)
			{
				Time.fixedNow += Time.fixedDeltaTime;
				Time.inFixed = true;
				try
				{
					CallStarts();
					Broadcast("FixedUpdate");
					Physics.StepFixed(Time.fixedDeltaTime);
				}
				finally { Time.inFixed = false; }
			}
			CallStarts();
			Broadcast("Update");
			RunCoroutines(false);
			Broadcast("LateUpdate");
			RunCoroutines(true);
			for (bool any = true; any; )
			{
				any = false;
				foreach (KeyValuePair<Object, double> d in doomed.ToArray())
					if (d.Value <= Time.now + 1e-6)
					{
						doomed.Remove(d);
						DestroyNow(d.Key);
						any = true;
					}
			}
			RunLoads();
		}

		static void RunLoads()
		{
			while (loads.Count > 0)
			{
				Load l = loads[0];
				loads.RemoveAt(0);
				LoadNow(l.name, l.additive);
				l.op.isDone = true;
			}
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++)
				Frame();
		}

		public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds / frameTime - 1e-4)); }

		public static bool RunUntil(Func<bool> cond, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (cond())
					return true;
				Frame();
			}
			return cond();
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && b.go.activeInHierarchy)
					Call(b, "OnApplicationPause", paused, true);
		}

		public static void Quit()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && b.go.activeInHierarchy)
					Call(b, "OnApplicationQuit", null, false);
			DestroyAll();
		}

		static void DestroyAll()
		{
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && (object)g.transform.parentT == null)
					DestroyNow(g);
		}

		internal static void Created(GameObject g)
		{
			if (assetMode)
				g.asset = true;
			else
			{
				objects.Add(g);
				if (built != null)
					built.Add(g);
			}
		}

		// Active objects and their components of the type, in creation order.
		internal static IEnumerable<Object> Live(Type type)
		{
			bool wantObject = type.IsAssignableFrom(typeof(GameObject));
			foreach (GameObject g in objects.ToArray())
			{
				if (!g.activeInHierarchy)
					continue;
				if (wantObject)
					yield return g;
				foreach (Component c in g.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c))
						yield return c;
			}
		}

		// Scene loads.

		internal static AsyncOperation RequestLoad(string name, bool additive)
		{
			Load l = new Load { name = name, additive = additive, op = new AsyncOperation() };
			loads.Add(l);
			return l.op;
		}

		static void LoadNow(string name, bool additive)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!additive)
			{
				foreach (GameObject g in objects.ToArray())
					if (!g.destroyed && (object)g.transform.parentT == null && !g.keep)
						DestroyNow(g);
				Application.loadedLevelName = name;
			}
			List<GameObject> outer = built;
			built = new List<GameObject>();
			building++;
			List<GameObject> mine = built;
			try { build(); }
			finally
			{
				building--;
				built = outer;
				if (outer != null)
					outer.AddRange(mine);
			}
			if (building == 0)
				foreach (GameObject g in mine)
					Wake(g);
		}

		internal static GameObject LoadPrefab(string name)
		{
			GameObject g;
			Func<GameObject> build;
			if (!templates.TryGetValue(name, out g) && prefabs.TryGetValue(name, out build))
				templates[name] = g = MakePrefab(build);
			return g;
		}

		// Lifecycle.

		internal static void Wake(GameObject g)
		{
			if (building == 0 && !g.destroyed && g.activeInHierarchy)
				Activate(g);
		}

		internal static void ActiveChanged(GameObject g, bool was)
		{
			bool now = g.activeInHierarchy;
			if (was && !now)
				Deactivate(g);
			else if (!was && now)
				Activate(g);
		}

		// Awake (once) and OnEnable for each script of the object, then the same for its active children.
		internal static void Activate(GameObject g)
		{
			if (building > 0)
				return;
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed || !g.activeInHierarchy)
					continue;
				if (!b.awoken)
				{
					b.awoken = true;
					unstarted.Add(b);
					Call(b, "Awake", null, false);
				}
				if (b.isEnabled && !b.enabledState && !b.destroyed && g.activeInHierarchy)
					SetEnabledState(b, true);
			}
			foreach (Transform t in g.transform.children.ToArray())
				if (t.go.self && g.activeInHierarchy)
					Activate(t.go);
		}

		// OnDisable for the object's scripts and its children's; their coroutines stop.
		static void Deactivate(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null)
					continue;
				StopRoutines(b);
				if (b.enabledState)
					SetEnabledState(b, false);
			}
			foreach (Transform t in g.transform.children.ToArray())
				if (t.go.self)
					Deactivate(t.go);
		}

		internal static void SetEnabledState(MonoBehaviour b, bool on)
		{
			if (b.enabledState == on)
				return;
			b.enabledState = on;
			Call(b, on ? "OnEnable" : "OnDisable", null, false);
		}

		static void CallStarts()
		{
			for (bool any = true; any; )
			{
				any = false;
				foreach (MonoBehaviour b in unstarted.ToArray())
				{
					if (b.destroyed)
						unstarted.Remove(b);
					else if (b.isEnabled && b.go.activeInHierarchy)
					{
						unstarted.Remove(b);
						b.started = true;
						any = true;
						Call(b, "Start", null, false);
					}
				}
			}
		}

		static void Broadcast(string message)
		{
			// Scripts get each message in the order they were added to the engine. Unity does not
			// promise any order between scripts unless an execution order is set.
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && !b.destroyed && b.isEnabled && b.go.activeInHierarchy)
					Call(b, message, null, false);
		}

		internal static void QueueDestroy(Object o, float t)
		{
			if (!ReferenceEquals(o, null))
				doomed.Add(new KeyValuePair<Object, double>(o, t > 0f ? Time.now + t : double.MinValue));
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed)
				return;
			GameObject g = o as GameObject;
			Component c = o as Component;
			if (g != null)
			{
				Transform p = g.transform.parentT;
				DestroyTree(g);
				if ((object)p != null)
					p.children.Remove(g.transform);
				g.transform.parentT = null;
			}
			else if (c != null && !(c is Transform))
			{
				Retire(c);
				c.go.components.Remove(c);
			}
			else if (c == null)
				o.destroyed = true;
		}

		static void DestroyTree(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
				Retire(c);
			foreach (Transform t in g.transform.children.ToArray())
				DestroyTree(t.go);
			g.destroyed = true;
			objects.Remove(g);
		}

		static void Retire(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && !b.destroyed)
			{
				StopRoutines(b);
				invokes.RemoveAll(i => i.target == b);
				if (b.enabledState)
					SetEnabledState(b, false);
				if (b.awoken)
					Call(b, "OnDestroy", null, false);
				behaviours.Remove(b);
				unstarted.Remove(b);
			}
			c.destroyed = true;
		}

		// Messages: found by name on the script's class or its bases (private ones too; the most derived declaration wins).

		internal static MethodInfo[] Methods(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found))
				return found;
			found = new MethodInfo[0];
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found.Length == 0; t = t.BaseType)
				found = Array.FindAll(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
					m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1);
			methodCache[key] = found;
			return found;
		}

		// Calls the message on the script (a returned IEnumerator runs as a coroutine); false when it has no such method.
		internal static bool Call(MonoBehaviour b, string name, object value, bool hasValue)
		{
			MethodInfo[] found = Methods(b.GetType(), name);
			if (found.Length == 0)
				return false;
			MethodInfo pick = null;
			foreach (MethodInfo m in found)
			{
				ParameterInfo[] ps = m.GetParameters();
				bool fits = ps.Length == 0 || (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value));
				if (fits && (pick == null || ps.Length == (hasValue ? 1 : 0)))
					pick = m;
			}
			if (pick == null)
				pick = found[0];
			object[] args = null;
			if (pick.GetParameters().Length == 1)
			{
				Type pt = pick.GetParameters()[0].ParameterType;
				args = new object[] { value != null && pt.IsInstanceOfType(value) ? value : (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try
			{
				IEnumerator routine = pick.Invoke(b, args) as IEnumerator;
				if (routine != null)
					StartRoutine(b, routine);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
			return true;
		}

		internal static void Report(Exception e)
		{
			exceptions.Add(e);
			Console.WriteLine("Exception: " + e);
		}

		// Invoke.

		internal static void AddInvoke(MonoBehaviour b, string method, float time, float rate)
		{
			invokes.Add(new Invocation { target = b, method = method, due = Time.now + time, rate = rate, frame = Time.frame });
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.frame >= Time.frame || i.due > Time.now + 1e-6 || !invokes.Contains(i))
					continue;
				if (i.rate > 0f)
					i.due += i.rate;
				else
					invokes.Remove(i);
				Call(i.target, i.method, null, false);
			}
		}

		// Coroutines: a new one runs at once to its first yield; the rest resume when what they yielded is over.

		internal static Coroutine StartRoutine(MonoBehaviour b, IEnumerator routine)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if (b.destroyed || !b.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = b, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopRoutines(MonoBehaviour b, string name = null)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == b && (name == null || c.name == name))
				{
					c.done = true;
					coroutines.Remove(c);
				}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			pass++;
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.stamp == pass || (c.wait is WaitForEndOfFrame) != endOfFrame)
					continue;
				if (endOfFrame || Ready(c))
					Step(c);
			}
		}

		static bool Ready(Coroutine c)
		{
			if (Time.frame <= c.waitFrame)
				return false;
			if (c.wait is WaitForSeconds)
				return Time.now >= c.waitUntil - 1e-6;
			YieldInstruction y = c.wait as YieldInstruction;
			return y == null || !y.keepWaiting;
		}

		static void Step(Coroutine c)
		{
			c.stamp = pass;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e)
			{
				Report(e);
				more = false;
			}
			if (c.done)
				return;
			if (!more)
			{
				c.done = true;
				coroutines.Remove(c);
				foreach (Coroutine w in coroutines.ToArray())
					if (!w.done && w.wait == c)
						Step(w);
				return;
			}
			c.wait = c.routine.Current;
			c.waitFrame = Time.frame;
			WaitForSeconds s = c.wait as WaitForSeconds;
			if (s != null)
				c.waitUntil = Time.now + s.seconds;
		}
	}
}

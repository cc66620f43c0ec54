// Stand-in for UnityEngine.Time: a deterministic clock that advances EngineHost.frameTime per frame (scaled by timeScale).
namespace UnityEngine
{
	public static class Time
	{
		internal static double now, fixedNow, real;
		internal static int frame;
		internal static bool inFixed;
		static float fixedStep = 0.02f;

		public static float timeScale = 1f;

		public static float deltaTime { get { return inFixed ? fixedStep : EngineHost.frameTime * timeScale; } }
		public static float fixedDeltaTime { get { return fixedStep; } set { fixedStep = value; } }
		public static float time { get { return (float)(inFixed ? fixedNow : now); } }
		/// <summary>
		/// Unity reads the real clock here; this stub returns the internal counter real.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static int frameCount { get { return frame; } }

		internal static void Reset()
		{
			now = fixedNow = real = 0;
			frame = 0;
			inFixed = false;
			fixedStep = 0.02f;
			timeScale = 1f;
		}
	}
}

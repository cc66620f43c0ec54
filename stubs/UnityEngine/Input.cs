// Stand-in for Unity's Input and Screen: keys come from a queue that a test or the start fills (Escape is the Back key),
// one frame at a time; the screen is a fixed 1280x768 landscape display.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27 }

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public static class Input
	{
		static readonly Queue<KeyCode> queuedKeys = new Queue<KeyCode>();
		static readonly List<KeyCode> keysDown = new List<KeyCode>();

		public static DeviceOrientation deviceOrientation = DeviceOrientation.LandscapeLeft;

		// The key is pressed at the start of the next frame and released at the start of the one after.
		public static void QueueKeyDown(KeyCode key)
		{
			queuedKeys.Enqueue(key);
		}

		internal static void Reset()
		{
			queuedKeys.Clear();
			keysDown.Clear();
		}

		internal static void BeginFrame()
		{
			keysDown.Clear();
			if (queuedKeys.Count > 0)
				keysDown.Add(queuedKeys.Dequeue());
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 768;
		public static float dpi = 320f;
		public static bool fullScreen = true;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}
}

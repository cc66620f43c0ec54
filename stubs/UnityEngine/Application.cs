// Stand-in for UnityEngine.Application: an Android player (not the editor); scene loads go to the builders the host registered
// in EngineHost; persistentDataPath comes from the GAME_DATA_PATH environment variable (default ~/.traffic-game).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor,
		IPhonePlayer, PS3, XBOX360, Android, LinuxPlayer, FlashPlayer
	}

	public enum SystemLanguage { Chinese, English }

	public static class Application
	{
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		// Changes only on non-additive loads.
		public static string loadedLevelName { get; internal set; } = "";

		public static AsyncOperation LoadLevelAsync(string levelName) { return EngineHost.RequestLoad(levelName, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return EngineHost.RequestLoad(levelName, true); }
		public static void LoadLevelAdditive(string levelName) { EngineHost.RequestLoad(levelName, true); }

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".traffic-game");
				Directory.CreateDirectory(path);
				return path;
			}
		}
	}
}

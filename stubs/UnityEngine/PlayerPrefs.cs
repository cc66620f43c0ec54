// Stand-in for UnityEngine.PlayerPrefs: a string store kept in unity-prefs.json under Application.persistentDataPath,
// written on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> Store(bool write, string key, string value)
		{
			string file = Path.Combine(Application.persistentDataPath, "unity-prefs.json");
			Dictionary<string, string> store = File.Exists(file)
				? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
				: new Dictionary<string, string>();
			if (write)
			{
				store[key] = value;
				File.WriteAllText(file, JsonSerializer.Serialize(store));
			}
			return store;
		}

		public static bool HasKey(string key) { return Store(false, null, null).ContainsKey(key); }

		public static string GetString(string key)
		{
			string value;
			return Store(false, null, null).TryGetValue(key, out value) ? value : "";
		}

		public static void SetString(string key, string value) { Store(true, key, value); }
	}
}

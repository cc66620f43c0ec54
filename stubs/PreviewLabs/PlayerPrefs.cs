// Stand-in for PreviewLabs' file-based PlayerPrefs: typed values by key, loaded lazily from a file under
// Application.persistentDataPath and written back on Flush. A missing key, or one holding another type, reads as the
// default. The game's PlayerPrefsEx writes to this same store.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		const string FILE_NAME = "PreviewLabs.PlayerPrefs.txt";

		static Dictionary<string, object> values;
		static string loadedFrom;
		static bool changed;

		static Dictionary<string, object> Values
		{
			get
			{
				string path = Path.Combine(UnityEngine.Application.persistentDataPath, FILE_NAME);
				if (values == null || loadedFrom != path)
					Load(path);
				return values;
			}
		}

		static void Load(string path)
		{
			values = new Dictionary<string, object>();
			loadedFrom = path;
			changed = false;
			if (!File.Exists(path))
				return;
			foreach (KeyValuePair<string, string> entry in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)))
				values[entry.Key] = Decode(entry.Value);
		}

		public static void Flush()
		{
			if (values == null || !changed)
				return;
			Dictionary<string, string> encoded = new Dictionary<string, string>();
			foreach (KeyValuePair<string, object> entry in values)
				encoded[entry.Key] = Encode(entry.Value);
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllText(loadedFrom, JsonSerializer.Serialize(encoded));
			changed = false;
		}

		// A stored value is its type letter, ':' and its invariant text.
		static string Encode(object value)
		{
			switch (value)
			{
				case int i: return "i:" + i.ToString(CultureInfo.InvariantCulture);
				case float f: return "f:" + f.ToString("R", CultureInfo.InvariantCulture);
				case bool b: return "b:" + (b ? "1" : "0");
				default: return "s:" + value;
			}
		}

		static object Decode(string text)
		{
			string v = text.Substring(2);
			switch (text[0])
			{
				case 'i': return int.Parse(v, CultureInfo.InvariantCulture);
				case 'f': return float.Parse(v, CultureInfo.InvariantCulture);
				case 'b': return v == "1";
				default: return v;
			}
		}

		static T Get<T>(string key, T defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			changed = true;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key))
				changed = true;
		}

		public static void DeleteAll()
		{
			Values.Clear();
			changed = true;
		}

		public static string GetString(string key)
		{
			return Get(key, string.Empty);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value ?? string.Empty);
		}

		public static int GetInt(string key)
		{
			return Get(key, 0);
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static float GetFloat(string key)
		{
			return Get(key, 0f);
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value);
		}

		public static bool GetBool(string key)
		{
			return Get(key, false);
		}

		public static void SetBool(string key, bool value)
		{
			Set(key, value);
		}
	}
}

// Stand-in for UnityEngine.Resources and TextAsset: a text file from the Resources folder beside the running program
// (path + ".txt" or ".json"), else a prefab the host registered in EngineHost, else null.
using System;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; private set; }
		internal TextAsset(string text) { this.text = text; }
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			foreach (string ext in new string[] { ".txt", ".json" })
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(file))
					return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			return EngineHost.LoadPrefab(path);
		}
	}
}

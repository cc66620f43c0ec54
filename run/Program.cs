// The start: does the host's part for the game, as Unity does for the built player: registers the scenes and
// prefabs, loads "Loading", runs frames, then quits (OnApplicationQuit). Argument: how many seconds to run.
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 20f;
		Scenes.RegisterAll();
		EngineHost.LoadScene("Loading");
		EngineHost.RunSeconds(seconds);
		Debug.Log("Scene after " + seconds + " s: " + Application.loadedLevelName);
		EngineHost.Quit();
	}
}

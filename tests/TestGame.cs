// Runs the game for the tests as the start does: the same builders and frame loop, one data folder per test run.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class TestGame
{
	public static readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	static TestGame()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
	}

	// A fresh engine with every scene and prefab registered. The billing plug-in's static events outlive the engine
	// here (a real run has one process per start), so the store controllers of earlier boots are unsubscribed.
	public static void Reset()
	{
		EngineHost.Reset();
		foreach (FieldInfo f in typeof(Unibiller).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
			if (typeof(Delegate).IsAssignableFrom(f.FieldType))
				f.SetValue(null, null);
		Scenes.RegisterAll();
	}

	// From the start to the main menu.
	public static void Boot()
	{
		Reset();
		EngineHost.LoadScene("Loading");
		Assert(EngineHost.RunUntil(() => Application.loadedLevelName == "Menu2", 900), "Menu2 was not reached");
		// The same traffic on every run: a challenge with no seed of its own would take the clock's.
		foreach (Challenge c in ChallengeMaster.allChallenges)
			if (c.data.seed == -1)
				c.data.seed = 1;
	}

	static void Assert(bool ok, string what)
	{
		if (!ok)
			throw new Exception(what);
	}
}

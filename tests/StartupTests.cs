/*
 * Each test boots the game through TestGame and EngineHost and lets simulated time run before
 * checking the results: loaded data, the managers under the "persistent objects" root, music that
 * follows the setting, the launch interstitial request, a second load of "Loading", and progress
 * read back after quitting. Tests that change shared state (the music flag, stars earned,
 * GAME_DATA_PATH) restore it at the end or in a finally block, so later boots start from the
 * original values.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class StartupTests
{
	// From "Loading" to "Menu2": the data is loaded, every persistent manager lives under the persistent root, and the
	// music plays only when it is on in the settings.
	[Fact]
	public void StartReachesMenuWithEveryPersistentManager()
	{
		TestGame.Reset();
		// The flag is set after Reset and before Boot, so this boot starts with music on.
		PlayerData.i.musicActive = true;
		TestGame.Boot();
		EngineHost.RunSeconds(1);

		Assert.Empty(EngineHost.exceptions);
		Assert.True(ChallengeMaster.allChallenges.Count > 0);
		Assert.NotNull(ItemMaster.GetItemById("cash"));
		Assert.NotEmpty(CarDefinitionMaster.allCarsList);
		GameObject root = GameObject.Find("persistent objects");
		Assert.NotNull(root.GetComponent<DataInitializer>());
		Assert.NotNull(root.GetComponent<CarUnlockManager>());
		Assert.NotNull(root.GetComponent<AnalyticsComponent>());
		Assert.NotNull(root.GetComponent<CarObjectPool>());
		Assert.True(Child<SolvaRaAudioManager>(root).backgroundMusic.isPlaying);
		GameObject ads = Child<AdController>(root).gameObject;
		Assert.NotNull(ads.GetComponent<ChartboostController>());
		Assert.NotNull(ads.GetComponent<RevMobController>());
		Assert.NotNull(ads.GetComponent<AdColonyControllerPlugin>());
		Assert.True(AdController.IsReady());
		Assert.NotNull(Child<LeaderboardManager>(root));
		Assert.True(Child<GameStore_Controller>(root).IsReady());
		Assert.Same(ObjectPool.instance, Child<ObjectPool>(root));
		Assert.False(Child<LiveTileController>(root).gameObject.activeSelf);
		Assert.False(Child<LoadingScreen>(root).gameObject.activeSelf);

		// A second boot with music off; the flag is set back to true afterwards for the other
		// tests.
		PlayerData.i.musicActive = false;
		TestGame.Boot();
		EngineHost.RunSeconds(1);
		Assert.False(Child<SolvaRaAudioManager>(GameObject.Find("persistent objects")).backgroundMusic.isPlaying);
		PlayerData.i.musicActive = true;
	}

	// The launch interstitial is asked for only once a challenge has been completed.
	[Fact]
	public void LaunchInterstitialOnlyAfterACompletedChallenge()
	{
		TestGame.Boot();
		// The stars of every challenge are saved and then set to zero, so no challenge counts as
		// completed; the finally block restores them even when an assertion throws.
		int[] stars = new int[ChallengeMaster.allChallenges.Count];
		for (int n = 0; n < stars.Length; n++)
		{
			stars[n] = ChallengeMaster.allChallenges[n].mpd.starsEarned;
			ChallengeMaster.allChallenges[n].mpd.starsEarned = 0;
		}
		try
		{
			// The request is detected only by its line in the console output that BootAndLog
			// captures; one star on the first challenge is enough to trigger it.
			Assert.DoesNotContain("Request for interstitial received", BootAndLog());
			ChallengeMaster.allChallenges[0].mpd.starsEarned = 1;
			Assert.Contains("Request for interstitial received", BootAndLog());
		}
		finally
		{
			for (int n = 0; n < stars.Length; n++)
				ChallengeMaster.allChallenges[n].mpd.starsEarned = stars[n];
		}
	}

	// Going back to "Loading" once started only hides the loading screen: no second start-up, no menu load.
	[Fact]
	public void LoadingAgainOnlyHidesTheLoadingScreen()
	{
		TestGame.Boot();
		// The screen is shown first, so the later inactive check proves that reloading hid it.
		LoadingScreen.Show();
		Application.LoadLevelAsync("Loading");
		EngineHost.RunSeconds(3);

		Assert.Equal("Loading", Application.loadedLevelName);
		GameObject root = GameObject.Find("persistent objects");
		Assert.False(Child<LoadingScreen>(root).gameObject.activeSelf);
		// A second start-up would leave duplicates, so each manager must exist exactly once.
		Assert.Single(UnityEngine.Object.FindObjectsOfType<DataInitializer>());
		Assert.Single(UnityEngine.Object.FindObjectsOfType<AdController>());
		Assert.Single(UnityEngine.Object.FindObjectsOfType<SolvaRaAudioManager>());
		Assert.Single(UnityEngine.Object.FindObjectsOfType<GameStore_Controller>());
		Assert.Empty(EngineHost.exceptions);
	}

	// Quitting saves the progress; the next start reads it back from the saved file.
	[Fact]
	public void QuitSavesProgressThatTheNextStartReads()
	{
		TestGame.Boot();
		float sessions = PlayerData.i.GetStat(StatType.SESSIONS_PLAYED).totalValue;
		float earned = PlayerData.i.GetStat(StatType.CASH_EARNED).totalValue;
		string user = PlayerData.GetUserID();
		PlayerData.i.AddCash(25, false);
		EngineHost.Quit();

		// The saved files are copied to a separate folder and GAME_DATA_PATH is pointed there, so
		// the next boot reads only what quitting wrote. For example, 4 sessions becomes 5 after
		// that boot, and cash earned goes up by the 25 added here.
		string next = TestGame.dataPath + "-next";
		Directory.CreateDirectory(next);
		foreach (string file in Directory.GetFiles(TestGame.dataPath))
			File.Copy(file, Path.Combine(next, Path.GetFileName(file)), true);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", next);
		try
		{
			TestGame.Boot();
			Assert.False(PlayerData.newPlayer);
			Assert.Equal(user, PlayerData.GetUserID());
			Assert.Equal(sessions + 1, PlayerData.i.GetStat(StatType.SESSIONS_PLAYED).totalValue);
			Assert.Equal(earned + 25, PlayerData.i.GetStat(StatType.CASH_EARNED).totalValue);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", TestGame.dataPath);
		}
	}

	/// <summary>
	/// Searches direct children only and returns the first match, or null, which makes a chained
	/// member access in a caller throw.
	/// </summary>
	static T Child<T>(GameObject root) where T : Component
	{
		foreach (Transform child in root.transform)
			if (child.GetComponent<T>() != null)
				return child.GetComponent<T>();
		return null;
	}

	static string BootAndLog()
	{
		// Console.Out is restored in the finally block, so a failing boot cannot leave later
		// output going to this StringWriter.
		TextWriter was = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			TestGame.Boot();
			EngineHost.RunSeconds(1.5f);
		}
		finally { Console.SetOut(was); }
		return log.ToString();
	}
}

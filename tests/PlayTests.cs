using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Player;

// The Play scene from the start, played as a player would: challenges are started as the menu tile starts them,
// dialogs are answered with their buttons, cars are touched through the EZ GUI input delegate and Back is Escape.
[Collection("Game")]
public class PlayTests
{
	// Save to the win: the player lets one road go at a time. The win saves the stars and the coins, unlocks what the
	// completed count unlocks, reveals the car the stars made ready and offers the next challenge.
	[Fact]
	public void SaveWonBySavingCarsSavesProgressAndOffersTheNext()
	{
		Boot();
		Challenge chal = ChallengeMaster.GetChallengeById("w0-1");
		Challenge next = ChallengeMaster.GetNextChallenge(chal);
		foreach (Challenge c in ChallengeMaster.allChallenges)
			c.mpd.starsEarned = 0;
		next.mpd.forceUnlocked = false;
		ItemMaster.GetItemById("double-coins").pd.unlocked = false;
		PlayerData.i.GetStat(StatType.STARS_COLLECTED).SetTotal(3);
		CarDefinitionMaster.GetCarDefById("v-moto").pd.collected = false;
		int cash = PlayerData.i.currentCash;
		PreviewLabs.PlayerPrefs.DeleteKey("challengePlayerData");

		SceneGameManager game = Start(chal);
		List<string> countdown = new List<string>();
		Assert.True(Until(() => {
			Cop();
			if (Find("countdown/text") != null && !countdown.Contains(Find("countdown/text").GetComponent<UILabel>().text))
				countdown.Add(Find("countdown/text").GetComponent<UILabel>().text);
			return game.state != 0;
		}, 120));
		Assert.True(countdown.Count >= 3 && countdown.All(n => int.Parse(n) >= 1 && int.Parse(n) <= 5));
		Assert.Equal(SceneGameManager.STATE_GAMEOVER_UI, game.state);
		Assert.InRange((int)PlayerData.i.currentSaveScore, 15, 17);
		Assert.Equal(3, chal.mpd.starsEarned);
		Assert.True(next.IsUnlocked());
		Assert.True(ItemMaster.GetItemById("double-coins").unlocked);
		int collected = (int)PlayerData.i.GetStat(StatType.CASH_EARNED).currentGameValue;
		Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<NewCarAnimation>() != null, 6));
		Assert.Equal(3, SolvaRaJSON.ToObject<Dictionary<string, MissionPlayerData>>(PreviewLabs.PlayerPrefs.GetString("challengePlayerData"))["w0-1"].starsEarned);
		Answer("button ok");
		Assert.True(Until(() => Find("button next level") != null && Find("money value") != null, 10));
		EngineHost.RunSeconds(4f);
		Assert.InRange(int.Parse(Find("money value").GetComponent<UILabel>().text), collected - 5, collected);
		Assert.NotNull(Find("cleared"));
		Assert.Equal(3, Enumerable.Range(1, 3).Count(n => Find("star " + n) != null));
		Assert.True(CarDefinitionMaster.GetCarDefById("v-moto").pd.collected);
		Assert.True(PlayerData.i.currentCash - cash >= 14 * Globals.Data.moneyPerSave);
		Assert.Equal(PlayerData.i.currentCash - cash, (int)PlayerData.i.GetStat(StatType.CASH_EARNED).currentGameValue);

		Click("button next level");
		Assert.NotSame(game, Playing());
		Assert.Same(next, GameSetup.chal);
		Assert.Empty(EngineHost.exceptions);
	}

	// 100 stars in worlds 0 and 1 open pack 3. The three-star results of all their challenges but the first are saved
	// and counted at the next start: 99 stars, pack 3 stays shut. The first, won from the menu with three stars, opens
	// it, and its first challenge plays.
	[Fact]
	public void HundredStarsInWorldsZeroAndOneOpenPackThree()
	{
		Boot();
		Dictionary<string, int> had = ChallengeMaster.allChallenges.ToDictionary(c => c.data.challengeId, c => c.mpd.starsEarned);
		try
		{
			foreach (Challenge c in ChallengeMaster.allChallenges)
				c.mpd.starsEarned = c.data.world < 2 && c.data.challengeId != "w0-1" ? 3 : 0;
			PlayerData.i.Save();
			ChallengeMaster.Init();
			PlayerData.i.Save();
			GameSetup.fromMenu = false;
			Boot();
			EngineHost.RunFrames(2);
			Assert.Equal(99f, PlayerData.i.GetStat(StatType.STARS_COLLECTED).totalValue);
			Click("menu/title/button play");
			Click("menu/mission packs/mission pack 3");
			Assert.Equal(MenuGameManager.MenuState.MISSION_PACK, MenuGameManager.i.state);
			Click("menu/mission packs/mission pack 1");
			Click(UnityEngine.Object.FindObjectOfType<ChallengeTilesLoader>().currentList.tiles[0].gameObject);
			SceneGameManager game = Playing();
			Assert.Same(ChallengeMaster.GetChallengeById("w0-1"), GameSetup.chal);
			Assert.True(Until(() => { Cop(); return game.state != 0; }, 120));
			Assert.Equal(3, GameSetup.chal.mpd.starsEarned);
			Assert.True(Until(() => Find("button menu") != null, 10));
			Click("button menu");
			Assert.True(Until(() => Application.loadedLevelName == "Menu2" && MenuGameManager.i != null && MenuGameManager.i.state == MenuGameManager.MenuState.CHALLENGES, 5));
			Click("menu/hud/button back");
			Click("menu/mission packs/mission pack 3");
			Assert.Equal(MenuGameManager.MenuState.CHALLENGES, MenuGameManager.i.state);
			Click(UnityEngine.Object.FindObjectOfType<ChallengeTilesLoader>().currentList.tiles[0].gameObject);
			Playing();
			Assert.Same(ChallengeMaster.GetChallengeById("w2-1"), GameSetup.chal);
			Wait(c => true);
			Assert.Empty(EngineHost.exceptions);
		}
		finally
		{
			foreach (Challenge c in ChallengeMaster.allChallenges)
				c.mpd.starsEarned = had[c.data.challengeId];
			PlayerData.i.GetStat(StatType.STARS_COLLECTED).SetTotal(had.Values.Sum());
			PlayerData.i.Save();
		}
	}

	// A crash ends a Save game: the certificate buys a rescue by the big UFO, the next crash with none left ends it.
	[Fact]
	public void CollisionEndsSaveAfterTheInsuranceRescue()
	{
		Boot();
		Give("insurance-certificate", 1);
		ItemMaster.GetItemById("insurance-certificate").pd.tutorialShown = true;
		PlayerData.i.GetStat(StatType.CHALLENGES_PLAYED).SetTotal(99999);
		List<int> milestones = new List<int>();
		GameObject.Find("persistent objects").GetComponent<AnalyticsComponent>().onChallengesPlayedMilestone += e => milestones.Add(e.challengesPlayed);
		Challenge chal = ChallengeMaster.GetChallengeById("w0-2");
		chal.mpd.starsEarned = 0;
		SceneGameManager game = Start(chal);

		Block();
		Assert.True(Until(() => game.state == SceneGameManager.STATE_INSURANCE && Find("dialog insurance/button yes") != null, 5));
		Assert.True(SceneGameManager.simulationPaused);
		Answer("button yes");
		Assert.True(Until(() => Find("Big UFO Panel") != null, 2));
		Assert.True(Until(() => game.state == 0 && !SceneGameManager.activeCars.Any(c => c.crashed), 6));
		Assert.Equal(0, ItemMaster.GetItemById("insurance-certificate").pd.quantity);

		Block();
		Assert.True(Until(() => game.state == SceneGameManager.STATE_GAMEOVER_UI, 4));
		Assert.True(Until(() => Find("failed") != null, 6));
		Assert.Equal(0, chal.mpd.starsEarned);
		Assert.Contains(100000, milestones);
		Assert.Empty(EngineHost.exceptions);
	}

	// Survival scores the seconds survived and ends won at the third goal. The level's car comes with its 3 stars: a
	// crash after the first goal wins 1 star and no car, the replay to the end reveals it.
	[Fact]
	public void SurvivalEndsWonAfterSurvivingTheLastGoal()
	{
		Boot();
		Challenge chal = ChallengeMaster.GetChallengeById("w0-3");
		chal.mpd.starsEarned = 0;
		CarDefinition police = CarDefinitionMaster.GetCarDefById("v-police");
		CarDefinitionMaster.GetCarDefById("v-moto").Collect();
		SceneGameManager game = Start(chal);
		float end = Time.time + chal.data.goals[0] + 5;
		Assert.True(Until(() => { Cop(); return Time.time > end; }, 40));
		Block();
		Assert.True(Until(() => Find("button replay") != null, 12));
		Assert.Equal(1, chal.mpd.starsEarned);
		Assert.False(police.pd.collected);

		Click("button replay");
		game = Playing();
		Assert.True(Until(() => { Cop(); return game.state != 0; }, 90));
		Assert.Equal(SceneGameManager.STATE_GAMEOVER_UI, game.state);
		Assert.Equal(3, chal.mpd.starsEarned);
		Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<NewCarAnimation>() != null, 6));
		Assert.True(police.pd.collected);
		Assert.Equal("1:00", Results());
		Assert.Empty(EngineHost.exceptions);
	}

	// Crash counts explosions until the timer runs out (or the last goal is reached); a worse win keeps the stars. The
	// wrecks of a game played on without power-ups hold their cars, and cars keep coming to the end.
	[Fact]
	public void CrashCountsExplosionsUntilTheTimerEnds()
	{
		Boot();
		Challenge chal = ChallengeMaster.GetChallengeById("w1-1");
		chal.mpd.starsEarned = 3;
		Give("double-tap", 6);
		// A player who has every car and has rated the game: the game over shows its buttons before the stars.
		PlayerData.i.hasRated = true;
		foreach (CarDefinition car in CarDefinitionMaster.allCarsList)
			car.pd.collected = true;
		SceneGameManager game = Start(chal);
		UILabel timer = Find("label timer").GetComponent<UILabel>();
		for (int n = 0; n < 6; n++)
		{
			Car car = Wait(c => !c.crashed);
			DoubleTap(car);
			Assert.False(car.gameObject.activeSelf);
		}
		Assert.StartsWith("0:", timer.text);
		List<Car> seen = SceneGameManager.activeCars.ToList();
		float lastCar = 0f;
		TextWriter stdout = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			Assert.True(Until(() => {
				Stall(c => true);
				if (SceneGameManager.activeCars.Any(c => !seen.Contains(c)))
					lastCar = Time.time;
				seen = SceneGameManager.activeCars.ToList();
				return game.state != 0;
			}, 70));
		}
		finally { Console.SetOut(stdout); }
		Assert.InRange(Time.time - lastCar, 0f, 5f);
		Assert.DoesNotContain("did we run out of cars?", log.ToString());
		Assert.True(PlayerData.i.GetStat(StatType.CASH_EARNED).currentGameValue >= 6 * Globals.Data.moneyPerExplosion_Normal);
		int score = (int)PlayerData.i.GetStat(StatType.CARS_EXPLODED).currentGameValue;
		Assert.Equal(score < chal.data.goals[2], timer.text == "0:00");
		Assert.Equal(score.ToString(), Results());
		Assert.Equal(3, chal.mpd.starsEarned);
		// The store opened from the game over while the stars still come in and the coins still fly.
		Assert.Null(Find("star 1"));
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<CoinPickup>());
		Click("button store");
		Assert.True(Until(() => StoreController.i != null, 5));
		EngineHost.RunSeconds(3f);
		Assert.Empty(EngineHost.exceptions);
	}

	// Assassin counts the targets blown up and ends the moment a target escapes; a wave event adds its cars, no more.
	[Fact]
	public void AssassinEndsWhenATargetEscapes()
	{
		Boot();
		Challenge chal = ChallengeMaster.GetChallengeById("w1-3");
		chal.data.events = "0 | Wave 2";
		Give("double-tap", 1);
		SceneGameManager game = Start(chal);
		chal.data.events = "";
		Until(() => {
			foreach (Car c in OnScreen(c => c.type == "v-moto" && ItemMaster.GetItemById("double-tap").pd.quantity > 0))
				DoubleTap(c);
			return game.state != 0;
		}, 5);
		Assert.InRange(PlayerData.i.GetStat(StatType.CARS_SEEN).currentGameValue, 3, 8);
		Assert.True(Until(() => game.state != 0, 60));
		Assert.NotEqual("0", Results());
		Assert.Equal(chal.StarsEarned(int.Parse(Results())), chal.mpd.starsEarned);
		Assert.Empty(EngineHost.exceptions);
	}

	// Destroy counts only the target's explosions, which a double-tap cannot cause.
	[Fact]
	public void DestroyCountsOnlyTheTargetsExplosions()
	{
		Boot();
		Give("double-tap", 2);
		CarDefinitionMaster.GetCarDefById("v-moto").Collect();
		SceneGameManager game = Start(ChallengeMaster.GetChallengeById("w1-4"));
		Car target = Wait(c => c.type == "v-moto");
		DoubleTap(target);
		Assert.True(target.gameObject.activeSelf);
		Assert.Equal(1, ItemMaster.GetItemById("double-tap").pd.quantity);
		DoubleTap(Wait(c => c.type != "v-moto"));
		Assert.Equal("0", Find("label score").GetComponent<UILabel>().text);
		int exploded = 0;
		List<Car> wrecks = new List<Car>();
		Assert.True(Until(() => {
			Stall(c => c.type == "v-moto");
			exploded += wrecks.Count(c => !c.crashed || !SceneGameManager.activeCars.Contains(c));
			wrecks = SceneGameManager.activeCars.Where(c => c.type == "v-moto" && c.crashed).ToList();
			return game.state != 0;
		}, 62));
		Assert.Equal(exploded.ToString(), Results());
		Assert.Empty(EngineHost.exceptions);
	}

	// A tap stops a car and a second one lets it go; a swipe speeds a moving car up past its own speed; a double-tap
	// saves it while the items last, then asks for more.
	[Fact]
	public void TapsStopAndRestartSwipesSpeedUpDoubleTapsSave()
	{
		Boot();
		Give("double-tap", 1);
		Start(ChallengeMaster.GetChallengeById("w0-2"));
		Car car = Wait(c => Axis(c) == 0 && c.segment.name.EndsWith(" in") && c.segmentDistanceCovered < 2f);
		Tap(car);
		Assert.True(car.IsStopped());
		EngineHost.RunSeconds(0.4f);
		Assert.Equal(0f, car.scalarVelocity);
		Vector3 at = car.transform.position;
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(at, car.transform.position);
		Tap(car);
		EngineHost.RunSeconds(0.4f);
		Assert.False(car.IsStopped());
		Assert.InRange(car.scalarVelocity, 0.1f, car.intrinsicScalarSpeed * 0.5f);

		float swiped = PlayerData.i.GetStat(StatType.CAR_SWIPED).currentGameValue;
		Swipe(car);
		EngineHost.RunSeconds(0.3f);
		Assert.True(car.scalarVelocity > car.intrinsicScalarSpeed * 1.1f);
		Assert.Equal(swiped + 1, PlayerData.i.GetStat(StatType.CAR_SWIPED).currentGameValue);

		float saved = PlayerData.i.currentSaveScore;
		DoubleTap(car);
		Assert.Equal(0, ItemMaster.GetItemById("double-tap").pd.quantity);
		Assert.True(Until(() => !car.gameObject.activeSelf, 1));
		Assert.True(PlayerData.i.currentSaveScore > saved);
		DoubleTap(Wait(c => c.segment.name.EndsWith(" in")));
		Assert.True(SceneGameManager.simulationPaused && Find("dialogs/dialog 2tap") != null);
		Answer("button no");
		Assert.False(SceneGameManager.simulationPaused);
		Assert.Empty(EngineHost.exceptions);
	}

	// A challenge with props starts with their wrecks on the road: crashed cars of the types and damage its props prefab
	// gives, where it puts them.
	[Fact]
	public void PropsChallengeStartsWithItsWrecksOnTheRoad()
	{
		Boot();
		Start(ChallengeMaster.GetChallengeById("w1-13"));
		Car[] wrecks = SceneGameManager.activeCars.Where(c => c.crashed).ToArray();
		Assert.Equal(new[] { "v-beetle", "v-red", "v-red" }, wrecks.Select(c => c.type).OrderBy(t => t));
		Car beetle = wrecks.Single(c => c.type == "v-beetle");
		Assert.Equal(18f, beetle.damage);
		Assert.Equal(new Vector3(0.45f, 2.6f, 0f), beetle.transform.position);
		Assert.Empty(EngineHost.exceptions);
	}

	// Back pauses and resumes; the pause panel switches the music, shows the help, restarts and quits to the menu.
	[Fact]
	public void PausePanelResumesHelpsRestartsAndQuits()
	{
		Boot();
		PlayerData.i.musicActive = true;
		SceneGameManager game = Start(ChallengeMaster.GetChallengeById("w0-2"));
		Car car = Wait(c => true);
		Back();
		Assert.True(SceneGameManager.simulationPaused && Find("pause/panel") != null && car.rigidbody.isKinematic);
		Vector3 at = car.transform.position;
		EngineHost.RunSeconds(1f);
		Assert.Equal(at, car.transform.position);
		for (int n = 0; n < 6 && PlayerData.i.musicActive; n++)
			Click("pause/music on");
		Assert.True(Find("pause/music off") != null && !SolvaRaAudioManager.ins.backgroundMusic.isPlaying);
		Click("pause/music off");
		Assert.True(PlayerData.i.musicActive && SolvaRaAudioManager.musicVolume == 1f && Find("pause/music on") != null);
		Back();
		Assert.False(SceneGameManager.simulationPaused);
		Assert.True(Until(() => Find("pause/panel") == null, 2));

		Back();
		Click("pause/panel/button help");
		Assert.True(SceneGameManager.simulationPaused && Find("dialogs/dialog controls tutorial") != null);
		Assert.True(Until(() => !SceneGameManager.simulationPaused && Find("pause/panel") == null, 3));

		Back();
		Click("pause/panel/button restart");
		Assert.NotSame(game, Playing());
		Back();
		Click("pause/panel/button quit");
		Assert.True(Until(() => Application.loadedLevelName == "Menu2", 5));
		Assert.Empty(EngineHost.exceptions);
	}

	// The endless game on a map: scored as its type, ended by a crash, counted as an unlimited game, its replay titled
	// with the map; quitting goes back to the endless menu.
	[Fact]
	public void EndlessGameEndsOnACrashAndQuitsToTheEndlessMenu()
	{
		Boot();
		float played = PlayerData.i.GetStat(StatType.UNLIMITED_PLAYED).totalValue;
		SceneTransitions.StartUnlimitedGame(LevelData.Level.Freeway);
		SceneGameManager game = Playing();
		Assert.Equal(Mode.Infinite, GameSetup.playMode);
		Assert.Null(Find("star bar"));
		Block();
		Assert.True(Until(() => game.state == SceneGameManager.STATE_GAMEOVER_UI, 40));
		Assert.Equal(played + 1, PlayerData.i.GetStat(StatType.UNLIMITED_PLAYED).totalValue);
		Assert.Equal(((int)PlayerData.i.currentSaveScore).ToString(), Results());
		GameOverUIManager over = UnityEngine.Object.FindObjectOfType<GameOverUIManager>();
		Assert.True(Until(() => over.thumbnailObject.activeInHierarchy, 4));
		Assert.Contains("title Endless Freeway, score " + (int)PlayerData.i.currentSaveScore, ServicesTests.Logged(() => Click(over.thumbnailObject)));
		Assert.True(Until(() => Find("button menu") != null, 8));
		Click("button menu");
		Assert.True(Until(() => Application.loadedLevelName == "UnlimitedMenu", 5));
		Assert.Empty(EngineHost.exceptions);
	}

	// The lights event: once it turns the fork's light red, the cars at the fork take the other branch.
	[Fact]
	public void RedLightTurnsCarsOntoTheOtherBranch()
	{
		Boot();
		Challenge chal = ChallengeMaster.GetChallengeById("w2-2");
		SceneGameManager game;
		TrafficLightData light;
		// The event turns a light red at random (30% a try, five tries): games are played until it does.
		for (int seed = 1; ; seed++)
		{
			chal.data.seed = seed;
			game = Start(chal);
			light = UnityEngine.Object.FindObjectOfType<TrafficLightData>();
			if (Until(() => { Cop(); return light.state == TrafficLightData.State.Red; }, 20))
				break;
			Assert.True(seed < 10);
		}
		RoadSegment fork = RoadSystem.current.startingSegments.First(s => s.leadsTo(light.GetSegment()));
		HashSet<Car> atFork = new HashSet<Car>();
		List<RoadSegment> taken = new List<RoadSegment>();
		Until(() => {
			Cop();
			foreach (Car c in SceneGameManager.activeCars)
				if (c.segment == fork)
					atFork.Add(c);
				else if (atFork.Remove(c))
					taken.Add(c.segment);
			return false;
		}, 30);
		Assert.Equal(0, game.state);
		Assert.True(taken.Count >= 2);
		Assert.DoesNotContain(light.GetSegment(), taken);
		Assert.Empty(EngineHost.exceptions);
	}

	// The rules the modes rest on: cars come in at the entrances, one at a time per entrance, and the car filter and
	// events strings are read as the challenge data writes them.
	[Fact]
	public void InjectionCarFiltersAndEventsFollowTheChallengeData()
	{
		Boot();
		CarDefinitionMaster.GetCarDefById("v-moto").pd.collected = false;
		SceneGameManager game = Start(ChallengeMaster.GetChallengeById("w0-2"));
		List<Car> before = SceneGameManager.activeCars.ToList();
		int injected = 0;
		Assert.True(Until(() => {
			foreach (Car c in SceneGameManager.activeCars.Where(c => !before.Contains(c)))
			{
				injected++;
				Assert.Contains(c.segment, RoadSystem.current.startingSegments);
				Assert.InRange(c.segmentDistanceCovered, 0f, 0.4f);
				Assert.DoesNotContain(SceneGameManager.activeCars, o => o != c && o.segment == c.segment && o.segmentDistanceCovered < 1.1f);
			}
			before = SceneGameManager.activeCars.ToList();
			return injected >= 10 || game.state != 0;
		}, 30));

		ChallengeCarFilter filter = new ChallengeCarFilter("Tag common 2; car v-moto; forcecar v-moto 0.5; speed fast");
		Assert.Equal(5, filter.availableCars.Count(c => c.data.carId == "v-moto"));
		Assert.True(filter.availableCars.Count(c => c.data.carId == "v-beetle") >= 21);
		Assert.All(filter.availableCars, c => Assert.Equal(InjectionType.Random, c.data.injectionType));
		Assert.StartsWith("[Speed Fast", new CarFilter_Speed("fast").ToString());
		Assert.Null(CarFilter.FromString("tag"));

		EventManager.ins.Init("5 | Convoy 2 | Wave;oops | nothing;;12 | Warn 1");
		Assert.Equal(new[] { 5, 12 }, EventManager.GetEventPoints().Select(p => p.score));
		Assert.Equal(2, EventManager.GetEventPoints()[0].possibleEvents.Count);
		Assert.Empty(EngineHost.exceptions);
	}

	// From the start to the menu, without the special cars that earlier games may have given.
	static void Boot()
	{
		TestGame.Boot();
		switchAt = 0f;
		foreach (CarDefinition car in CarDefinitionMaster.allCarsList.Where(c => !string.IsNullOrEmpty(c.data.powerId)))
			car.pd.collected = false;
	}

	static SceneGameManager Start(Challenge chal)
	{
		SceneTransitions.StartGame(chal);
		return Playing();
	}

	// The game the scene just loaded, once its start dialogs are answered.
	static SceneGameManager Playing()
	{
		Assert.True(Until(() => Application.loadedLevelName == "Play" && SceneGameManager.i != null && SceneGameManager.i.state == SceneGameManager.STATE_PREGAME, 20));
		Assert.True(Until(() => SceneGameManager.i.state == 0, 20));
		return SceneGameManager.i;
	}

	// The score on the results screen, once the game-over sequence shows it.
	static string Results()
	{
		Assert.True(Until(() => Find("score value") != null, 12));
		return Find("score value").GetComponent<UILabel>().text;
	}

	static void Back()
	{
		Input.QueueKeyDown(KeyCode.Escape);
		EngineHost.Frame();
	}

	static void Give(string itemId, int quantity)
	{
		ItemPlayerData pd = ItemMaster.GetItemById(itemId).pd;
		pd.unlocked = true;
		pd.SetQuantity(quantity);
	}

	static void Swipe(Car car)
	{
		Touch(POINTER_INFO.INPUT_EVENT.PRESS, car.transform.position);
		Touch(POINTER_INFO.INPUT_EVENT.DRAG, car.transform.position + new Vector3(2f, 0f, 0f));
		Touch(POINTER_INFO.INPUT_EVENT.RELEASE, car.transform.position + new Vector3(2f, 0f, 0f));
	}

	// A bad player: stops the cars that reach the middle of the crossing, until the other road runs into one.
	static void Block()
	{
		Assert.True(Until(() => { Stall(c => true); return SceneGameManager.i.state != 0; }, 60));
	}
}

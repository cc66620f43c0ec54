using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Player;

// Powers, special cars, scripted events and insurance in the Play scene, from the start and played as a player would:
// the UFO button is clicked, cars and the UFO are touched through the EZ GUI input delegate, dialogs are answered
// with their buttons; special cars come when their lifetime stat passes its target, events when the score does.
[Collection("Game")]
public class PowersTests
{
	// The UFO: one item calls it in (counted), a touch drags it, its beam makes cars ethereal in Save and pulls wrecks
	// in Crash; with none left the button offers the store.
	[Fact]
	public void UfoIsCalledInDraggedAndItsBeamWorksPerMode()
	{
		Boot();
		Give("ufo", 0);
		float used = PlayerData.i.GetStat(StatType.UFO_USED).totalValue;
		Start(ChallengeMaster.GetChallengeById("w0-2"));
		Click("ufo button");
		Assert.True(SceneGameManager.simulationPaused && Find("dialogs/dialog ufo") != null);
		Answer("button no");
		Assert.False(SceneGameManager.simulationPaused);
		Assert.Equal(used, PlayerData.i.GetStat(StatType.UFO_USED).totalValue);

		Give("ufo", 1);
		Car car = Wait(c => c.segment.name.EndsWith(" in") && c.segmentDistanceCovered > 1f);
		Tap(car);
		Click("ufo button");
		Assert.Equal(0, ItemMaster.GetItemById("ufo").pd.quantity);
		Assert.Equal(used + 1, PlayerData.i.GetStat(StatType.UFO_USED).totalValue);
		Assert.True(Until(() => UFO.GetBodyCenter().y < 0.1f, 3));
		Drag(UFO.GetBodyCenter(), car.transform.position + (UFO.GetBodyCenter() - UFO.GetBeamCenter()));
		Assert.True(Until(() => car.inUFOBeam, 2));
		Assert.Equal(LayerMask.NameToLayer("Cars Ignore Collisions"), car.transform.Find("body").gameObject.layer);

		Give("ufo", 1);
		Start(ChallengeMaster.GetChallengeById("w1-1"));
		Car wreck = null;
		Assert.True(Until(() => {
			Stall(c => true);
			wreck = SceneGameManager.activeCars.FirstOrDefault(c => c.crashed && c.gameObject.activeSelf);
			return wreck != null;
		}, 60));
		Click("ufo button");
		Assert.True(Until(() => UFO.GetBodyCenter().y < 0.1f, 3));
		Vector3 beam = wreck.transform.position + new Vector3(0.6f, 0.6f, 0f);
		Drag(UFO.GetBodyCenter(), beam + (UFO.GetBodyCenter() - UFO.GetBeamCenter()));
		float before = (wreck.transform.position - UFO.GetBeamCenter()).magnitude;
		Assert.True(Until(() => wreck.inUFOBeam, 2));
		EngineHost.RunSeconds(0.5f);
		Assert.True((wreck.transform.position - UFO.GetBeamCenter()).magnitude < before);
		Assert.Empty(EngineHost.exceptions);
	}

	// Save-mode special cars: the police stops the others and the injection for its owned level's time and crashes when
	// run into, the ambulance scores its points, the angel's aura saves the cars it meets, the time car sped past twice
	// its speed is saved.
	[Fact]
	public void SaveModeSpecialCarsStopScoreAndSave()
	{
		Boot();
		Give("upgrade-police-1", 1);
		Give("upgrade-police-2", 1);
		Give("double-tap", 1);
		Car police = Special("w0-2", "v-police", StatType.CARS_SEEN);
		Car[] others = SceneGameManager.activeCars.Where(c => c != police && !c.crashed).ToArray();
		Assert.NotEmpty(others);
		TextWriter stdout = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			Swipe(police);
			EngineHost.RunSeconds(4.5f);
		}
		finally { Console.SetOut(stdout); }
		Assert.DoesNotContain("Animation \"siren\" not found", log.ToString());
		Assert.All(others.Where(c => c.gameObject.activeSelf && !c.crashed), c => Assert.True(c.IsStopped()));
		Assert.All(SceneGameManager.activeCars, c => Assert.True(c == police || others.Contains(c)));
		EngineHost.RunSeconds(1f);
		Assert.All(others.Where(c => c.gameObject.activeSelf && !c.crashed), c => Assert.False(c.IsStopped()));

		// A swiped police car held in the crossing is run into: it crashes and shows its crashed skin.
		police = Special("w0-1", "v-police", StatType.CARS_SEEN);
		PackedSprite skin = police.transform.Find("sprite").GetComponent<PackedSprite>();
		Swipe(police);
		Assert.Equal("siren", skin.textureAnimations[skin.animIndex].name);
		Assert.True(Until(() => { if (!police.IsStopped() && police.transform.position.magnitude < 1.2f) Tap(police); return police.crashed; }, 20));
		Assert.True(police.damage > police.damageThresholdForCrash);
		Assert.Equal(0, skin.animIndex);
		// Stopped when it was hit, the wreck keeps its front sensor and bumper detector off.
		EngineHost.RunFrames(3);
		Assert.False(police.transform.Find("frontSensor").gameObject.activeSelf);
		Assert.False(police.transform.Find("bumper trigger").gameObject.activeSelf);

		Car ambulance = Special("w0-2", "ambulance", StatType.CARS_SEEN);
		List<float> points = Steps(StatType.CAR_SAVED, () => { DoubleTap(ambulance); Until(() => !ambulance.gameObject.activeSelf, 3); });
		Assert.Contains(3f, points);

		Car angel = Special("w0-2", "v-angel", StatType.CAR_SAVED);
		Assert.True(Until(() => { Stall(c => c == angel); return SceneGameManager.activeCars.Any(c => c != angel && c.savedByAngel); }, 20));

		Car time = Special("w0-2", "v-delorean", StatType.CARS_SEEN);
		points = Steps(StatType.CAR_SAVED, () => { Swipe(time); Until(() => !time.gameObject.activeSelf, 3); });
		Assert.True(time.savedByAngel);
		Assert.NotEmpty(points);
		Assert.Empty(EngineHost.exceptions);
	}

	// Crash-mode special cars: TNT blows up at its first crash with its multiplied blast, the devil's aura sets cars on
	// fire, the bank truck drops coins as it goes (worth two with the coin duplicator), the time car adds its seconds.
	[Fact]
	public void CrashModeSpecialCarsBlowUpBurnDropCoinsAndAddTime()
	{
		Boot();
		Car tnt = Special("w1-1", "v-tnt", StatType.CARS_SEEN);
		Assert.Equal(2f * CarDefinitionMaster.GetCarDefById("v-tnt").data.explosionRadiusFactor, tnt.explosionRadiusFactor);
		float exploded = PlayerData.i.GetStat(StatType.CARS_EXPLODED).currentGameValue;
		Assert.True(Until(() => { Stall(c => c == tnt); return tnt.crashed; }, 30));
		EngineHost.Frame();
		Assert.True(PlayerData.i.GetStat(StatType.CARS_EXPLODED).currentGameValue > exploded);

		Car devil = Special("w1-1", "v-devil", StatType.CARS_EXPLODED);
		Assert.True(Until(() => { Stall(c => c == devil); return SceneGameManager.activeCars.Any(c => c != devil && c.transform.Find("prefabFireball") != null); }, 20));

		Give("double-coins", 1);
		Car bank = Special("w1-1", "v-bank", StatType.CARS_SEEN);
		List<float> coins = Steps(StatType.CASH_EARNED, () => EngineHost.RunSeconds(4f));
		Assert.True(coins.Count(c => c == 2f) >= 20);
		Assert.All(coins, c => Assert.Equal(0f, c % 2f));

		Car time = Special("w1-1", "v-delorean", StatType.CARS_SEEN);
		int left = Seconds(Find("label timer").GetComponent<UILabel>().text);
		Swipe(time);
		EngineHost.RunSeconds(1f);
		Assert.InRange(Seconds(Find("label timer").GetComponent<UILabel>().text), left + 8, left + 10);
		Assert.Empty(EngineHost.exceptions);
	}

	// Events come at their scores and run their course: the warning, bulldozer, wave, convoy, time car and lights show
	// their message and bring their vehicles; the tram and the dirt bikes run on their own maps only, where the data
	// puts them: the tram on San Francisco (w1-7), the dirt bikes at the special entrance on Pukulani (w1-15). The
	// endless game repeats the last spacing, once per score.
	[Fact]
	public void EventsRunAtTheirScores()
	{
		Boot();
		Give("double-tap", 1);
		string[] ids = { "w1-1", "u-01" };
		string[] events = ids.Select(id => ChallengeMaster.GetChallengeById(id).data.events).ToArray();
		Challenge chal = ChallengeMaster.GetChallengeById("w1-1");
		chal.data.events = "1 | Time;1 | Dirt;1 | Tram;1 | Bulldozer;1 | Warn;1 | Wave 2;1 | Convoy 2;1 | Light";
		SceneGameManager game = Start(chal);
		HashSet<string> messages = new HashSet<string>();
		Dictionary<BaseVehicle, float> seen = new Dictionary<BaseVehicle, float>();
		Func<bool> record = () => {
			if (Find("event message/label") != null)
				messages.Add(Find("event message/label").GetComponent<UILabel>().text);
			foreach (BaseVehicle c in UnityEngine.Object.FindObjectsOfType<BaseVehicle>().Where(c => !seen.ContainsKey(c)))
				seen[c] = Time.time;
			return false;
		};
		Until(record, 2f);
		Assert.Empty(messages);
		DoubleTap(Wait(c => true));
		float start = Time.time;
		Until(record, 12f);
		Assert.Superset(new HashSet<string> { "Warning!", "Bulldozer on the road!", "Here comes a wave of cars!", "Convoy coming through!", "The lights are changing!" }, messages);
		Assert.DoesNotContain("Tram coming!", messages);
		Assert.InRange(seen.First(c => c.Key.type == "v-bulldozer").Value - start, 3f, 12f);
		Assert.Equal(2, seen.Count(c => c.Key.type == "v-tank" && c.Value > start + 3f));
		Assert.Contains(seen, c => c.Key.type == "v-delorean" && c.Value < start + 0.5f);
		Assert.DoesNotContain(seen, c => c.Key.type == "v-moto" || c.Key.type == "v-tram");

		Give("double-tap", 9);
		Start(ChallengeMaster.GetChallengeById("w1-7"));
		Assert.Equal(LevelData.Level.SanFrancisco, GameSetup.chal.data.map);
		start = Score(5);
		Assert.True(Until(() => { record(); return Tram.onTheRoad > 0; }, 6));
		Assert.Contains("Tram coming!", messages);
		Assert.InRange(Time.time - start, 3f, 4f);

		Give("double-tap", 9);
		Start(ChallengeMaster.GetChallengeById("w1-15"));
		Assert.Equal(LevelData.Level.Pukulani, GameSetup.chal.data.map);
		Score(5);
		HashSet<Car> bikes = new HashSet<Car>();
		Until(() => { bikes.UnionWith(SceneGameManager.activeCars.Where(c => c.type == "v-moto" && c.segment == RoadSystem.current.startingSegments.Last())); return false; }, 4);
		Assert.Equal(2, bikes.Count);

		chal = ChallengeMaster.GetChallengeById("u-01");
		chal.data.events = "5 | Warn;10 | Wave";
		SceneGameManager last = SceneGameManager.i;
		SceneTransitions.StartUnlimitedGame(LevelData.Level.Freeway);
		Assert.True(Until(() => SceneGameManager.i != last && SceneGameManager.i != null && SceneGameManager.i.state == SceneGameManager.STATE_PREGAME, 20));
		Assert.Equal(new[] { 5, 10, 15, 20 }, EventManager.GetEventPoints().Take(4).Select(p => p.score));
		for (int n = 0; n < ids.Length; n++)
			ChallengeMaster.GetChallengeById(ids[n]).data.events = events[n];
		Assert.Empty(EngineHost.exceptions);
	}

	// Insurance when a Crash game's time runs out: a certificate buys more time; with none left the insurance pack is
	// offered, the billing answers unpaid and the dialog comes back with its buttons; No ends the game.
	[Fact]
	public void InsuranceGivesTimeThenOffersThePack()
	{
		Boot();
		Give("insurance-certificate", 1);
		Give("double-tap", 2);
		float used = PlayerData.i.GetStat(StatType.INSURANCE_USED).totalValue;
		SceneGameManager game = Start(ChallengeMaster.GetChallengeById("w1-1"));
		// Two explosions: the pack is offered only past a tenth of the goal. Then the player keeps the traffic apart, so
		// that the timer runs out before the goal is reached.
		DoubleTap(Wait(c => !c.crashed));
		DoubleTap(Wait(c => !c.crashed));
		Assert.True(Until(() => { Cop(); return game.state == SceneGameManager.STATE_INSURANCE; }, 70));
		Assert.True(SceneGameManager.simulationPaused);
		EngineHost.RunSeconds(3f);
		Click("dialogs/dialog insurance/button yes");
		EngineHost.RunSeconds(1f);
		Assert.Equal(0, game.state);
		Assert.Equal(0, ItemMaster.GetItemById("insurance-certificate").pd.quantity);
		Assert.Equal(used + 1, PlayerData.i.GetStat(StatType.INSURANCE_USED).totalValue);
		Assert.InRange(Seconds(Find("label timer").GetComponent<UILabel>().text), 8, 10);

		Assert.True(Until(() => { Cop(); return game.state == SceneGameManager.STATE_INSURANCE; }, 12));
		EngineHost.RunSeconds(3f);
		Assert.Contains("$0.99", Find("dialogs/dialog insurance/text").GetComponent<UILabel>().text);
		Click("dialogs/dialog insurance/button yes");
		EngineHost.RunSeconds(3f);
		Assert.EndsWith("The purchase failed.", Find("dialogs/dialog insurance/text").GetComponent<UILabel>().text);
		Assert.NotNull(Find("dialogs/dialog insurance/button yes"));
		Assert.Equal(0, ItemMaster.GetItemById("insurance-certificate").pd.quantity);
		Click("dialogs/dialog insurance/button no");
		EngineHost.RunSeconds(1f);
		Assert.Equal(SceneGameManager.STATE_GAMEOVER_UI, game.state);
		Assert.Empty(EngineHost.exceptions);
	}

	// A game of the challenge with only the given special car collected; its lifetime stat is pushed past the target,
	// so the trigger manager brings it in. Targets kept over challenges outlive a reboot here, the stats may not: the
	// push goes past the highest value ever pushed.
	static float pushed;

	static Car Special(string challengeId, string carId, StatType stat)
	{
		foreach (CarDefinition def in CarDefinitionMaster.allCarsList.Where(c => !string.IsNullOrEmpty(c.data.powerId)))
			def.pd.collected = def.data.carId == carId;
		Start(ChallengeMaster.GetChallengeById(challengeId));
		pushed = Mathf.Max(pushed, PlayerData.i.GetStat(stat).totalValue) + 1000;
		PlayerData.i.GetStat(stat).SetTotal(pushed);
		return Wait(c => c.type == carId && c.segmentDistanceCovered > 1.5f);
	}

	// Blows cars up with double-taps until the Crash score is reached; the time it is.
	static float Score(int score)
	{
		while (PlayerData.i.GetStat(StatType.CARS_EXPLODED).currentGameValue < score)
			DoubleTap(Wait(c => !c.crashed));
		return Time.time;
	}

	// The steps by which a stat changes while the action runs.
	static List<float> Steps(StatType type, Action action)
	{
		List<float> steps = new List<float>();
		Stat stat = PlayerData.i.GetStat(type);
		float last = stat.currentGameValue;
		Stat.ChangeLister listener = (current, total) => { steps.Add(current - last); last = current; };
		stat.addListener(listener);
		action();
		stat.removeListener(listener);
		return steps;
	}

	static int Seconds(string time)
	{
		return int.Parse(time.Split(':')[0]) * 60 + int.Parse(time.Split(':')[1]);
	}

	static void Boot()
	{
		TestGame.Boot();
		switchAt = 0f;
		// The data tests reload the masters; the triggered injections keep the car definition they first looked up.
		foreach (TriggeredInjection t in new[] { TNTCar.triggeredInjection, Police.triggeredInjection, TimeDelorean.triggeredInjection, Ambulance.triggeredInjection, Angelmobile.triggeredInjection, DevilMobile.triggeredInjection, BankTruck.triggeredInjection })
			t.carDef = null;
		CarDefinitionMaster.GetCarDefById("v-moto").pd.collected = false;
		foreach (CarDefinition car in CarDefinitionMaster.allCarsList)
			CarDefinitionMaster.RemoveFromShowroom(car);
		foreach (CarDefinition car in CarDefinitionMaster.allCarsList.Where(c => !string.IsNullOrEmpty(c.data.powerId)))
			car.pd.collected = false;
		foreach (string id in new string[] { "ufo", "double-tap", "insurance-certificate", "double-coins", "upgrade-police-1", "upgrade-police-2" })
		{
			ItemMaster.GetItemById(id).pd.SetQuantity(0);
			ItemMaster.GetItemById(id).pd.tutorialShown = true;
		}
	}

	// A game of the challenge, on a fixed seed so that the traffic is the same each run.
	static SceneGameManager Start(Challenge chal)
	{
		chal.data.seed = 5;
		SceneTransitions.StartGame(chal);
		Assert.True(Until(() => Application.loadedLevelName == "Play" && SceneGameManager.i != null && SceneGameManager.i.state == SceneGameManager.STATE_PREGAME, 20));
		chal.data.seed = -1;
		Assert.True(Until(() => SceneGameManager.i.state == 0, 20));
		return SceneGameManager.i;
	}

	static void Give(string itemId, int quantity)
	{
		ItemPlayerData pd = ItemMaster.GetItemById(itemId).pd;
		pd.unlocked = true;
		pd.tutorialShown = true;
		pd.SetQuantity(quantity);
	}

	static void Swipe(Car car)
	{
		Touch(POINTER_INFO.INPUT_EVENT.PRESS, car.transform.position);
		Touch(POINTER_INFO.INPUT_EVENT.DRAG, car.transform.position + car.transform.TransformDirection(new Vector3(2f, 0f, 0f)));
		Touch(POINTER_INFO.INPUT_EVENT.RELEASE, car.transform.position + car.transform.TransformDirection(new Vector3(2f, 0f, 0f)));
	}

	static void Drag(Vector3 from, Vector3 to)
	{
		Touch(POINTER_INFO.INPUT_EVENT.PRESS, from);
		for (int n = 1; n <= 10; n++)
		{
			Touch(POINTER_INFO.INPUT_EVENT.DRAG, Vector3.Lerp(from, to, n / 10f));
			EngineHost.Frame();
		}
		EngineHost.RunSeconds(1f);
		Touch(POINTER_INFO.INPUT_EVENT.RELEASE, to);
	}

}

/*
 * Checks the game's data loading and player progress against files in the tests' data folder,
 * using the game's own static masters and PlayerData.i. LoadAll initialises PlayerData and then
 * every master. NextRun makes the store read the saved file again and then calls LoadAll.
 * ClearProgress puts progress back to a first run and saves it. All tests share these statics and
 * one save file, so each starts from LoadAll, and a test that writes override files or changes
 * settings removes or restores them at its end for the tests that follow.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Game data and player progress: the masters' loading, the save and its reload, the unlock rules, cash.
[Collection("Game")]
public class DataTests
{
	static readonly string dataPath;

	// Before any master is touched: their file paths are fixed then, from the tests' data folder.
	static DataTests()
	{
		dataPath = TestGame.dataPath;
	}

	// PlayerData.Init as InitializationManager.Awake runs it, then the masters in DataInitializer.RunMasters' order.
	static void LoadAll()
	{
		PlayerData.i.Init();
		Globals.Init(false);
		ChallengeMaster.Init();
		GameSetup.Init();
		ItemMaster.Init(false);
		CarDefinitionMaster.Init(false);
		StoreItemMaster.Init(false);
		IAPItemMaster.Init(false);
		PowerDataMaster.Init(false);
		StoreListMaster.Init(false);
	}

	// The next run: the store keeps only what reached its file, so it is pointed away and back to re-read the file
	// (as a new process would), then everything loads again.
	static void NextRun()
	{
		string away = dataPath + "-away";
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", away);
		// The result is ignored; the call only makes the store act on the away path before the
		// variable is set back.
		PreviewLabs.PlayerPrefs.HasKey("");
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
		// Directory.Delete throws when the folder is missing, so this step expects the read above
		// to have created it; the recursive delete leaves no away folder behind for the next call.
		Directory.Delete(away, true);
		LoadAll();
	}

	// A first run's progress, set through the fields the game writes.
	static void ClearProgress()
	{
		foreach (Challenge c in ChallengeMaster.allChallenges)
		{
			c.mpd.starsEarned = 0;
			c.mpd.forceUnlocked = false;
			c.mpd.bestScore = 0;
			c.mpd.nbTimesPlayed = 0;
		}
		foreach (Item it in ItemMaster.dicUnlockables.Values)
		{
			it.pd.SetQuantity(0);
			it.pd.unlocked = false;
			it.pd.tutorialShown = false;
		}
		foreach (CarDefinition car in CarDefinitionMaster.allCars)
		{
			car.pd.collected = false;
			car.pd.collectedSequence = 0;
			// Starting cars are collected again right after being cleared, so they take the first
			// collectedSequence numbers and any car collected later in a test gets the next one (3
			// in the tests below).
			if (car.data.startsUnlocked)
				car.Collect();
		}
		// Saved at once, so a following NextRun reads this cleared state from the file rather than
		// whatever an earlier test saved.
		PlayerData.i.ResetStats();
		PlayerData.i.Save();
	}

	static Challenge Chal(string id) { return ChallengeMaster.GetChallengeById(id); }

	[Fact]
	public void StartLoadsEveryDataSetAndOverrideFilesWin()
	{
		// Boot runs the game's start-up; the asserts below check the default data files and
		// GameSetup's starting state before any override is written.
		TestGame.Boot();
		Assert.Equal(1000, Globals.Data.coinsForVideo);
		Assert.Equal(56, ChallengeMaster.allChallenges.Count);
		Assert.Equal(14, ChallengeMaster.GetChallengesByWorld(ChallengeMaster.UNLIMITED_SAVE_WORLD_ID).Count);
		Assert.Same(ChallengeMaster.fakeChallenge, GameSetup.chal);
		Assert.Equal(LevelData.Level.Fargo, GameSetup.currentLevel);
		Assert.Equal(500, ItemMaster.GetItemById(ItemMaster.CASH).data.amountToGive);
		Assert.Equal("Police", CarDefinitionMaster.GetCarDefById("v-police").data.name);
		Assert.Equal(2, StoreItemMaster.GetStoreItemById("power-bomb").children.Count);
		Assert.Equal("insurance_pack", IAPItemMaster.insurancePack.data.unibillItemId);
		Assert.Equal(5, IAPItemMaster.insurancePack.data.items["insurance-certificate"]);
		Assert.Equal(2f, PowerDataMaster.GetOwnedPowerFromProgressionBySubId("upgrade-tnt").value1);
		Assert.Equal(5, StoreListMaster.GetStoreList(1).items.Count);

		// Each file written into dataPath replaces its whole data set: the asserts below find only
		// the override rows, and double-tap and the insurance pack are gone.
		var overrides = new Dictionary<string, string> {
			{ "global.txt", "[{\"coinsForVideo\":7,\"rareCarChance\":0.5}]" },
			{ "levels.txt", "[{\"challengeId\":\"o-1\",\"world\":0,\"order\":0,\"type\":2,\"g1\":1,\"g2\":2,\"g3\":3,\"events\":\"\",\"useSpecificCars\":\"\"}," +
				"{\"challengeId\":\"o-2\",\"world\":0,\"order\":1,\"type\":1,\"g1\":1,\"g2\":2,\"g3\":3,\"events\":\"\",\"useSpecificCars\":\"\"}]" },
			{ "items.txt", "[{\"itemId\":\"cash\",\"unlockWorldId\":-1,\"amountToGive\":9,\"tutorialPriority\":-1}]" },
			{ "cars.txt", "[{\"carId\":\"o-car\",\"name\":\"Override\",\"collectible\":true,\"startsUnlocked\":true}]" },
			{ "store_items.txt", "[{\"storeItemId\":\"o-cash\",\"price\":1,\"itemId\":\"cash\"}]" },
			{ "iap_store.txt", "[{\"iapItemId\":\"o-pack\",\"items\":{\"cash\":1},\"unibillItemId\":\"o_pack\"}]" },
			{ "powers.txt", "[{\"id\":\"upgrade-tnt\",\"value1\":42}]" },
			{ "store_lists.txt", "[{\"storeListId\":1,\"items\":[\"o-cash\"]}]" },
		};
		try
		{
			foreach (var f in overrides)
				File.WriteAllText(Path.Combine(dataPath, f.Key), f.Value);
			LoadAll();
			Assert.Equal(7, Globals.Data.coinsForVideo);
			Assert.Equal(new[] { "o-1", "o-2" }, ChallengeMaster.allChallenges.Select(c => c.data.challengeId));
			Assert.Equal(9, ItemMaster.GetItemById(ItemMaster.CASH).data.amountToGive);
			Assert.Null(ItemMaster.GetItemById("double-tap"));
			Assert.Equal("o-car", CarDefinitionMaster.allCars.Single().data.carId);
			Assert.Equal("cash", StoreItemMaster.storeItems.Single().item.id);
			Assert.Equal("o-pack", IAPItemMaster.GetItemBySKU("o_pack").id);
			Assert.Null(IAPItemMaster.insurancePack);
			Assert.Equal(42f, PowerDataMaster.GetOwnedPowerFromProgressionBySubId("upgrade-tnt").value1);
			Assert.Equal(new[] { "o-cash" }, StoreListMaster.GetStoreList(1).items);
		}
		finally
		{
			// Deleting in finally keeps a failed assertion from leaving the overrides in place for
			// the other tests, and the LoadAll after it rebuilds the masters from the default
			// files, as the two checks after the block confirm.
			foreach (var f in overrides)
				File.Delete(Path.Combine(dataPath, f.Key));
			LoadAll();
		}
		Assert.Equal(1000, Globals.Data.coinsForVideo);
		Assert.NotNull(IAPItemMaster.insurancePack);
	}

	[Fact]
	public void ProgressIsSavedAndReadBackOnTheNextRunWithThe112Migration()
	{
		// A cleared and saved start, so every value asserted after NextRun comes from this test's
		// own writes.
		LoadAll();
		ClearProgress();
		PlayerData.i.GetStat(StatType.CAR_SAVED).SetTotal(77);
		Chal("w0-1").mpd.starsEarned = 2;
		Chal("w0-1").mpd.bestScore = 12;
		Chal("w0-1").mpd.nbTimesPlayed = 3;
		ItemMaster.GetItemById("ufo").pd.SetQuantity(4);
		IAPItemMaster.GetStoreItemById("coins-1").ipd.MarkAsBought();
		IAPItemMaster.GetStoreItemById("coins-1").ipd.Add(new IAPReceipt { sku = "coins_1", orderId = "o1" });
		IAPItemMaster.insurancePack.ipd.owned = false;
		CarDefinitionMaster.GetCarDefById("v-moto").Collect();
		SolvaRaAudioManager.musicVolume = 1f;
		PlayerData.i.musicActive = true;
		PlayerData.i.ToggleMusic();
		SolvaRaAudioManager.sfxVolume = 0.2f;
		PlayerData.i.sfxActive = true;
		PlayerData.i.ToggleSFX();
		PlayerData.i.preferredLanguage = "French";
		PlayerData.i.experimentProgressionOrder = PlayerData.EXPERIMENT_PROGRESSION_CRASH;

		// 1.1.2 progress, not yet converted: a challenge, an item and the IAP list.
		foreach (string k in new[] { "mpd_w0-4convertedTo1.2", "ipd_double-coinsconvertedTo1.2", "all_iapItemsconvertedTo1.2" })
			PreviewLabs.PlayerPrefs.DeleteKey(k);
		PreviewLabs.PlayerPrefs.SetInt("mpd_w0-4starsEarned", 3);
		PreviewLabs.PlayerPrefs.SetInt("mpd_w0-4bestScore", 27);
		PreviewLabs.PlayerPrefs.SetInt("mpd_w0-4nbTimesPlayed", 5);
		PreviewLabs.PlayerPrefs.SetBool("mpd_w0-4forceUnlocked", true);
		PreviewLabs.PlayerPrefs.SetInt("ipd_double-coinsquantity", 1);
		PreviewLabs.PlayerPrefs.SetBool("ipd_double-coinsunlocked", true);
		PreviewLabs.PlayerPrefs.SetString("all_iapItems", "[{\"data\":{\"iapItemId\":\"insurance-pack\",\"items\":\"\"},\"ipd\":{\"owned\":true}}]");
		PlayerData.i.Save();
		// Unsaved changes are lost.
		PlayerData.i.GetStat(StatType.CAR_SAVED).SetTotal(1);
		SolvaRaAudioManager.musicVolume = SolvaRaAudioManager.sfxVolume = 1f;

		NextRun();
		// 77, not 1: the stat is read back from the file written by the Save call.
		Assert.Equal(77f, PlayerData.i.GetStat(StatType.CAR_SAVED).totalValue);
		Assert.Equal(2, Chal("w0-1").mpd.starsEarned);
		Assert.Equal(12, Chal("w0-1").mpd.bestScore);
		Assert.Equal(3, Chal("w0-1").mpd.nbTimesPlayed);
		Assert.Equal(4, ItemMaster.GetItemById("ufo").pd.quantity);
		Assert.Equal(500, PlayerData.i.currentCash);
		Assert.True(IAPItemMaster.GetStoreItemById("coins-1").owned);
		Assert.Equal("o1", IAPItemMaster.GetStoreItemById("coins-1").ipd.receipts.Single().orderId);
		Assert.True(CarDefinitionMaster.GetCarDefById("v-moto").pd.collected);
		// 3, because the two starting cars collected by ClearProgress come before it.
		Assert.Equal(3, CarDefinitionMaster.GetCarDefById("v-moto").pd.collectedSequence);
		Assert.Equal(0.8f, SolvaRaAudioManager.musicVolume, 3);
		Assert.True(PlayerData.i.musicActive);
		Assert.False(PlayerData.i.sfxActive);
		Assert.Equal("French", PlayerData.i.preferredLanguage);
		Assert.Equal(PlayerData.EXPERIMENT_PROGRESSION_CRASH, PlayerData.i.experimentProgressionOrder);
		Assert.False(PlayerData.newPlayer);
		// Migrated: stars from the old best score against the goals (15/25/35), the item and the IAP ownership.
		Assert.Equal(2, Chal("w0-4").mpd.starsEarned);
		Assert.Equal(27, Chal("w0-4").mpd.bestScore);
		Assert.True(Chal("w0-4").IsUnlocked());
		// 4 is the 2 stars set on w0-1 plus the 2 migrated onto w0-4.
		Assert.Equal(4f, PlayerData.i.GetStat(StatType.STARS_COLLECTED).totalValue);
		Assert.Equal(1, ItemMaster.GetItemById("double-coins").pd.quantity);
		Assert.True(IAPItemMaster.insurancePack.owned);

		// The old data is converted once only.
		Chal("w0-4").mpd.bestScore = 30;
		ItemMaster.GetItemById("double-coins").pd.SetQuantity(0);
		IAPItemMaster.insurancePack.ipd.owned = false;
		PlayerData.i.Save();
		NextRun();
		// Had the old keys been converted again, the best score would be back to 27, double-coins
		// would hold 1 again and the insurance pack would be owned.
		Assert.Equal(30, Chal("w0-4").mpd.bestScore);
		Assert.Equal(0, ItemMaster.GetItemById("double-coins").pd.quantity);
		Assert.False(IAPItemMaster.insurancePack.owned);

		// The default settings, and the consumable pack buyable again, for the other tests.
		IAPItemMaster.GetStoreItemById("coins-1").ipd.owned = false;
		SolvaRaAudioManager.musicVolume = SolvaRaAudioManager.sfxVolume = 1f;
		PlayerData.i.sfxActive = true;
		PlayerData.i.preferredLanguage = "English";
		PlayerData.i.experimentProgressionOrder = PlayerData.EXPERIMENT_PROGRESSION_SAVE;
		PlayerData.i.Save();
	}

	[Fact]
	public void UnlockRulesForWorldsChallengesUnlimitedMapsItemsAndCars()
	{
		// Clear, save and reload, so the checks below see a first run as read from disk.
		LoadAll();
		ClearProgress();
		NextRun();
		// A first run: the first challenge of each world, the cash gift and the starting cars.
		Assert.Equal(new[] { "w0-1", "w1-1", "w2-1", "w3-1" }, ChallengeMaster.allChallenges.Where(c => c.IsUnlocked()).Select(c => c.data.challengeId).OrderBy(id => id));
		Assert.Equal(500, PlayerData.i.currentCash);
		Assert.False(ItemMaster.GetItemById("double-tap").unlocked);
		Assert.Equal(new[] { "v-beetle", "v-red" }, CarDefinitionMaster.allCars.Where(c => c.pd.collected).Select(c => c.data.carId).OrderBy(id => id));
		Assert.False(CarUnlockManager.AnyCarUnlock());
		Assert.True(ChallengeMaster.IsWorldUnlocked(1));
		Assert.False(ChallengeMaster.IsWorldUnlocked(2));

		// Two challenges won: items needing two completions unlock once, with their gift.
		Chal("w0-1").mpd.starsEarned = 1;
		Chal("w1-1").mpd.starsEarned = 3;
		var unlocked = ItemMaster.CheckForUnlocks().Select(it => it.id).ToList();
		Assert.Contains("double-tap", unlocked);
		Assert.Contains("double-coins", unlocked);
		Assert.DoesNotContain("insurance-certificate", unlocked);
		Assert.Equal(3, ItemMaster.GetItemById("double-tap").pd.quantity);
		Assert.Empty(ItemMaster.CheckForUnlocks());

		// The next start unlocks the next challenge in each world and the unlimited maps of the won ones.
		PlayerData.i.Save();
		NextRun();
		Assert.True(ChallengeMaster.IsNextChallengeUnlocked(Chal("w0-1")));
		// Only the next challenge in the world opens: w0-2 follows w0-1, while w0-3 stays shut.
		Assert.False(Chal("w0-3").IsUnlocked());
		Assert.True(Chal("w1-2").IsUnlocked());
		// 90 is the world id that the star loop further down also uses for the unlimited maps; the
		// map of each won challenge now has its first unlimited challenge open, while the
		// Interchange map, with no won challenge, stays locked.
		Assert.True(ChallengeMaster.GetFirstChallengeOnMap(Chal("w0-1").data.map, 90).IsUnlocked());
		Assert.True(ChallengeMaster.GetFirstChallengeOnMap(Chal("w1-1").data.map, 90).IsUnlocked());
		Assert.False(ChallengeMaster.GetFirstChallengeOnMap(LevelData.Level.Interchange, 90).IsUnlocked());
		// 4 is the 1 star on w0-1 plus the 3 on w1-1.
		Assert.Equal(4f, PlayerData.i.GetStat(StatType.STARS_COLLECTED).totalValue);

		// Power progressions: the last owned "-N" and its power row.
		ItemMaster.GetItemById("upgrade-police-1").pd.SetQuantity(1);
		// With only -1 owned, the last owned index is 1, its power row gives value1 4, and -2 is
		// still unowned.
		Assert.Equal(1, ItemMaster.GetLastOwnedPowerIndex("upgrade-police"));
		Assert.Equal(4f, PowerDataMaster.GetOwnedPowerFromProgressionBySubId("upgrade-police").value1);
		Assert.True(ItemMaster.HasNonOwnedItemInProgression("upgrade-police"));
		ItemMaster.GetItemById("upgrade-police-2").pd.SetQuantity(1);
		Assert.Equal("upgrade-police-2", ItemMaster.GetLastOwnedItemInProgression("upgrade-police").id);
		Assert.False(ItemMaster.HasNonOwnedItemInProgression("upgrade-police"));
		Assert.Equal(2, CarDefinitionMaster.GetCarDefById("v-police").CurrentUpgradeLevel());

		// Cars: by 3 stars on their level, by stars; Collect numbers them in order.
		Chal("w0-3").mpd.starsEarned = 3;
		PlayerData.i.GetStat(StatType.STARS_COLLECTED).SetTotal(6);
		Assert.True(CarUnlockManager.AnyCarUnlock());
		Assert.Equal(new[] { "v-moto", "v-police" }, CarDefinitionMaster.allCars.Where(c => c.readyToCollect).Select(c => c.data.carId).OrderBy(id => id));
		CarDefinitionMaster.GetCarDefById("v-police").Collect();
		// 3 again, after the two starting cars; collecting also clears readyToCollect.
		Assert.Equal(3, CarDefinitionMaster.GetCarDefById("v-police").pd.collectedSequence);
		Assert.False(CarDefinitionMaster.GetCarDefById("v-police").readyToCollect);

		// Worlds 2 and 3 open at 100 stars, which worlds 0, 1 and the unlimited maps must be able to give.
		foreach (Challenge c in ChallengeMaster.allChallenges.Where(c => c.data.world < 2 || c.data.world == 90))
			c.mpd.starsEarned = 3;
		PlayerData.i.Save();
		NextRun();
		Assert.True(ChallengeMaster.IsWorldUnlocked(2));
		Assert.True(ChallengeMaster.IsWorldUnlocked(3));
		Assert.False(ChallengeMaster.IsWorldUnlocked(4));

		// Starting a level unlocks the items of its world from their level on, for the modes in their flags.
		ClearProgress();
		string items = Path.Combine(dataPath, "items.txt");
		try
		{
			// Only cash and two world-90 items at level 12 remain, differing only in
			// unlockValidModes (1 or 2), so the mode flags alone decide which one a level start
			// unlocks.
			File.WriteAllText(items, "[{\"itemId\":\"cash\",\"unlockWorldId\":-1},{\"itemId\":\"x-save\",\"unlockWorldId\":90,\"levelToUnlock\":12,\"unlockValidModes\":1}," +
				"{\"itemId\":\"x-crash\",\"unlockWorldId\":90,\"levelToUnlock\":12,\"unlockValidModes\":2}]");
			NextRun();
			Assert.Empty(ItemMaster.CheckUnlockAtLevelStart(Chal("u-11")));
			Assert.Equal(new[] { "x-save" }, ItemMaster.CheckUnlockAtLevelStart(Chal("u-12")).Select(it => it.id));
			// u-13 gives nothing: x-save came with the u-12 call, and x-crash, whose flag u-12's
			// mode did not match, stays locked too.
			Assert.Empty(ItemMaster.CheckUnlockAtLevelStart(Chal("u-13")));
		}
		finally
		{
			// Removing the file and reloading gives the other tests the default items again.
			File.Delete(items);
			LoadAll();
		}
	}

	[Fact]
	public void CashInAndOutCountsEarnedAndSpent()
	{
		LoadAll();
		var cash = ItemMaster.GetItemById(ItemMaster.CASH).pd;
		cash.SetQuantity(100);
		// These totals carry over from earlier tests, so they are read first and the asserts check
		// only the change.
		float earned = PlayerData.i.GetStat(StatType.CASH_EARNED).totalValue;
		float spent = PlayerData.i.GetStat(StatType.CASH_SPENT).totalValue;
		// A new game starts here, so CASH_EARNED's current-game value counts only the 50 added
		// below.
		PlayerData.i.onNewGame();
		PlayerData.i.AddCash(50);
		Assert.Equal(150, PlayerData.i.currentCash);
		Assert.Equal(earned + 50, PlayerData.i.GetStat(StatType.CASH_EARNED).totalValue);
		Assert.Equal(50f, PlayerData.i.GetStat(StatType.CASH_EARNED).currentGameValue);
		PlayerData.i.SubstractCash(30, false);
		Assert.Equal(120, PlayerData.i.currentCash);
		Assert.Equal(spent + 30, PlayerData.i.GetStat(StatType.CASH_SPENT).totalValue);
		// AddCash saved; the spend without saveNow is not on disk until the next save.
		NextRun();
		// 150 = 100 + 50, as AddCash saved it; the unsaved 30 spend and its stat are gone.
		Assert.Equal(150, PlayerData.i.currentCash);
		Assert.Equal(spent, PlayerData.i.GetStat(StatType.CASH_SPENT).totalValue);
		// Without the false argument the spend is saved, so after the next run cash is 150 - 30 =
		// 120 and CASH_SPENT shows the 30.
		PlayerData.i.SubstractCash(30);
		NextRun();
		Assert.Equal(120, ItemMaster.cashData.quantity);
		Assert.Equal(spent + 30, PlayerData.i.GetStat(StatType.CASH_SPENT).totalValue);
	}
}

// The store (RestArea) as a player uses it: opened from the menu's store button, tabs, buying with coins, packs through
// the billing stand-in, a video for coins, Back. Each test sets the player state it needs through the game's own API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using I2.Loc;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class StoreTests
{
	// The menu's HUD store button (it opens the store's default list, 2); runs until the store has shown its first tab.
	static StoreController OpenStore()
	{
		MenuGameManager.i.hud.buttonStore.SendMessage("OnClick");
		Assert.True(EngineHost.RunUntil(() => StoreController.i != null, 60), "the store did not open");
		EngineHost.RunFrames(3);
		return StoreController.i;
	}

	static StoreListTab Tab(StoreController store, int listId)
	{
		return store.tabs.First(t => t.list.storeListId == listId);
	}

	// The n-th tile of a list, in the order of Data/store_lists.
	static StoreListlItem Tile(StoreController store, int listId, int n)
	{
		return Tab(store, listId).list.transform.Find("item " + n).GetComponent<StoreListlItem>();
	}

	static int[] ShownLists(StoreController store)
	{
		return store.tabs.Where(t => t.gameObject.activeSelf && t.list.gameObject.activeSelf).Select(t => t.list.storeListId).ToArray();
	}

	static void Click(GameObject go)
	{
		go.SendMessage("OnClick");
		EngineHost.RunFrames(3);
	}

	// The named dialog when it is showing, else null.
	static Transform Dialog(string name)
	{
		GameObject go = GameObject.Find("dialog " + name);
		return go != null ? go.transform : null;
	}

	static string Text(Transform t, string path)
	{
		return t.Find(path).GetComponent<UILabel>().text;
	}

	static void Answer(string dialog, string button)
	{
		Click(Dialog(dialog).Find(button).gameObject);
		EngineHost.RunSeconds(0.5f);
	}

	static float Stat(StatType s)
	{
		return PlayerData.i.GetStat(s).totalValue;
	}

	static float SavedStat(StatType s)
	{
		return PreviewLabs.PlayerPrefs.GetFloat(PlayerData.KEY_STAT_DATA + s);
	}

	// Each boot in this process made a GameStore_Controller that stays subscribed to the billing stand-in's static events,
	// and every one of them would grant a paid purchase; the game makes that controller once per run.
	static void SetCash(int cash)
	{
		ItemMaster.GetItemById("cash").pd.SetQuantity(cash);
	}

	static Item Unlocked(string itemId, int quantity)
	{
		Item item = ItemMaster.GetItemById(itemId);
		item.Unlock(false);
		item.pd.SetQuantity(quantity);
		return item;
	}

	[Fact]
	public void Store_OpensOnAskedList_SwitchesTabs_CountsVisit()
	{
		TestGame.Boot();
		IAPItemMaster.GetStoreItemById("coins-1").ipd.owned = false;
		float visits = Stat(StatType.STORE_VISIT);
		StoreController store = OpenStore();

		Assert.Equal(visits + 1, Stat(StatType.STORE_VISIT));
		Assert.Equal(new[] { 2 }, ShownLists(store));
		Assert.Equal(ScriptLocalization.Get("VirtualItem_Name_power_bomb"), Tile(store, 2, 0).labelName.text);

		Click(Tab(store, 3).gameObject);
		Assert.Equal(new[] { 3 }, ShownLists(store));
		// Pack tiles are named and priced by the billing catalogue.
		Assert.Equal("Coins", Tile(store, 3, 1).labelName.text);
		Assert.Equal("$0.99", Tile(store, 3, 1).labelPrice.text);

		// The test list's tab shows only in a testing build.
		Assert.False(Tab(store, 99).gameObject.activeSelf);
		Click(store.transform.Find("button back").gameObject);
		Debug.isDebugBuild = true;
		try { Assert.True(Tab(OpenStore(), 99).gameObject.activeSelf); }
		finally { Debug.isDebugBuild = false; }
	}

	[Fact]
	public void Store_BuyConsumable_AddsToItem_TakesCash_Saves_Redraws()
	{
		TestGame.Boot();
		Item ufo = Unlocked("ufo", 2);
		SetCash(1000);
		float spent = Stat(StatType.CASH_SPENT);
		StoreController store = OpenStore();
		Click(Tab(store, 1).gameObject);

		StoreListlItem tile = Tile(store, 1, 0);
		Click(tile.gameObject);

		Assert.Equal(3, ufo.pd.quantity);
		Assert.Equal(700, PlayerData.i.currentCash);
		Assert.Equal(spent + 300, Stat(StatType.CASH_SPENT));
		Assert.Equal(spent + 300, SavedStat(StatType.CASH_SPENT));
		Assert.Equal(StringExtensions.Format(ScriptLocalization.Store_OwnedLabel, 3), tile.labelOwned.text);
	}

	[Fact]
	public void Store_UpgradeSteps_LockedItem_TooLittleCash()
	{
		TestGame.Boot();
		Item[] bomb = { Unlocked("power-bomb", 0), Unlocked("power-bomb-1", 0), Unlocked("power-bomb-2", 0) };
		Item police = Unlocked("upgrade-police-1", 0);
		Item doubleCoins = ItemMaster.GetItemById("double-coins");
		doubleCoins.pd.unlocked = false;
		bomb[0].pd.unlocked = false;
		SetCash(3600);
		StoreController store = OpenStore();
		StoreListlItem line = Tile(store, 2, 0), locked = Tile(store, 2, 1);

		// The line, drawn while locked, shows its price again when it is drawn unlocked.
		Assert.False(line.labelPrice.gameObject.activeSelf);
		bomb[0].Unlock(false);
		Click(Tab(store, 1).gameObject);
		Click(Tab(store, 2).gameObject);
		Assert.True(line.labelPrice.gameObject.activeSelf);
		Assert.Equal("500", line.labelPrice.text);

		// Each click buys the next step of the line; the tile shows the next price and the progress.
		Click(line.gameObject);
		Assert.True(bomb[0].owned);
		Assert.Equal("1000", line.labelPrice.text);
		Click(line.gameObject);
		Assert.True(bomb[1].owned);
		Assert.Equal("2000", line.labelPrice.text);
		Assert.Equal(1f / 3f, line.progressBar.value, 3);
		Assert.Equal(2100, PlayerData.i.currentCash);

		// A locked item refuses and keeps its price hidden.
		Click(locked.gameObject);
		Assert.False(doubleCoins.owned);
		Assert.Equal(2100, PlayerData.i.currentCash);
		Assert.Equal("store_icon_lock", locked.image.spriteName);
		Assert.False(locked.labelPrice.gameObject.activeSelf);

		Click(line.gameObject);
		Assert.True(bomb[2].owned);
		Assert.True(line.goSoldStamp.activeSelf);
		Assert.Equal(ScriptLocalization.Store_ItemFullyUpgraded, line.labelDescription.text);
		Click(line.gameObject);
		Assert.Equal(100, PlayerData.i.currentCash);

		// Too little cash: nothing bought, the store asks to go to the coin packs.
		Click(Tile(store, 2, 2).gameObject);
		Assert.False(police.owned);
		Assert.Equal(100, PlayerData.i.currentCash);
		Assert.Equal(ScriptLocalization.Store_NotEnoughCoins, Text(Dialog("rest area"), "text"));
		Answer("rest area", "button yes");
		Assert.Equal(new[] { 3 }, ShownLists(store));
	}

	// A car is bought before its unlock rule is met; once collected it shows sold and the rule brings no reveal of it.
	[Fact]
	public void Store_CarItemCollectsCar_UnlockItemUnlocksNextChallenge()
	{
		TestGame.Boot();
		CarDefinition moto = CarDefinitionMaster.GetCarDefById("v-moto");
		moto.pd.collected = false;
		PlayerData.i.GetStat(StatType.STARS_COLLECTED).SetTotal(moto.data.starsUnlock - 1);
		List<Challenge> world0 = ChallengeMaster.GetChallengesByWorld(0);
		world0.Last().mpd.forceUnlocked = false;
		Challenge next = world0.First(c => !c.IsUnlocked());
		SetCash(2000);
		StoreController store = OpenStore();

		Click(Tab(store, 0).gameObject);
		Click(Tile(store, 0, 0).gameObject);
		Assert.True(moto.pd.collected);
		Assert.Equal(0, PlayerData.i.currentCash);
		Assert.True(Tile(store, 0, 0).goSoldStamp.activeSelf);
		PlayerData.i.GetStat(StatType.STARS_COLLECTED).SetTotal(moto.data.starsUnlock);
		Assert.False(moto.readyToCollect);

		Click(Tab(store, 2).gameObject);
		Click(Tile(store, 2, 3).gameObject);
		Assert.True(next.IsUnlocked());
		Assert.Equal(0, PlayerData.i.currentCash);
	}

	[Fact]
	public void Store_BuyPack_UnpaidFailsAndGrantsNothing_PaidGrantsItems()
	{
		TestGame.Boot();
		Item ufo = ItemMaster.GetItemById("ufo");
		ufo.pd.unlocked = false;
		ufo.pd.SetQuantity(0);
		IAPItemMaster.GetStoreItemById("ufo-pack").ipd.owned = false;
		float purchases = Stat(StatType.IAP_PURCHASED);
		StoreController store = OpenStore();
		Click(Tab(store, 1).gameObject);
		StoreListlItem ufoTile = Tile(store, 1, 0), pack = Tile(store, 1, 3);

		Click(pack.gameObject);
		Assert.Equal(ScriptLocalization.IAP_Error_Default, Text(Dialog("rest area"), "text"));
		Assert.False(ufo.unlocked);
		Assert.Equal(0, ufo.pd.quantity);
		Assert.Equal(purchases, Stat(StatType.IAP_PURCHASED));
		Answer("rest area", "button ok");

		try
		{
			Unibiller.answerPaidForTests = true;
			Click(pack.gameObject);
		}
		finally
		{
			Unibiller.answerPaidForTests = false;
		}
		Assert.StartsWith(ScriptLocalization.IAP_Thanks, Text(Dialog("rest area"), "text"));
		Assert.True(ufo.unlocked);
		Assert.Equal(5, ufo.pd.quantity);
		Assert.Equal(purchases + 1, Stat(StatType.IAP_PURCHASED));
		// The unlocked item's tile is redrawn with its price showing.
		Assert.True(ufoTile.labelPrice.gameObject.activeSelf);
		Assert.Equal("300", ufoTile.labelPrice.text);
	}

	[Fact]
	public void Store_WatchVideo_GivesCoinsOnOk()
	{
		TestGame.Boot();
		SetCash(0);
		StoreController store = OpenStore();

		// With no video loaded, the button offers none.
		FieldInfo videoLoaded = typeof(AdColony).GetField("configured", BindingFlags.Static | BindingFlags.NonPublic);
		videoLoaded.SetValue(null, false);
		try { Click(store.transform.Find("button watch video").gameObject); }
		finally { videoLoaded.SetValue(null, true); }
		Assert.Null(Dialog("rest area"));

		Click(store.transform.Find("button watch video").gameObject);
		Transform ask = Dialog("rest area");
		Assert.Equal(StringExtensions.Format(ScriptLocalization.WatchVideo_Ask_Message, Globals.Data.coinsForVideo), Text(ask, "text"));
		Assert.Equal(ScriptLocalization.Dialog_ButtonNo, Text(ask, "button no/Label"));
		Answer("rest area", "button yes");

		Assert.True(EngineHost.RunUntil(() => Dialog("give-coins") != null, 30), "no give-coins dialog");
		int amount = int.Parse(Text(Dialog("give-coins"), "text"));
		Assert.InRange(amount, Globals.Data.coinsForVideo - 200, Globals.Data.coinsForVideo + 199);
		Assert.Equal(0, PlayerData.i.currentCash);
		Answer("give-coins", "button ok");
		Assert.Equal(amount, PlayerData.i.currentCash);
	}

	[Fact]
	public void Store_Back_ButtonAndEscape_SaveAndShowTheMenuAgain()
	{
		TestGame.Boot();
		GameObject menu = MenuGameManager.i.sceneRootGO;
		StoreController store = OpenStore();
		Assert.False(menu.activeSelf);
		Assert.NotEqual(Stat(StatType.STORE_VISIT), SavedStat(StatType.STORE_VISIT));

		Click(store.transform.Find("button back").gameObject);
		Assert.True(StoreController.i == null);
		Assert.True(menu.activeSelf);
		Assert.Equal(Stat(StatType.STORE_VISIT), SavedStat(StatType.STORE_VISIT));

		OpenStore();
		Input.QueueKeyDown(KeyCode.Escape);
		EngineHost.RunFrames(3);
		Assert.True(StoreController.i == null);
		Assert.True(menu.activeSelf);
		Assert.Equal(Stat(StatType.STORE_VISIT), SavedStat(StatType.STORE_VISIT));
		Assert.Equal("Menu2", Application.loadedLevelName);
	}
}

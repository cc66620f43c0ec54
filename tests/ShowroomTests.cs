// The car collection as a player meets it: the new-car reveal once an unlock rule is met, and the collector club
// (showroom) opened from the menu's HUD: paging, selecting a car, sending it to the showroom, the replace dialog, Back.
// Each test sets the cars it needs through the game's own data before acting.
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class ShowroomTests
{
	static CarDefinition Car(string id)
	{
		return CarDefinitionMaster.GetCarDefById(id);
	}

	// Every car collected and out of the showroom, but for those named, which are neither.
	static void SetCars(params string[] notCollected)
	{
		foreach (CarDefinition c in CarDefinitionMaster.allCars)
		{
			c.pd.collected = !notCollected.Contains(c.data.carId);
			c.pd.showroomStallNumber = 0;
		}
	}

	// The menu's HUD collector club button; runs until the club has reached its default state.
	static ShowRoomManager OpenClub()
	{
		Click(MenuGameManager.i.hud.transform.Find("button collectors club").gameObject);
		ShowRoomManager club = null;
		Assert.True(EngineHost.RunUntil(() => (club = Object.FindObjectOfType<ShowRoomManager>()) != null, 60), "the club did not open");
		EngineHost.RunFrames(3);
		Assert.Null(Object.FindObjectOfType<LoadingScreen>());
		return club;
	}

	static void Click(GameObject go)
	{
		go.SendMessage("OnClick");
		EngineHost.RunFrames(3);
	}

	// A touch as NGUI hands it out: to the object under the finger, and a copy to the generic handler.
	static void Tap(GameObject go)
	{
		UICamera.currentTouch.pressed = go;
		UICamera.currentTouch.totalDelta = Vector2.zero;
		Notify(go, "OnPress", false);
		Notify(go, "OnClick", null);
		EngineHost.RunSeconds(0.5f);
	}

	static void Drag(GameObject go, float dx)
	{
		UICamera.currentTouch.pressed = go;
		UICamera.currentTouch.totalDelta = new Vector2(dx, 0);
		Notify(go, "OnDrag", UICamera.currentTouch.totalDelta);
		Notify(go, "OnPress", false);
		EngineHost.RunSeconds(0.5f);
	}

	static void Notify(GameObject go, string message, object arg)
	{
		foreach (GameObject target in new[] { go, UICamera.genericEventHandler }.Distinct())
		{
			if (arg == null)
				target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
			else
				target.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}

	static void Back()
	{
		Input.QueueKeyDown(KeyCode.Escape);
		EngineHost.RunSeconds(0.5f);
	}

	// In game: OK on an alert, No on a question (the insurance offer).
	static void AnswerDialogs()
	{
		foreach (DialogHelper d in Object.FindObjectsOfType<DialogHelper>())
		{
			Transform button = d.transform.Find("button ok");
			if (button == null || !button.gameObject.activeInHierarchy)
				button = d.transform.Find("button no");
			if (button != null && button.gameObject.activeInHierarchy)
				button.gameObject.SendMessage("OnClick");
		}
	}

	static GameObject Find(ShowRoomManager club, string path)
	{
		return club.transform.Find(path).gameObject;
	}

	static GameObject ParkedCar(ShowRoomManager club, CarDefinition car)
	{
		return Find(club, "car root/parking " + car.data.parkingNumber);
	}

	[Fact]
	public void RevealAfterAGameOnceTheUnlockRuleIsMet_OkCloses_ParkOpensTheClubOnThatCar()
	{
		TestGame.Boot();
		SetCars("v-angel", "v-devil");
		ShowRoomManager.visible = false; // a club left open by an earlier test's engine
		PlayerData.i.showroomTutorialShown = true;
		PlayerData.i.GetStat(StatType.CAR_SAVED).SetTotal(99);
		PlayerData.i.GetStat(StatType.CARS_EXPLODED).SetTotal(99);
		Assert.False(CarUnlockManager.AnyCarUnlock());
		PlayerData.i.GetStat(StatType.CAR_SAVED).SetTotal(100);
		PlayerData.i.GetStat(StatType.CARS_EXPLODED).SetTotal(100);
		Assert.True(CarUnlockManager.AnyCarUnlock());

		// A game played to its end (what a challenge tile starts); the player answers its dialogs, then the game over
		// reveals the cars.
		SceneTransitions.StartGame(ChallengeMaster.GetChallengeById("w0-1"));
		NewCarAnimation reveal = null;
		Assert.True(EngineHost.RunUntil(() => {
			if (Time.frameCount % 20 == 0)
				AnswerDialogs();
			return (reveal = Object.FindObjectOfType<NewCarAnimation>()) != null;
		}, 3000), "no reveal after the game");
		EngineHost.Frame();
		Assert.True(Car("v-angel").pd.collected);
		Assert.False(Car("v-devil").pd.collected);
		Assert.Equal("- " + Car("v-angel").data.localizedCarName + " -", reveal.labelCarName.text.Split('\n')[0]);
		Assert.StartsWith(Car("v-angel").GetUnlockReason() + "\n", reveal.labelReason.text);
		EngineHost.RunSeconds(3.5f);
		Assert.True(reveal.labelCarName.gameObject.activeSelf);
		Assert.False(reveal.cloth.activeSelf);

		// OK closes it; the next car's reveal follows.
		Click(reveal.transform.Find("button ok").gameObject);
		NewCarAnimation first = reveal;
		Assert.True(EngineHost.RunUntil(() => (reveal = Object.FindObjectOfType<NewCarAnimation>()) != null && reveal != first, 10));
		EngineHost.Frame();
		Assert.StartsWith("- " + Car("v-devil").data.localizedCarName + " -", reveal.labelCarName.text);
		Assert.True(Car("v-devil").pd.collected);
		Assert.Null(Object.FindObjectOfType<ShowRoomManager>());

		// Park closes it and opens the club, over the game over, on the page of that car; Back shows the game over again.
		Click(reveal.transform.Find("button park").gameObject);
		ShowRoomManager club = null;
		Assert.True(EngineHost.RunUntil(() => (club = Object.FindObjectOfType<ShowRoomManager>()) != null && Object.FindObjectOfType<NewCarAnimation>() == null, 60));
		EngineHost.RunFrames(3);
		Assert.False(SceneGameManager.i.sceneRootGO.activeSelf);
		Assert.False(CarUnlockManager.showingCar);
		Assert.Equal(2 * ShowRoomScene.PAGE_WIDTH, club.carCamera.transform.localPosition.x, 1);
		Assert.Equal(Car("v-devil").data.spriteName, ParkedCar(club, Car("v-devil")).GetComponent<UISprite>().spriteName);
		Tap(ParkedCar(club, Car("v-devil")));
		Assert.Equal(Car("v-devil").data.localizedCarName, club.carDescription_Name.text);
		Back();
		Back();
		Assert.Null(Object.FindObjectOfType<ShowRoomManager>());
		Assert.True(SceneGameManager.i.sceneRootGO.activeSelf);
		Assert.Equal("Play", Application.loadedLevelName);
	}

	[Fact]
	public void Club_FirstVisitTutorial_PageSelectSendToShowroomAndBack()
	{
		TestGame.Boot();
		SetCars("v-moto");
		foreach (Item upgrade in ItemMaster.GetItemProgression("upgrade-police"))
			upgrade.pd.SetQuantity(0);
		ItemMaster.GetItemById("cash").pd.SetQuantity(1500);
		PlayerData.i.showroomTutorialShown = false;
		ShowRoomManager club = OpenClub();
		Assert.False(MenuGameManager.i.sceneRootGO.activeSelf);
		Assert.False(club.goCarDescription.activeSelf);

		// The first touch only closes the tutorial.
		Assert.True(club.goTutorial.activeSelf);
		GameObject red = ParkedCar(club, Car("v-red"));
		Tap(red);
		Assert.False(club.goTutorial.activeSelf);
		Assert.False(club.goCarDescription.activeSelf);

		// A swipe to the left and the arrows page through the cars.
		GameObject background = Find(club, "car root/background");
		UICamera.currentCamera = club.carCamera;
		Drag(background, -300);
		Assert.Equal(ShowRoomScene.PAGE_WIDTH, club.carCamera.transform.localPosition.x, 1);
		Click(Find(club, "ui/arrow right"));
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(2 * ShowRoomScene.PAGE_WIDTH, club.carCamera.transform.localPosition.x, 1);
		Click(Find(club, "ui/arrow left"));
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(ShowRoomScene.PAGE_WIDTH, club.carCamera.transform.localPosition.x, 1);

		// A car not collected yet shows dark and gets no description.
		Assert.Equal(Color.black, ParkedCar(club, Car("v-moto")).GetComponent<UISprite>().color);
		Tap(ParkedCar(club, Car("v-moto")));
		Assert.False(club.goCarDescription.activeSelf);
		Tap(background);

		// A tap on a car selects it: name, parking number and description, upgrade and showroom buttons.
		Tap(ParkedCar(club, Car("v-police")));
		Assert.True(club.goCarDescription.activeSelf);
		Assert.Equal(Car("v-police").data.localizedCarName, club.carDescription_Name.text);
		Assert.StartsWith("(#5) ", club.carDescription_Details.text);
		Assert.Equal("Send to showroom", club.carDescription_ButtonShowRoom.label.text);
		Assert.True(club.carDescription_ButtonUpgrade.gameObject.activeSelf);
		Assert.Equal("Upgrade to level 1", club.carDescription_ButtonUpgrade.label.text);
		Assert.Equal(0.4f, club.carCamera.orthographicSize, 3);

		// Upgrade opens the store over the club; its Back brings the club back on the same car, the upgrade bought there
		// shown at once.
		Click(club.carDescription_ButtonUpgrade.gameObject);
		Assert.True(EngineHost.RunUntil(() => StoreController.i != null, 60));
		EngineHost.RunFrames(3);
		Assert.False(club.gameObject.activeSelf);
		Assert.Equal(2, StoreController.tabToLoad);
		Click(StoreController.i.tabs.First(t => t.list.storeListId == 2).list.transform.Find("item 2").gameObject);
		Assert.Equal(0, PlayerData.i.currentCash);
		Back();
		Assert.True(club.gameObject.activeSelf);
		Assert.Equal(Car("v-police").data.localizedCarName, club.carDescription_Name.text);
		Assert.Equal("Upgrade to level 2", club.carDescription_ButtonUpgrade.label.text);

		// The right arrow steps to the next parked car.
		Click(Find(club, "ui/arrow right"));
		Assert.Equal(Car("v-tnt").data.localizedCarName, club.carDescription_Name.text);

		// Send to the showroom: the first stall shows it, the panel says so, and the button now removes it.
		Click(club.carDescription_ButtonShowRoom.gameObject);
		Assert.Equal(1, Car("v-tnt").pd.showroomStallNumber);
		Assert.Equal("Car added to the showroom", Find(club, "ui/message/label").GetComponent<UILabel>().text);
		Assert.Equal(Car("v-tnt").data.spriteName, Find(club, "car root/stall 1").GetComponent<UISprite>().spriteName);
		Assert.EndsWith("(in showroom)", club.carDescription_Name.text);
		Assert.Equal("Remove from showroom", club.carDescription_ButtonShowRoom.label.text);
		Click(club.carDescription_ButtonShowRoom.gameObject);
		Assert.Equal(0, Car("v-tnt").pd.showroomStallNumber);
		Assert.False(Find(club, "car root/stall 1").activeSelf);
		Click(club.carDescription_ButtonShowRoom.gameObject);

		// A tap on the background, then Back, close the selection; the Back button then leaves the club for the menu.
		Tap(background);
		Assert.False(club.goCarDescription.activeSelf);
		Assert.Equal(1, club.carCamera.orthographicSize, 3);
		Tap(ParkedCar(club, Car("v-red")));
		Assert.True(club.goCarDescription.activeSelf);
		Back();
		Assert.False(club.goCarDescription.activeSelf);
		Click(Find(club, "ui/button back"));
		Assert.Null(Object.FindObjectOfType<ShowRoomManager>());
		Assert.False(ShowRoomManager.visible);
		Assert.True(MenuGameManager.i.sceneRootGO.activeSelf);

		// The tutorial shows on the first visit only.
		club = OpenClub();
		Assert.False(club.goTutorial.activeSelf);
		Assert.Equal(1, Car("v-tnt").pd.showroomStallNumber);
	}

	[Fact]
	public void FullShowroom_TheReplaceDialogPicksTheCarToReplace_NoOrBackCancels()
	{
		TestGame.Boot();
		SetCars();
		string[] inShowroom = { "v-red", "v-beetle", "v-moto", "v-delorean", "v-police", "v-tnt" };
		foreach (string id in inShowroom)
			CarDefinitionMaster.MoveToShowroom(Car(id));
		PlayerData.i.showroomTutorialShown = true;
		ShowRoomManager club = OpenClub();
		GameObject picker = Find(club, "ui/dialog select showroom car");

		Tap(ParkedCar(club, Car("v-bank")));
		for (int cancel = 0; cancel < 2; cancel++)
		{
			Click(club.carDescription_ButtonShowRoom.gameObject);
			EngineHost.RunSeconds(0.5f);
			Assert.True(picker.activeSelf);
			Assert.False(club.goCarDescription.activeSelf);
			if (cancel == 0)
				Click(picker.transform.Find("button no").gameObject);
			else
				Back();
			EngineHost.RunSeconds(0.5f);
			Assert.False(picker.activeSelf);
			Assert.True(club.goCarDescription.activeSelf);
			Assert.Equal(0, Car("v-bank").pd.showroomStallNumber);
		}

		// A tap on one of the dialog's showroom cars sends that car back to the parking and the selected car takes its stall.
		Click(club.carDescription_ButtonShowRoom.gameObject);
		EngineHost.RunSeconds(0.5f);
		Tap(picker.transform.Find("stall 3").gameObject);
		Assert.False(picker.activeSelf);
		Assert.True(club.goCarDescription.activeSelf);
		Assert.Equal(0, Car("v-moto").pd.showroomStallNumber);
		Assert.Equal(3, Car("v-bank").pd.showroomStallNumber);
		Assert.Equal("Car replaced in the showroom", Find(club, "ui/message/label").GetComponent<UILabel>().text);
		Assert.Equal(Car("v-bank").data.spriteName, Find(club, "car root/stall 3").GetComponent<UISprite>().spriteName);
		Assert.Equal("Remove from showroom", club.carDescription_ButtonShowRoom.label.text);
		Assert.Equal(6, CarDefinitionMaster.GetCarDefInShowroom().Count);
	}
}

/*
 * Drives the menu scenes the way a player would and checks the screens, HUD, dialogs, audio and
 * scene loads each input leads to. Every test starts with BootToTitle, then mixes named clicks,
 * Escape presses and simulated drags, and advances the engine through EngineHost frames and timed
 * waits between steps. Go resolves the slash paths that Click and the assertions use, and Click
 * returns false when a real tap could not reach the object. The tests share the game's static
 * state (PlayerData, ChallengeMaster, GameSetup, audio volumes), so any test that changes a
 * challenge's or item's unlock restores it in a finally block. The "Game" collection keeps them
 * from running in parallel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit runs tests of one collection one after another, which these tests need because they share
/// the booted game's static objects.
/// </summary>
[Collection("Game")]
public class MenuTests
{
	// Job: the title's Play, a mission pack, then an unlocked challenge tile: Play is loaded with that challenge, and
	// its objective is shown once before the game starts.
	[Fact]
	public void PickingAWorldAndAChallengeLoadsPlayWithIt()
	{
		// After the boot the menu shows the title, so the first click is on the title's Play
		// button.
		BootToTitle();
		Click("menu/title/button play");
		Click("menu/mission packs/mission pack 1");
		// Tile 0 of the first page must carry the world's first challenge; the test plays that
		// challenge and later compares it by reference with GameSetup.chal.
		Challenge first = ChallengeMaster.GetChallengesByWorld(0)[0];
		ChallengeTile tile = Tiles().currentList.tiles[0];
		Assert.Same(first, tile.challenge);
		Assert.Empty(EngineHost.exceptions);

		// Click returns false if the tile or its collider is off, so a true result here means a
		// real tap would have reached it.
		Assert.True(Click(tile.gameObject));
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Play", 300));
		Assert.Same(first, GameSetup.chal);
		Assert.Equal(Mode.Normal, GameSetup.playMode);
		// The scene has loaded but the game is still in its pregame state, where it shows its
		// start dialogs.
		Assert.True(EngineHost.RunUntil(() => SceneGameManager.i != null && SceneGameManager.i.state == SceneGameManager.STATE_PREGAME, 300));
		int objectives = 0;
		for (int f = 0; f < 900 && SceneGameManager.i.state != 0; f++)
		{
			foreach (DialogHelper d in UnityEngine.Object.FindObjectsOfType<DialogHelper>())
				if (Click(d.transform.Find("button ok").gameObject))
				{
					if (d is ObjectiveDialog)
						objectives++;
					// After each answer some time passes before the next dialog is looked at.
					EngineHost.RunSeconds(0.5f);
				}
			EngineHost.Frame();
		}
		Assert.Equal(0, SceneGameManager.i.state);
		Assert.Equal(1, objectives);
	}

	// The HUD per menu state, Back (button and Escape) stepping back, and the refusals: a locked world takes no
	// click, a locked challenge plays the refusal sound and starts nothing.
	[Fact]
	public void MenuStatesBackAndRefusals()
	{
		PlayerData.i.sfxActive = true;
		BootToTitle();
		List<Challenge> world = ChallengeMaster.GetChallengesByWorld(0);
		// Index 14 is the last tile of the first 15-tile page. Clearing its forced unlock lets the
		// test see it locked, and the finally block restores the old value for later tests.
		Challenge locked = world[14];
		bool wasUnlocked = locked.mpd.forceUnlocked;
		locked.mpd.forceUnlocked = false;
		try
		{
			MenuGameManager menu = MenuGameManager.i;
			AssertScreen(menu, MenuGameManager.MenuState.TITLE, false, false, false);
			Click("menu/title/button play");
			AssertScreen(menu, MenuGameManager.MenuState.MISSION_PACK, true, true, false);

			// World index 3 is mission pack 4 and must be locked, or the refused click below would
			// open it.
			Assert.False(ChallengeMaster.IsWorldUnlocked(3));
			MissionPackTile pack4 = Go("menu/mission packs/mission pack 4").GetComponent<MissionPackTile>();
			Assert.True(pack4.unlockText.gameObject.activeSelf);
			Assert.Contains("100", pack4.unlockText.text);
			Assert.False(Click(pack4.gameObject));
			Assert.Equal(MenuGameManager.MenuState.MISSION_PACK, menu.state);

			Click("menu/mission packs/mission pack 1");
			AssertScreen(menu, MenuGameManager.MenuState.CHALLENGES, true, false, true);
			ChallengeTile tile = Tiles().currentList.tiles[14];
			Assert.True(tile.transform.Find("details/lock").gameObject.activeSelf);
			GameSetup.chal = null;
			Assert.True(Click(tile.gameObject));
			// A locked tile still takes the click (Click is true), but it only plays the refusal
			// clip. After ten frames the scene is still Menu2.
			Assert.True(Played(SolvaRaAudioManager.ins.badSelection));
			EngineHost.RunFrames(10);
			Assert.Equal("Menu2", Application.loadedLevelName);
			Assert.Null(GameSetup.chal);

			Click("menu/hud/button back");
			AssertScreen(menu, MenuGameManager.MenuState.MISSION_PACK, true, true, false);
			// Escape steps back from the mission packs to the title.
			Back();
			AssertScreen(menu, MenuGameManager.MenuState.TITLE, false, false, false);
			// A second Escape at the title leaves the menu on the title.
			Back();
			AssertScreen(menu, MenuGameManager.MenuState.TITLE, false, false, false);
			Assert.Empty(EngineHost.exceptions);
		}
		finally
		{
			locked.mpd.forceUnlocked = wasUnlocked;
		}
	}

	// A world of more than one page (world 0 holds more than 15 challenges): a drag turns the page, the dot of the
	// current page is the large one, and back from a challenge of the second page the menu opens on that page.
	[Fact]
	public void DragTurnsPagesAndTheDotMarksTheCurrentPage()
	{
		BootToTitle();
		List<Challenge> world = ChallengeMaster.GetChallengesByWorld(0);
		Challenge onPage2 = world[16];
		bool wasUnlocked = onPage2.mpd.forceUnlocked;
		try
		{
			// This is ceiling division by 15 tiles per page. For example, with 17 challenges (17 +
			// 14) / 15 = 2 pages, and with 30 it is still 2, so the world must hold 16 to 30
			// challenges.
			Assert.Equal(2, (world.Count + 14) / 15);
			onPage2.mpd.forceUnlocked = true;
			Click("menu/title/button play");
			Click("menu/mission packs/mission pack 1");
			// The second of waiting lets the grid and its page dots settle before the first dot
			// check.
			EngineHost.RunSeconds(1);
			List<Transform> dots = Dots();
			Assert.Equal(2, dots.Count);
			AssertDots(dots, 0);

			// A leftward drag of 300 pixels moves to the next page. Tiles are reused, so tile 0
			// now shows world[15].
			Drag(-300);
			ChallengeTilesLoader tiles = Tiles();
			Assert.Same(world[15], tiles.currentList.tiles[0].challenge);
			// On page 2, slot world.Count - 15 is the first one past the last challenge. With 17
			// challenges, tiles[2] must be hidden because challenges 15 and 16 fill tiles 0 and 1.
			Assert.False(tiles.currentList.tiles[world.Count - 15].gameObject.activeSelf);
			Assert.Equal(1400f, tiles.listCamera.transform.localPosition.x, 0);
			AssertDots(dots, 1);
			// Dragging left on the last page stays on page 2.
			Drag(-300);
			AssertDots(dots, 1);
			Drag(300);
			Assert.Same(world[0], tiles.currentList.tiles[0].challenge);
			AssertDots(dots, 0);

			Drag(-300);
			// Tile 1 of page 2 is world[16], the challenge forced open above, so the tap starts
			// it.
			Assert.True(Click(tiles.currentList.tiles[1].gameObject));
			Assert.Same(onPage2, GameSetup.chal);
			Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Play", 300));
			// Leaving the game for the menu must reopen the challenge grid on the page that was
			// showing, not on page 0.
			SceneTransitions.GoBack();
			Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Menu2", 300));
			EngineHost.RunSeconds(1);
			Assert.Equal(MenuGameManager.MenuState.CHALLENGES, MenuGameManager.i.state);
			Assert.Equal(1, ChallengeTilesLoader.currentPanelIndex);
			AssertDots(Dots(), 1);
		}
		finally
		{
			onPage2.mpd.forceUnlocked = wasUnlocked;
			// The game started from a tile leaves fromMenu set, so it is cleared here as
			// BootToTitle also does.
			GameSetup.fromMenu = false;
		}
	}

	// Job: the HUD's store, collector-club, more-games and endless buttons; the coin display follows the cash.
	[Fact]
	public void HudButtonsOpenStoreClubMoreGamesAndEndless()
	{
		BootToTitle();
		GameObject root = MenuGameManager.i.sceneRootGO;
		UILabel coins = Go("menu/hud/coins").GetComponent<UILabel>();
		Assert.Equal(PlayerData.i.currentCash.ToString(), coins.text);
		// The coin label matches the new cash with no frame run in between, so it follows the
		// change at once.
		ItemMaster.cashData.Add(25);
		Assert.Equal(PlayerData.i.currentCash.ToString(), coins.text);

		Click("menu/hud/button store");
		Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<StoreController>() != null, 100));
		// The store hides the menu's scene root while it is open, and Escape brings the root back.
		Assert.False(root.activeSelf);
		Back();
		Assert.True(EngineHost.RunUntil(() => root.activeSelf, 100));

		Click("menu/hud/button collectors club");
		Assert.True(EngineHost.RunUntil(() => ShowRoomManager.visible, 100));
		Assert.False(root.activeSelf);
		// The showroom gets a second before Escape, after which the menu must be back on the
		// title.
		EngineHost.RunSeconds(1);
		Back();
		Assert.True(EngineHost.RunUntil(() => root.activeSelf && !ShowRoomManager.visible, 100));
		Assert.Equal(MenuGameManager.MenuState.TITLE, MenuGameManager.i.state);

		// The more-games button is checked by what it prints. Console output is captured around
		// the click and restored even if the click fails.
		TextWriter stdout = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { Click("menu/hud/button more games"); }
		finally { Console.SetOut(stdout); }
		// Either of the two service lines passes, whichever one the build routes the button to.
		Assert.Matches("Chartboost: showMoreApps|RevMob: OpenAdLink", log.ToString());

		Click("menu/title/button play");
		Click("menu/hud/button endless");
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "UnlimitedMenu", 100));
	}

	// Job: the settings panel's music and sound buttons step the volume down (shown on the button) and then turn it
	// off, and on again, in PlayerData and in the audio; info and language open their dialogs.
	[Fact]
	public void SettingsTogglesChangeMusicAndSound()
	{
		// The settings are set before the boot, so the music starts playing at full volume.
		PlayerData.i.musicActive = true;
		PlayerData.i.sfxActive = true;
		SolvaRaAudioManager.musicVolume = SolvaRaAudioManager.sfxVolume = 1f;
		BootToTitle();
		AudioSource music = SolvaRaAudioManager.ins.backgroundMusic;
		Assert.True(music.isPlaying);
		Assert.False(Go("menu/settings/panel").activeSelf);
		Click("menu/settings/button settings");
		Assert.False(Go("menu/settings/panel/button music off").activeSelf);

		// Each press on "music on" lowers the volume by 0.2 and shows the steps left. Press 1
		// gives 0.8 and "4", press 4 gives 0.2 and "1".
		for (int n = 1; n <= 4; n++)
		{
			Click("menu/settings/panel/button music on");
			Assert.True(PlayerData.i.musicActive);
			Assert.Equal(1f - 0.2f * n, music.volume, 3);
			Assert.Equal((5 - n).ToString(), Go("menu/settings/panel/button music on/volume").GetComponent<UILabel>().text);
		}
		// The fifth press turns the music off and swaps the on button for the off button.
		Click("menu/settings/panel/button music on");
		Assert.False(PlayerData.i.musicActive);
		Assert.False(music.isPlaying);
		Assert.False(Go("menu/settings/panel/button music on").activeSelf);
		// Turning the music back on restores full volume, not the last step.
		Click("menu/settings/panel/button music off");
		Assert.True(PlayerData.i.musicActive);
		Assert.True(music.isPlaying);
		Assert.Equal(1f, music.volume);

		for (int n = 1; n <= 4; n++)
			Click("menu/settings/panel/button sound on");
		// The four presses played button sounds. Waiting lets them end, because Played counts any
		// source still playing the clip.
		EngineHost.RunSeconds(1.1f);
		Click("menu/settings/panel/button sound on");
		Assert.False(PlayerData.i.sfxActive);
		// With sound now off, the press that switched it off plays no button sound; turning it
		// back on plays one.
		Assert.False(Played(SolvaRaAudioManager.ins.buttonSound));
		Click("menu/settings/panel/button sound off");
		Assert.True(PlayerData.i.sfxActive);
		Assert.True(Played(SolvaRaAudioManager.ins.buttonSound));

		Click("menu/settings/panel/button info");
		GameObject info = Go("dialogs/dialog default");
		Assert.True(info.activeSelf);
		// The info text must equal the localized info string formatted with the version argument
		// the panel passes.
		Assert.Equal(I2.Loc.ScriptLocalization.Dialog_Info.Format("1.2.1"), info.transform.Find("text").GetComponent<UILabel>().text);
		EngineHost.RunSeconds(0.5f);
		Back();
		EngineHost.RunSeconds(0.5f);
		Click("menu/settings/panel/button language");
		Assert.True(Go("dialogs/dialog language").activeSelf);
		Assert.Empty(EngineHost.exceptions);
	}

	// Job: the endless menu greys locked maps; selecting a map focuses it, and Play starts the endless game on it;
	// Back returns to the main menu.
	[Fact]
	public void UnlimitedMapStartsTheEndlessGame()
	{
		BootToTitle();
		// One map challenge is forced open and another forced shut, so the colours and glow below
		// do not depend on saved progress.
		Challenge open = ChallengeMaster.GetFirstChallengeOnMap(LevelData.Level.Freeway, 90);
		Challenge shut = ChallengeMaster.GetFirstChallengeOnMap(LevelData.Level.Rio, 90);
		bool wasOpen = open.mpd.forceUnlocked, wasShut = shut.mpd.forceUnlocked;
		open.mpd.forceUnlocked = true;
		shut.mpd.forceUnlocked = false;
		try
		{
			Click("menu/title/button play");
			Click("menu/hud/button endless");
			Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "UnlimitedMenu", 100));
			// The first visit only checks that Escape returns to Menu2. The second visit checks
			// that no loading screen is left after two frames.
			Back();
			Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Menu2", 100));
			Click("menu/title/button play");
			Click("menu/hud/button endless");
			Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "UnlimitedMenu", 100));
			EngineHost.RunFrames(2);
			Assert.Null(UnityEngine.Object.FindObjectOfType<LoadingScreen>());

			UnlimitedIconDef iconOpen = Go("unlimited menu/map Freeway").GetComponent<UnlimitedIconDef>();
			UnlimitedIconDef iconShut = Go("unlimited menu/map Rio").GetComponent<UnlimitedIconDef>();
			Assert.Equal(Color.white, iconOpen.icon.color);
			Assert.Equal(Color.gray, iconShut.icon.color);
			GameObject play = Go("unlimited menu/button play");
			Assert.False(play.activeSelf);

			// A locked map still takes focus and glow when tapped, but Play stays hidden.
			Click(iconShut.gameObject);
			Assert.True(iconShut.spriteGlow.gameObject.activeSelf);
			Assert.False(play.activeSelf);
			// Focusing the open map moves the glow away from the locked one and shows its preview.
			Click(iconOpen.gameObject);
			Assert.False(iconShut.spriteGlow.gameObject.activeSelf);
			Assert.True(iconOpen.spriteGlow.gameObject.activeSelf);
			Assert.Equal("map Freeway", Go("unlimited menu/preview").GetComponent<UISprite>().spriteName);
			Assert.Empty(EngineHost.exceptions);

			Assert.True(Click(play));
			Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Play", 300));
			Assert.Equal(Mode.Infinite, GameSetup.playMode);
			Assert.Same(open, GameSetup.chal);
		}
		finally
		{
			open.mpd.forceUnlocked = wasOpen;
			shut.mpd.forceUnlocked = wasShut;
		}
	}

	// Job: a dialog shown by name slides in, shows its buttons after the delay and answers its callback; dialogs
	// stack, Back dismisses the top one (an alert as OK, a yes/no as No, one without buttons not at all) and not the
	// menu screen under it. Unknown names: AlertDialog ignores them, ShowDialog throws.
	[Fact]
	public void DialogsStackAnswerAndBackDismissesTheTop()
	{
		BootToTitle();
		Click("menu/title/button play");
		List<DialogResponse> answers = new List<DialogResponse>();
		GameObject yesno = Go("dialogs/dialog default");
		GameObject camera = Go("dialogs/dialog camera");
		DialogHelper.ShowDialog("default", new string[] { "Sure?", null, "Yes!", "No!" }, DialogType.YESNO, answers.Add, false, 1f);
		EngineHost.Frame();
		Assert.True(camera.activeSelf);
		// One frame in, the dialog is part way through its slide from the right edge to 0, and the
		// dialog camera is already on.
		float x = yesno.transform.localPosition.x;
		Assert.True(x > 0f && x < MenuGameManager.SCREEN_WIDTH);
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(0f, yesno.transform.localPosition.x);
		Assert.Equal("Sure?", yesno.transform.Find("text").GetComponent<UILabel>().text);
		Assert.False(yesno.transform.Find("button yes").gameObject.activeSelf);
		// With its buttons not yet shown, Escape neither closes the dialog nor steps the menu back
		// from the mission packs.
		Back();
		Assert.Equal(1, DialogManager.VisibleDialogCount());
		Assert.Equal(MenuGameManager.MenuState.MISSION_PACK, MenuGameManager.i.state);
		EngineHost.RunSeconds(1f);
		Assert.False(yesno.transform.Find("button ok").gameObject.activeSelf);
		Assert.Equal("Yes!", yesno.transform.Find("button yes/Label").GetComponent<UILabel>().text);
		Assert.Equal("No!", yesno.transform.Find("button no/Label").GetComponent<UILabel>().text);

		// The alert is stacked over the yes/no dialog, and Escape answers it OK. The yes/no dialog
		// and the dialog camera stay up under it.
		DialogHelper.AlertDialog("language", "Hello", answers.Add);
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(2, DialogManager.VisibleDialogCount());
		Back();
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(new[] { DialogResponse.OK }, answers);
		Assert.False(Go("dialogs/dialog language").activeSelf);
		Assert.True(yesno.activeSelf);
		Assert.True(camera.activeSelf);

		Click("dialogs/dialog default/button yes");
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(new[] { DialogResponse.OK, DialogResponse.YES }, answers);
		// Closing the last dialog also turns the dialog camera off.
		Assert.False(yesno.activeSelf);
		Assert.False(camera.activeSelf);
		DialogHelper.ShowDialog("default", "Quit?", DialogType.YESNO, answers.Add);
		EngineHost.RunSeconds(0.5f);
		Back();
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(DialogResponse.NO, answers[2]);
		Assert.Equal(0, DialogManager.VisibleDialogCount());
		Assert.Equal(MenuGameManager.MenuState.MISSION_PACK, MenuGameManager.i.state);

		// An unknown name is ignored by AlertDialog, so it adds nothing to EngineHost.exceptions,
		// while ShowDialog throws.
		DialogHelper.AlertDialog("no such dialog", "x");
		Assert.Throws<UnityException>(() => DialogHelper.ShowDialog("no such dialog", "x", DialogType.ALERT));
		Assert.Empty(EngineHost.exceptions);
	}

	// A yes/no question from the game (the UFO button with none left) labels its Yes and No buttons as such; Yes
	// opens the store over the game.
	[Fact]
	public void UfoWithNoneLeftAsksWithYesAndNoButtons()
	{
		BootToTitle();
		// The UFO item is unlocked with none left, so its button asks a question; the finally
		// block restores both values.
		ItemPlayerData ufo = ItemMaster.GetItemById("ufo").pd;
		bool wasUnlocked = ufo.unlocked;
		int had = ufo.quantity;
		ufo.unlocked = true;
		ufo.SetQuantity(0);
		try
		{
			Click("menu/title/button play");
			Click("menu/mission packs/mission pack 1");
			Click(Tiles().currentList.tiles[0].gameObject);
			EngineHost.RunFrames(2);
			// Answers every start dialog with OK until the Play scene runs, with the same bound as
			// the first test.
			for (int f = 0; f < 900 && !(Application.loadedLevelName == "Play" && SceneGameManager.i != null && SceneGameManager.i.state == 0); f++)
			{
				foreach (DialogHelper d in UnityEngine.Object.FindObjectsOfType<DialogHelper>())
					if (Click(d.transform.Find("button ok").gameObject))
						EngineHost.RunSeconds(0.5f);
				EngineHost.Frame();
			}
			Assert.True(Click(UFOButton.ins.gameObject));
			EngineHost.RunSeconds(0.5f);
			Transform dialog = Go("dialogs/dialog ufo").transform;
			Assert.Equal(I2.Loc.ScriptLocalization.Dialog_ButtonYes, dialog.Find("button yes/Label").GetComponent<UILabel>().text);
			Assert.Equal(I2.Loc.ScriptLocalization.Dialog_ButtonNo, dialog.Find("button no/Label").GetComponent<UILabel>().text);
			Click("dialogs/dialog ufo/button yes");
			Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<StoreController>() != null, 100));
		}
		finally
		{
			ufo.unlocked = wasUnlocked;
			ufo.SetQuantity(had);
		}
	}

	/// <summary>
	/// Clears fromMenu before booting, then runs two frames so the title menu is active when the
	/// test starts.
	/// </summary>
	static void BootToTitle()
	{
		GameSetup.fromMenu = false;
		TestGame.Boot();
		EngineHost.RunFrames(2);
	}

	/// <summary>
	/// The first path segment is found with GameObject.Find and the rest with transform.Find. For
	/// example, "menu/title/button play" gives root "menu" and child path "title/button play",
	/// while a path with no slash returns the root itself. A missing object ends in a
	/// NullReferenceException rather than null.
	/// </summary>
	static GameObject Go(string path)
	{
		int slash = path.IndexOf('/');
		GameObject root = GameObject.Find(slash < 0 ? path : path.Substring(0, slash));
		return slash < 0 ? root : root.transform.Find(path.Substring(slash + 1)).gameObject;
	}

	// As NGUI delivers a click: only to a visible button whose collider (if any) is on.
	static bool Click(GameObject go)
	{
		Collider c = go.GetComponent<Collider>();
		if (!go.activeInHierarchy || (c != null && !c.enabled))
			return false;
		// The event is delivered by SendMessage and followed by one frame, so the handler's
		// immediate effects are visible when Click returns.
		go.SendMessage("OnClick");
		EngineHost.Frame();
		return true;
	}

	static void Click(string path)
	{
		// Unlike the GameObject overload, a path that cannot be clicked fails the test with that
		// path in the message.
		Assert.True(Click(Go(path)), path + " cannot be clicked");
	}

	static void Back()
	{
		// Escape is queued and two frames are run, by which point the tests expect the menu to
		// have acted on it.
		Input.QueueKeyDown(KeyCode.Escape);
		EngineHost.RunFrames(2);
	}

	// A finger dragged by dx screen pixels over the challenge list, then lifted.
	static void Drag(float dx)
	{
		// The handler reads the drag distance from currentTouch.totalDelta, so it is set for the
		// drag and reset to zero before the release. Two seconds then let the list come to rest on
		// a page.
		UICamera.currentTouch.totalDelta = new Vector2(dx, 0);
		UICamera.genericEventHandler.SendMessage("OnDrag", new Vector2(dx, 0));
		UICamera.currentTouch.totalDelta = Vector2.zero;
		UICamera.genericEventHandler.SendMessage("OnPress", false);
		EngineHost.RunSeconds(2);
	}

	static ChallengeTilesLoader Tiles()
	{
		return UnityEngine.Object.FindObjectOfType<ChallengeTilesLoader>();
	}

	/// <summary>
	/// Only active dots count, so the count equals the number of pages shown.
	/// </summary>
	static List<Transform> Dots()
	{
		List<Transform> dots = new List<Transform>();
		foreach (Transform t in MenuGameManager.i.hud.dots.transform)
			if (t.gameObject.activeSelf)
				dots.Add(t);
		return dots;
	}

	// The current page's dot at full size, the others at the small size.
	static void AssertDots(List<Transform> dots, int current)
	{
		// The sizes are compared to three decimal places: 1 for the current page, 0.5 for the
		// rest.
		for (int n = 0; n < dots.Count; n++)
			Assert.Equal(n == current ? 1f : 0.5f, dots[n].localScale.x, 3);
	}

	/// <summary>
	/// The grid flag covers both the dots and the list camera. The store button is expected on
	/// every screen, and the title and mission-pack roots are each active only in their own state.
	/// </summary>
	static void AssertScreen(MenuGameManager menu, MenuGameManager.MenuState state, bool back, bool endless, bool grid)
	{
		Assert.Equal(state, menu.state);
		Assert.Equal(back, menu.hud.buttonBack.activeSelf);
		Assert.Equal(endless, menu.hud.buttonEndless.activeSelf);
		Assert.True(menu.hud.buttonStore.activeSelf);
		Assert.Equal(grid, menu.hud.dots.activeSelf);
		Assert.Equal(grid, ChallengeTilesLoader.GetListCamera().gameObject.activeSelf);
		Assert.Equal(state == MenuGameManager.MenuState.TITLE, menu.goTitle.activeSelf);
		Assert.Equal(state == MenuGameManager.MenuState.MISSION_PACK, menu.goMissionPacks.activeSelf);
	}

	static bool Played(AudioClip clip)
	{
		// True if any source in the scene is playing that clip right now, whichever object owns
		// it.
		foreach (AudioSource s in UnityEngine.Object.FindObjectsOfType<AudioSource>())
			if (s.clip == clip && s.isPlaying)
				return true;
		return false;
	}
}

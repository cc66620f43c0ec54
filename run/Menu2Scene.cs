// The main menu: title, mission packs, the paged challenge grid, the HUD, the settings and the menu dialogs.
using UnityEngine;

public static class Menu2Scene
{
	public static void Register()
	{
		EngineHost.RegisterScene("Menu2", BuildScene);
	}

	static void BuildScene()
	{
		// Adds the two dialogs this menu uses, named default and language, under a DialogManager.
		SceneBasics("default", "language");

		MenuGameManager menu = Build.Add<MenuGameManager>("menu");
		Transform root = menu.transform;
		GameObject target = menu.gameObject;
		// The menu's own object is also its scene root, so everything built below hangs under one
		// object.
		menu.sceneRootGO = target;

		menu.hud = Build.Add<MenuHUD>("hud", root);
		Transform hud = menu.hud.transform;
		// HUD and title buttons send their clicks to the menu object, so MenuGameManager's button
		// handlers receive them, while the settings buttons below target the settings object.
		menu.hud.buttonBack = Build.Button("button back", hud, target, "OnButtonBack");
		menu.hud.buttonEndless = Build.Button("button endless", hud, target, "OnButtonEndless");
		menu.hud.buttonStore = Build.Button("button store", hud, target, "OnButtonStore");
		Build.Button("button collectors club", hud, target, "OnButtonCollectorsClub");
		Build.Add<MenuButton_MoreGames>("button more games", hud);
		Build.Label("coins", hud).gameObject.AddComponent<CoinDisplayNGUI>();
		// This one object is both the HUD's dots and the loader's dotsParent below.
		menu.hud.dots = Build.Go("dots", hud);

		menu.goTitle = Build.Go("title", root);
		Build.Button("button play", menu.goTitle.transform, target, "OnButtonPlay");

		MainMenuSettings settings = Build.Add<MainMenuSettings>("settings", root);
		GameObject s = settings.gameObject;
		Build.Button("button settings", s.transform, s, "OnButtonSettings");
		settings.goSettings = Build.Go("panel", s.transform);
		Transform panel = settings.goSettings.transform;
		settings.buttonMusicOn = Build.Button("button music on", panel, s, "OnButtonMusicOn");
		settings.buttonMusicOff = Build.Button("button music off", panel, s, "OnButtonMusicOff");
		settings.buttonSfxOn = Build.Button("button sound on", panel, s, "OnButtonSfxOn");
		settings.buttonSfxOff = Build.Button("button sound off", panel, s, "OnButtonSfxOff");
		// Only the two on buttons get a volume display; the flag picks music (true) or sound
		// effects (false).
		Volume(settings.buttonMusicOn, true);
		Volume(settings.buttonSfxOn, false);
		Build.Button("button info", panel, s, "OnButtonInfo");
		Build.Button("button language", panel, s, "OnButtonLanguage");

		menu.goMissionPacks = Build.Go("mission packs", root);
		// One tile per entry of starsToUnlockWorld; world ids start at 0.
		for (int w = 0; w < ChallengeMaster.starsToUnlockWorld.Length; w++)
			MissionPack(w, menu.goMissionPacks.transform);

		ChallengeTilesLoader loader = Build.Add<ChallengeTilesLoader>("challenges", root);
		loader.listCamera = Build.Add<UIMissionListCamera>("list camera", loader.transform);
		loader.dotsParent = menu.hud.dots;
		// The navigation dot prefab is made from a factory: an object with a sprite named dot and
		// a PredefAnimation.
		loader.prefabNavigationDot = EngineHost.MakePrefab(() => {
			GameObject dot = Build.Go("dot");
			dot.AddComponent<UISprite>().spriteName = "dot";
			dot.AddComponent<PredefAnimation>();
			return dot;
		});
		// Exactly two panels are built, each with its own full set of tiles.
		loader.challengePanels = new ChallengePanel[] { Panel("panel 1", loader), Panel("panel 2", loader) };
	}

	// What every menu scene holds besides its own screens: the InitializationManager that hides the loading screen on
	// arrival, and the one DialogManager with its camera and the scene's named dialogs.
	public static void SceneBasics(params string[] dialogNames)
	{
		// The InitializationManager receives the persistent manager prefabs from
		// PersistentPrefabs.SetOn.
		PersistentPrefabs.SetOn(Build.Add<InitializationManager>("initialization"));
		DialogManager dialogs = Build.Add<DialogManager>("dialogs");
		dialogs.uiCamera = Build.Add<Camera>("dialog camera", dialogs.transform);
		dialogs.uiCamera.gameObject.SetActive(false);
		// Each dialog becomes a child of the DialogManager object.
		foreach (string name in dialogNames)
			Build.Dialog<DialogHelper>(name, dialogs.transform);
	}

	// The volume step (0 to 5) shown on an "on" button.
	static void Volume(GameObject button, bool music)
	{
		// The VolumeControl sits on the button itself, with its label as a child named volume.
		VolumeControl volume = button.AddComponent<VolumeControl>();
		volume.music = music;
		volume.label = Build.Label("volume", button.transform);
	}

	static void MissionPack(int worldId, Transform parent)
	{
		// Object names count from 1: world 0 gives mission pack 1 and missionPackNumber 1.
		MissionPackTile tile = Build.Add<MissionPackTile>("mission pack " + (worldId + 1), parent);
		Transform t = tile.transform;
		tile.worldId = worldId;
		tile.missionPackNumber = worldId + 1;
		// The collider lets NGUI deliver touches to the tile; the background sprite shares its
		// object.
		tile.gameObject.AddComponent<BoxCollider>();
		tile.backgroundImage = tile.gameObject.AddComponent<UISprite>();
		tile.labelStars = Build.Label("stars", t);
		tile.angel = Build.Go("angel", t);
		tile.devil = Build.Go("devil", t);
		tile.unlockText = Build.Label("unlock text", t);
		tile.unlockStars = Build.Go("unlock stars", t);
		tile.missionType1 = Build.Label("mission type 1", t);
		// Both mission type labels carry an I2 Localize component.
		tile.missionType1.gameObject.AddComponent<I2.Loc.Localize>();
		tile.missionType2 = Build.Label("mission type 2", t);
		tile.missionType2.gameObject.AddComponent<I2.Loc.Localize>();
		tile.spriteMissionPackNumber = Build.Add<UISprite>("number", t);
	}

	static ChallengePanel Panel(string name, ChallengeTilesLoader loader)
	{
		ChallengePanel panel = Build.Add<ChallengePanel>(name, loader.transform);
		panel.title = Build.Label("title", panel.transform);
		panel.angel = Build.Go("angel", panel.transform);
		panel.devil = Build.Go("devil", panel.transform);
		// The tile count is the loader's NB_LEVELS_PER_ROW times NB_ROWS, so the loader must exist
		// first. For example, 4 per row and 3 rows give 12 tiles, named tile 1 to tile 12.
		panel.tiles = new ChallengeTile[loader.NB_LEVELS_PER_ROW * loader.NB_ROWS];
		for (int i = 0; i < panel.tiles.Length; i++)
		{
			// Unlike the menu's other buttons, tiles are built with a null target.
			GameObject button = Build.Button("tile " + (i + 1), panel.transform, null, "OnTileSelected");
			button.AddComponent<BoxCollider>();
			ChallengeTile tile = panel.tiles[i] = button.AddComponent<ChallengeTile>();
			tile.tile = button.AddComponent<UISprite>();
			tile.number = Build.Label("number", button.transform);
			Transform details = Build.Go("details", button.transform).transform;
			Transform stars = Build.Go("stars", details).transform;
			// Three star sprites named 1star, 2star and 3star, then an empty lock object, share
			// the details parent; the thumb sprite sits directly on the button.
			for (int k = 1; k <= 3; k++)
				Build.Add<UISprite>(k + "star", stars);
			Build.Go("lock", details);
			Build.Add<UISprite>("thumb", button.transform);
		}
		return panel;
	}
}

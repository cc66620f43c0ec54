// The Play scene: the game manager with its sensor creator, the in-game managers, the world camera, the HUD, the UFO,
// the pause panel, the game-over screen with its animations, and the one DialogManager with the in-game dialogs.
// Everything the player sees hangs under "scene root", which the game hides while the store or the showroom is on top.
using UnityEngine;

public static class PlayScene
{
	public static void Register()
	{
		// Registers the scene builder first and then the play prefabs (map layers, road systems
		// and the New York props), so every name the Play scene loads is known once registration
		// is done.
		EngineHost.RegisterScene("Play", BuildScene);
		PlayPrefabs.Register();
	}

	static void BuildScene()
	{
		// The game manager, the event manager and the dialog manager are created without this
		// parent, so hiding the scene root does not deactivate them.
		GameObject sceneRoot = Build.Go("scene root");
		Transform root = sceneRoot.transform;
		// The first enabled camera: touches are read through it.
		Camera world = Build.Add<Camera>("Main Camera", root);
		world.tag = "MainCamera";
		// Half the view height is 3.84 world units, so the screen spans y -3.84 to 3.84. The road
		// lanes that end at y ±4.6 therefore start and finish out of view.
		world.orthographicSize = 3.84f;
		// At z -10 the camera sits in front of the sprites and layers at z 0 and looks along +z
		// toward them.
		world.transform.position = new Vector3(0f, 0f, -10f);

		PersistentPrefabs.SetOn(Build.Add<InitializationManager>("initialization"));
		SceneGameManager game = Build.Add<SceneGameManager>("game manager");
		GameObject manager = game.gameObject;
		game.sceneRootGO = sceneRoot;
		// The sensor prefab is built lazily by MakePrefab. It is a 0.5 by 0.5 trigger tagged
		// RoadSensor on the default layer, and the RoadSensorCreator on the manager object holds
		// it.
		game.gameObject.AddComponent<RoadSensorCreator>().sensorPrefab = EngineHost.MakePrefab(() => {
			GameObject sensor = Build.Go("road sensor");
			sensor.tag = "RoadSensor";
			BoxCollider box = sensor.AddComponent<BoxCollider>();
			box.size = new Vector3(0.5f, 0.5f, 1f);
			box.isTrigger = true;
			return sensor;
		});
		// The managers share the one game-manager object, which sits outside the scene root and is
		// never hidden with it.
		manager.AddComponent<VisualEffectManager>();
		manager.AddComponent<PropsManager>();
		manager.AddComponent<PowerManager>();
		manager.AddComponent<TutorialManager>();
		manager.AddComponent<BadSwipeManager>();
		// The two ComboEffect children differ only by name, so whatever finds them must go by
		// these names.
		Build.Add<ComboEffect>("chain reaction", manager.transform);
		Build.Add<ComboEffect>("saving streak", manager.transform);

		Build.Go("layers", root);
		GameInputManager input = Build.Add<GameInputManager>("input", root);
		input.gameObject.AddComponent<UIButtonBase>();
		input.badTap = new AudioClip { name = "bad tap" };
		UFO ufo = Build.Add<UFO>("ufo", root);
		// At y 6 the UFO starts above the top screen edge at 3.84, out of view.
		ufo.transform.position = new Vector3(0f, 6f, 0f);
		GameObject beam = Build.Go("beam", ufo.transform);
		beam.transform.localPosition = new Vector3(0f, -0.5f, 0f);
		beam.tag = "ufo";
		// The beam is a 2 by 2 by 2 trigger tagged "ufo" on the RoadSensors layer, half a unit
		// below the UFO's origin, so it moves with the UFO.
		beam.layer = LayerMask.NameToLayer("RoadSensors");
		BoxCollider beamBox = beam.AddComponent<BoxCollider>();
		beamBox.size = new Vector3(2f, 2f, 2f);
		beamBox.isTrigger = true;

		// The HUD receives the world camera so the StarBar can hold both cameras, and receives the
		// manager so the pause button has a target.
		Hud(root, manager, world);
		Pause(root);
		GameOver(root, manager);
		Dialogs();
	}

	static void Hud(Transform root, GameObject manager, Camera world)
	{
		ScoreUIManager score = Build.Add<ScoreUIManager>("hud", root);
		Transform hud = score.transform;
		// The HUD has its own UI camera, separate from the world camera, and the StarBar later
		// reuses it as its guiCamera.
		score.uiCamera = Build.Add<Camera>("ui camera", hud);
		score.goPanel = Build.Go("panel", hud);
		Transform panel = score.goPanel.transform;
		Transform bar = Build.Go("score and bar", panel).transform;
		Build.Label("label score", bar);
		Build.Label("label score description", bar);
		Build.Label("label cash", panel).gameObject.AddComponent<InGameCashManager>();
		Build.Go("cash display coins", panel);
		Build.Add<UISprite>("on screen character", panel);
		Build.Label("label timer", Build.Go("timer bottom", panel).transform);
		Build.Go("Big UFO Panel", panel);
		// A tap on the pause button sends "OnPauseButton" to the game-manager object, not to the
		// HUD.
		Build.Button("button pause", panel, manager, "OnPauseButton");

		CountdownManager countdown = Build.Add<CountdownManager>("countdown", Build.Go("center ui anchor", panel).transform);
		countdown.text = Build.Label("text", countdown.transform);
		Tween<TweenColor>(countdown.text.gameObject);

		StarBar stars = Build.Add<StarBar>("star bar", bar);
		Transform s = stars.transform;
		stars.guiCamera = score.uiCamera;
		stars.mainCamera = world;
		stars.character = Build.Go("character", s).transform;
		stars.anchorZero = Build.Go("anchor zero", s).transform;
		stars.anchor3Stars = Build.Go("anchor 3 stars", s).transform;
		// The zero anchor stays at local x 0 and the three-star anchor sits 300 units to its right
		// on the same row.
		stars.anchor3Stars.localPosition = new Vector3(300f, 0f, 0f);
		stars.transformGoals = new Transform[3];
		stars.sfxGoals = new GameObject[3];
		// The loop runs for i 0 to 2, so the goals are named "goal 1" to "goal 3". Each goal has a
		// matching effect object at the same index, so both arrays hold three entries.
		for (int i = 0; i < 3; i++)
		{
			stars.transformGoals[i] = Build.Go("goal " + (i + 1), s).transform;
			stars.sfxGoals[i] = Build.Go("goal effect " + (i + 1), s);
		}
		stars.prefabEventPoint = EngineHost.MakePrefab(() => Build.Add<UISprite>("event point").gameObject);

		// A null parent puts the event manager at the top of the scene. Its message object,
		// though, hangs in the HUD panel and hides with the scene root.
		EventManager events = Build.Add<EventManager>("events", null);
		events.goMessage = Build.Go("event message", panel);
		events.labelMessage = Build.Label("label", events.goMessage.transform);

		PowerButtonsManager powers = Build.Add<PowerButtonsManager>("power buttons", panel);
		// Both power-button objects get a disabled TweenPosition, so neither moves until the game
		// plays it.
		Tween<TweenPosition>(powers.gameObject);
		Tween<TweenPosition>(Build.Add<PowerButtonsPanel>("power buttons panel", panel).gameObject);
		GameObject ufoButton = Build.Button("ufo button", powers.transform, null, "OnButton");
		ufoButton.AddComponent<UFOButton>().labelCount = Build.Label("count", ufoButton.transform);
	}

	static void Pause(Transform root)
	{
		PausePanel pause = Build.Add<PausePanel>("pause", root);
		GameObject p = pause.gameObject;
		TweenPosition tween = Tween<TweenPosition>(p);
		// The tween reports its end to the pause object itself: when the slide finishes,
		// "AnimCompleted" is called on the PausePanel's object.
		tween.eventReceiver = p;
		tween.callWhenFinished = "AnimCompleted";
		// Each on/off pair calls one toggle handler, so the same message arrives whichever of the
		// two the player taps.
		Build.Button("music on", pause.transform, p, "OnMusicToggle");
		Build.Button("music off", pause.transform, p, "OnMusicToggle");
		Build.Button("sound on", pause.transform, p, "OnSFXToggle");
		Build.Button("sound off", pause.transform, p, "OnSFXToggle");
		pause.panel = Build.Go("panel", pause.transform);
		// Names and handlers come from one word. For example, "Restart" gives a button "button
		// restart" that sends "OnRestartButton" to the pause object.
		foreach (string button in new string[] { "Resume", "Quit", "Restart", "Help" })
			Build.Button("button " + button.ToLower(), pause.panel.transform, p, "On" + button + "Button");
	}

	static void GameOver(Transform root, GameObject manager)
	{
		GameOverUIManager over = Build.Add<GameOverUIManager>("game over", root);
		Transform t = over.transform;
		GameObject g = over.gameObject;
		// The game-over screen renders through its own camera. The dimmer, the panel and the
		// buttons hang under its object.
		over.uiCamera = Build.Add<Camera>("game over camera", t);
		over.goDimmer = Build.Go("dimmer", t).transform;
		over.gameOverPanel = Build.Go("panel", t);
		Transform panel = over.gameOverPanel.transform;
		over.goScore = Build.Go("score", panel);
		over.goMoney = Build.Go("money", panel);
		over.scoreLabels = Build.Go("score labels", panel).transform;
		over.labelScoreText = Build.Label("score text", over.scoreLabels);
		over.labelScoreValue = Build.Label("score value", over.scoreLabels);
		over.labelMoneyValue = Build.Label("money value", over.goMoney.transform);
		GameOverCashAnimator cash = over.labelMoneyValue.gameObject.AddComponent<GameOverCashAnimator>();
		cash.labelCash = over.labelMoneyValue;
		cash.labelDescription = Build.Label("money description", over.goMoney.transform);
		over.scoreNewBest = Build.Add<UISprite>("new best", panel);
		over.stars = new UISprite[3];
		over.starSFX = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			over.stars[i] = Build.Add<UISprite>("star " + (i + 1), panel);
			// The star sprites sit in the panel, but their effects hang directly under the
			// game-over root. Index i of each array belongs to star i + 1.
			over.starSFX[i] = Build.Go("star effect " + (i + 1), t);
		}
		over.spriteChallenge = Build.Go("challenge", panel);
		over.spriteFailed = Build.Go("failed", panel);
		over.spriteCleared = Build.Go("cleared", panel);
		over.labelLevelName = Build.Label("level name", panel);
		over.spriteFlag = Build.Add<UISprite>("flag", panel);
		// The thumbnail is the one game-over button that sends to the game-manager object
		// ("OnButtonVideo"). The menu, replay, next-level, store, more-games and collectors-club
		// buttons send to the game-over object itself.
		over.thumbnailObject = Build.Button("thumbnail", panel, manager, "OnButtonVideo");
		over.thumbnailTexture = Build.Add<UITexture>("texture", over.thumbnailObject.transform);
		// The buttons group hangs under the game-over root, not under the panel, so the panel's
		// object does not carry them.
		Transform buttons = Build.Go("buttons", t).transform;
		over.btnMenu = Build.Button("button menu", buttons, g, "OnQuitButton");
		over.btnReplay = Build.Button("button replay", buttons, g, "OnRestartButton");
		over.btnNextLevel = Build.Button("button next level", buttons, g, "OnNextLevelButton");
		over.btnStore = Build.Button("button store", buttons, g, "OnButtonStore");
		over.btnMoreGames = Build.Button("button more games", buttons, g, "OnMoreGames");
		over.btnCollectorsClub = Build.Button("button collectors club", Build.Go("collectors club", buttons).transform, g, "OnButtonCollectorsClub");

		// The missed-one, time-up and crashed animations are separate objects under the scene
		// root, each holding the parts it moves.
		MissedOneAnimation missed = Build.Add<MissedOneAnimation>("missed one", root);
		missed.car = Build.Go("car", missed.transform);
		missed.cloud = Build.Go("cloud", missed.transform);
		missed.text = Build.Go("text", missed.transform);
		TimeUpAnimation timeUp = Build.Add<TimeUpAnimation>("time up", root);
		timeUp.timeUpTimer = Build.Go("timer", timeUp.transform);
		timeUp.timeUpText = Build.Go("text", timeUp.transform);
		CrashedAnimatin crashed = Build.Add<CrashedAnimatin>("crashed", root);
		crashed.leftCar = Build.Go("left car", crashed.transform);
		crashed.rightCar = Build.Go("right car", crashed.transform);
		crashed.explosion = Build.Go("explosion", crashed.transform);
		crashed.text = Build.Go("text", crashed.transform);
	}

	static void Dialogs()
	{
		// With no parent, the dialog manager stays outside the scene root. It is the single
		// DialogManager that the store and showroom scenes rely on.
		DialogManager dialogs = Build.Add<DialogManager>("dialogs");
		Transform d = dialogs.transform;
		dialogs.uiCamera = Build.Add<Camera>("dialog camera", d);
		// The dialog camera starts inactive, and the dialogs below are built under the manager
		// with it.
		dialogs.uiCamera.gameObject.SetActive(false);
		// These four dialogs get the generic DialogHelper and differ only by name.
		foreach (string name in new string[] { "ufo", "2tap", "main", "unlock3Stars" })
			Build.Dialog<DialogHelper>(name, d);

		TutorialControls controls = Build.Dialog<TutorialControls>("controls tutorial", d);
		controls.labelStop = Build.Label("label stop", controls.transform);
		controls.labelAccelerate = Build.Label("label accelerate", controls.transform);

		TutorialDoubleTap doubleTap = Build.Dialog<TutorialDoubleTap>("double-tap tutorial", d);
		Transform dt = doubleTap.transform;
		doubleTap.labelGift = Build.Label("label gift", dt);
		doubleTap.labelGift.text = "x__NUMBER__";
		doubleTap.labelExplanation = Build.Label("label explanation", dt);
		doubleTap.finger = Build.Go("finger", dt);
		doubleTap.car = Build.Go("car", dt);
		doubleTap.tap = Build.Go("tap", dt);
		doubleTap.tapSprite = Build.Add<UISprite>("tap sprite", doubleTap.tap.transform);
		Tween<TweenColor>(doubleTap.tapSprite.gameObject);
		doubleTap.carSprite = Build.Add<UISprite>("car sprite", doubleTap.car.transform);
		Tween<TweenColor>(doubleTap.carSprite.gameObject);

		ObjectiveDialog objective = Build.Dialog<ObjectiveDialog>("objective", d);
		Transform o = objective.transform;
		objective.image = Build.Add<UISprite>("image", o);
		objective.headerBackground = Build.Add<UISprite>("header", o);
		objective.angel = Build.Go("angel", o);
		objective.devil = Build.Go("devil", o);
		// Each consumable display takes its itemId from its own object name, so "double-tap",
		// "insurance-certificate" and "ufo" serve as both name and id.
		foreach (string item in new string[] { "double-tap", "insurance-certificate", "ufo" })
		{
			ObjectiveConsumableDisplay display = Build.Add<ObjectiveConsumableDisplay>(item, o);
			display.gameObject.AddComponent<UISprite>();
			display.itemId = item;
			display.plus = Build.Go("plus", display.transform);
			display.goCountLabel = Build.Go("count", display.transform);
			// The count label is added straight onto the count object rather than as a child, so
			// goCountLabel and label belong to one object.
			display.label = display.goCountLabel.AddComponent<UILabel>();
		}
		ObjectiveStoreDisplay store = Build.Add<ObjectiveStoreDisplay>("store", o);
		store.label = Build.Label("count", store.transform);

		InsuranceDialog insurance = Build.Dialog<InsuranceDialog>("insurance", d);
		insurance.angel = Build.Go("angel", insurance.transform);
		insurance.devil = Build.Go("devil", insurance.transform);

		NewSomethingDialog something = Build.Dialog<NewSomethingDialog>("new something", d);
		Transform n = something.transform;
		something.imageContainer = Build.Go("image container", n);
		something.image = Build.Add<UISprite>("image", something.imageContainer.transform);
		// The image's atlas is a separate UIAtlas object under the dialog, so the sprite has an
		// atlas to draw from.
		something.image.atlas = Build.Add<UIAtlas>("atlas", n);
		something.title = Build.Label("title", n);
		something.arrow = Build.Go("arrow", n);
		something.halo = Build.Go("halo", n);

		RateMyAppDialog rate = Build.Dialog<RateMyAppDialog>("rate my app", d);
		rate.title = Build.Label("title", rate.transform);
		rate.bottom = Build.Go("bottom", rate.transform);
	}

	// A tween that waits, disabled, until the game plays it.
	static T Tween<T>(GameObject go) where T : UITweener
	{
		T tween = go.AddComponent<T>();
		// AddComponent runs the component's Awake and OnEnable at once. Disabling it at once stops
		// it from updating until the game enables or plays it.
		tween.enabled = false;
		return tween;
	}
}

// The collector club, loaded additively over the menu or the game over: a paged car camera under its own UI root (page 0
// the six showroom stalls, pages 1 and 2 the parking), the car description panel, the message, the car picker dialog
// and the first-visit tutorial. The scene underneath keeps the one DialogManager.
using UnityEngine;

public static class ShowRoomScene
{
	public const int MANUAL_HEIGHT = 768;
	public const float PAGE_WIDTH = 1400f;

	public static void Register()
	{
		EngineHost.RegisterScene("ShowRoom", Scene);
	}

	static void Scene()
	{
		GameObject root = Build.Go("ShowRoom");
		Build.Add<InitializationManager>("init", root.transform);
		ShowRoomManager m = root.AddComponent<ShowRoomManager>();
		m.pageWidth = PAGE_WIDTH;
		m.nbPages = 3;
		m.zoomedCameraOffset = new Vector3(0, -0.1f, 0);
		m.cameraMaxYDisplacement = 0.5f;

		// Car space: one UI pixel is 2/768 world units, so the camera's ortho size 1 shows 768 pixels.
		m.carUIRoot = Build.Add<UIRoot>("car root", root.transform);
		m.carUIRoot.manualHeight = MANUAL_HEIGHT;
		m.carUIRoot.transform.localScale = Vector3.one * (2f / MANUAL_HEIGHT);
		m.carCamera = Build.Add<Camera>("car camera", m.carUIRoot.transform);
		// The scene's main camera: the scene under the club is hidden, and the game asks Camera.main for world points.
		m.carCamera.tag = "MainCamera";
		m.carCamera.orthographicSize = 1;
		m.carCamera.transform.localPosition = new Vector3(0, 0, -100);
		for(int stall = 1; stall <= CarDefinitionMaster.SHOWROOM_STALLS; stall++)
			Car("stall " + stall, m.carUIRoot.transform, ShowRoomCar.Location.InShowRoom, stall, new Vector3(-500 + 200 * (stall - 1), 0, 0));
		for(int slot = 1; slot <= 10; slot++)
			Car("parking " + slot, m.carUIRoot.transform, ShowRoomCar.Location.Parking, slot, new Vector3(PAGE_WIDTH * (1 + (slot - 1) / 5) - 480 + 240 * ((slot - 1) % 5), -100, 0));
		ShowroomNGUIInput background = Build.Add<ShowroomNGUIInput>("background", m.carUIRoot.transform);
		background.root = m.carUIRoot;
		background.threshold = 0.2f;

		Transform ui = Build.Go("ui", root.transform).transform;
		Build.Button("button back", ui, root, "OnBackButton");
		Build.Button("arrow left", ui, root, "OnArrowLeft");
		Build.Button("arrow right", ui, root, "OnArrowRight");

		m.goCarDescription = Build.Go("car description", ui);
		m.carDescription_Name = Build.Label("name", m.goCarDescription.transform);
		m.carDescription_Details = Build.Label("details", m.goCarDescription.transform);
		m.carDescription_ButtonUpgrade = PanelButton("button upgrade", m.goCarDescription.transform, root, "OnButtonUpgrade", -150);
		m.carDescription_ButtonShowRoom = PanelButton("button showroom", m.goCarDescription.transform, root, "OnShowroomButton", 150);

		ShowroomMessage message = Build.Add<ShowroomMessage>("message", ui);
		message.label = Build.Label("label", message.transform);

		// The picker shows the six showroom cars; a tap on one replaces it, No or Back cancels.
		DialogSelectShowroomCar picker = Build.Dialog<DialogSelectShowroomCar>("select showroom car", ui);
		picker.type = DialogType.YESNO;
		picker.transform.Find("button ok").gameObject.SetActive(false);
		picker.transform.Find("button yes").gameObject.SetActive(false);
		for(int stall = 1; stall <= CarDefinitionMaster.SHOWROOM_STALLS; stall++)
			Car("stall " + stall, picker.transform, ShowRoomCar.Location.InShowRoom, stall, new Vector3(-500 + 200 * (stall - 1), 0, 0));

		m.goTutorial = Build.Add<UISprite>("tutorial", ui).gameObject;
		m.goTutorial.GetComponent<UISprite>().spriteName = "showroom tutorial";
	}

	static void Car(string name, Transform parent, ShowRoomCar.Location location, int slot, Vector3 position)
	{
		ShowRoomCar car = Build.Add<ShowRoomCar>(name, parent);
		car.location = location;
		car.slot = slot;
		car.sprite = car.gameObject.AddComponent<UISprite>();
		car.transform.localPosition = position;
	}

	static ShowRoomButton PanelButton(string name, Transform parent, GameObject target, string functionName, float x)
	{
		ShowRoomButton button = Build.Button(name, parent, target, functionName).AddComponent<ShowRoomButton>();
		button.label = Build.Label("Label", button.transform);
		button.transform.localPosition = new Vector3(x, -300, 0);
		return button;
	}
}

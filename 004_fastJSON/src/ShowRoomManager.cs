using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Root of the additive ShowRoom scene (the collector club). Runs a pushdown state machine; input
/// reaches only the top state, through the event tables the states fill in their constructors.
/// </summary>
public class ShowRoomManager : MonoBehaviour, ISceneRoot {

	public static ShowRoomManager ins;
	/// <summary>
	/// Set before the scene loads; the camera opens on the page of this car.
	/// </summary>
	public static CarDefinition focusOnCarPage;
	public static bool visible;

	public GameObject goCarDescription;
	public Camera carCamera;
	public UIRoot carUIRoot;
	public Vector3 zoomedCameraOffset;
	public float cameraMaxYDisplacement;

	public UILabel carDescription_Name;
	public UILabel carDescription_Details;
	public ShowRoomButton carDescription_ButtonUpgrade;
	public ShowRoomButton carDescription_ButtonShowRoom;
	public GameObject goTutorial;

	public float pageWidth = 1400;
	public int nbPages = 1;

	public Dictionary<FSMState, System.Action> onLeftArrow = new Dictionary<FSMState, System.Action>();
	public Dictionary<FSMState, System.Action> onRightArrow = new Dictionary<FSMState, System.Action>();
	public Dictionary<FSMState, System.Action> onBackButton = new Dictionary<FSMState, System.Action>();
	public Dictionary<FSMState, System.Action> onShowroomButton = new Dictionary<FSMState, System.Action>();
	public Dictionary<FSMState, System.Action> onBackgroundTap = new Dictionary<FSMState, System.Action>();
	public Dictionary<FSMState, System.Action<ShowRoomCar>> onCarTap = new Dictionary<FSMState, System.Action<ShowRoomCar>>();
	public Dictionary<FSMState, System.Action<int>> onBackgroundSwipe = new Dictionary<FSMState, System.Action<int>>();

	[System.NonSerialized] public ShowRoomManager_Init stateInit;
	[System.NonSerialized] public ShowRoomManager_Default stateDefault;
	[System.NonSerialized] public ShowRoomManager_CarSelected stateCarSelected;
	[System.NonSerialized] public ShowRoomManager_Scrolling stateScrolling;

	private Stack<FSMState> states = new Stack<FSMState>();
	private ShowRoomCar[] cars;

	void Awake()
	{
		ins = this;
		visible = true;
		// Taken while every car is still active: the picker dialog's cars hide with it in its Start.
		cars = GetComponentsInChildren<ShowRoomCar>();
	}

	/// <summary>
	/// The states read the panel references in their constructors, so they are made here, once
	/// the inspector fields are set.
	/// </summary>
	void Start()
	{
		stateInit = new ShowRoomManager_Init();
		stateInit.parent = this;
		stateDefault = new ShowRoomManager_Default(this);
		stateCarSelected = new ShowRoomManager_CarSelected(this);
		stateScrolling = new ShowRoomManager_Scrolling(this);

		UpdateAllCars();

		ShowRoomCameraController.Init(carCamera, pageWidth, nbPages);
		if(focusOnCarPage != null)
		{
			foreach(ShowRoomCar c in cars)
			{
				if(c.location == ShowRoomCar.Location.Parking && c.spec == focusOnCarPage.data)
					ShowRoomCameraController.FocusOn(c, carUIRoot.manualHeight / 2f);
			}
		}

		SolvaRaAudioManager.StopBackgroundMusic();
		SolvaRaAudioManager.PlayShowroomBackground(true);

		// The first visit shows how the club works, once.
		goTutorial.SetActive(!PlayerData.i.showroomTutorialShown);
		PlayerData.i.showroomTutorialShown = true;

		GoToState(stateInit);
	}

	void Update()
	{
		// A dialog over the club takes Back, and the states wait under it.
		if(DialogManager.IsDialogVisible())
		{
			if(Input.GetKeyDown(KeyCode.Escape))
				DialogManager.DismissDialog();
			return;
		}

		if(states.Count == 0)
			return;
		FSMState top = states.Peek();
		top.Reason();
		// Reason may have changed the state; only a state still on top updates.
		if(states.Count > 0 && states.Peek() == top)
			top.OnUpdate();
	}

	#region STATE MACHINE
	public void GoToState(FSMState state)
	{
		if(states.Count > 0)
			states.Pop().OnExit();
		states.Push(state);
		state.OnEnter();
	}

	public void PushState(FSMState state, object userData = null)
	{
		states.Push(state);
		state.OnEnter(userData);
	}

	/// <summary>
	/// The state underneath resumes as it was; it is not entered again.
	/// </summary>
	public void PopState()
	{
		if(states.Count > 0)
			states.Pop().OnExit();
	}
	#endregion

	#region INPUT
	/// <summary>
	/// The state a touch or button goes to: none while a dialog is over the club, and the first one
	/// on a first visit only closes the tutorial.
	/// </summary>
	FSMState InputState()
	{
		if(states.Count == 0 || DialogManager.IsDialogVisible())
			return null;
		if(goTutorial.activeSelf)
		{
			goTutorial.SetActive(false);
			return null;
		}
		return states.Peek();
	}

	void Fire(Dictionary<FSMState, System.Action> table)
	{
		System.Action handler;
		FSMState top = InputState();
		if(top != null && table.TryGetValue(top, out handler))
			handler();
	}

	public void OnArrowLeft()
	{
		Fire(onLeftArrow);
	}

	public void OnArrowRight()
	{
		Fire(onRightArrow);
	}

	public void OnBackButton()
	{
		SolvaRaAudioManager.PlayButton();
		Fire(onBackButton);
	}

	public void OnShowroomButton()
	{
		SolvaRaAudioManager.PlayButton();
		Fire(onShowroomButton);
	}

	public void OnBackgroundTap()
	{
		Fire(onBackgroundTap);
	}

	public void OnBackgroundSwipe(int direction)
	{
		System.Action<int> handler;
		FSMState top = InputState();
		if(top != null && onBackgroundSwipe.TryGetValue(top, out handler))
			handler(direction);
	}

	public void OnCarTap(ShowRoomCar car)
	{
		// While the replace dialog is up, a tap on one of its showroom cars picks the car to replace.
		if(DialogManager.IsDialogVisible())
		{
			if(car.location == ShowRoomCar.Location.InShowRoom && car.carDef != null)
				DialogSelectShowroomCar.CarSelected(car.carDef);
			return;
		}
		System.Action<ShowRoomCar> handler;
		FSMState top = InputState();
		if(top != null && onCarTap.TryGetValue(top, out handler))
			handler(car);
	}

	/// <summary>
	/// A swipe starting on a car does nothing to it; the background input pages on the same drag.
	/// </summary>
	public void OnCarSwipe(ShowRoomCar car)
	{
	}

	/// <summary>
	/// Upgrades are bought in the store, which opens over the club.
	/// </summary>
	public void OnButtonUpgrade()
	{
		SolvaRaAudioManager.PlayButton();
		SceneTransitions.ToStore(this);
	}
	#endregion

	public void UpdateCarsInShowroom()
	{
		foreach(ShowRoomCar c in cars)
		{
			if(c.location == ShowRoomCar.Location.InShowRoom)
				c.UpdateModel();
		}
	}

	public void UpdateAllCars()
	{
		foreach(ShowRoomCar c in cars)
			c.UpdateModel();
	}

	public void GoBack()
	{
		PlayerData.i.Save();
		SolvaRaAudioManager.StopShowroomBackground();
		visible = false;
		SceneTransitions.DismissAddedLevel();
		Destroy(gameObject);
	}

	#region ISceneRoot
	public void OnLoaded()
	{
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Back from the store: upgrades bought there show on the cars and on the selected car's panel.
	/// </summary>
	public void Show()
	{
		gameObject.SetActive(true);
		UpdateAllCars();
		if(states.Count > 0 && states.Peek() == stateCarSelected)
			stateCarSelected.UpdateCarDescriptionUI();
	}
	#endregion
}

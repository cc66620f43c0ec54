/*
 * State shown while one car is selected. Entering with the car as userData shows the description
 * panel, fills it in and tweens the camera to zoom on that car; exiting hides the panel and tweens
 * the camera back. Arrows and car taps change the selection by popping this state and pushing it
 * again with another car, so OnExit and OnEnter rerun each time. The showroom button toggles
 * membership through CarDefinitionMaster, possibly via a replacement dialog, then refreshes the
 * showroom and the panel. The constructor registers the handlers on the parent's event lists,
 * keyed by this state.
 */
using UnityEngine;

public class ShowRoomManager_CarSelected : FSMState {
	
	[System.NonSerialized]public ShowRoomManager parent;

	private Vector3 defaultShowRoomButtonPosition;
	/// <summary>
	/// Keeps the button's height but moves it to x and z of 0; used when the upgrade button is
	/// hidden.
	/// </summary>
	private Vector3 zeroedShowRoomButtonPosition;
	
	private ShowRoomCar currentSelection;
	
	public ShowRoomManager_CarSelected(ShowRoomManager parent)
	{
		this.parent = parent;
		
		defaultShowRoomButtonPosition = parent.carDescription_ButtonShowRoom.transform.position;
		zeroedShowRoomButtonPosition = new Vector3(0, defaultShowRoomButtonPosition.y, 0);
		
		//subscribe events that exist in this state
		parent.onBackgroundTap.Add(this, OnBackgroundTap);
		parent.onCarTap.Add(this, OnCarTap);
		parent.onLeftArrow.Add(this, OnArrowLeft);
		parent.onRightArrow.Add(this, OnArrowRight);
		parent.onShowroomButton.Add(this, OnShowroomButton);
		parent.onBackButton.Add(this, OnBackButton);
	}
	
	static float animationTime = 0.3f;
	
	public override void OnEnter (object userData)
	{
		Debug.Log("State car selected");
		
		// userData must be the ShowRoomCar passed to PushState with this state.
		ShowRoomCar c = (ShowRoomCar) userData;
		currentSelection = c;
				
		parent.goCarDescription.SetActive(true);
		
		UpdateCarDescriptionUI();

		// zoom camera in on the car
		TweenOrthoSize.Begin(parent.carCamera.gameObject, animationTime, 0.4f);	
		
		Vector3 newPos = c.GetCenter() + parent.zoomedCameraOffset;
					
		newPos.y = Mathf.Clamp( newPos.y, -parent.cameraMaxYDisplacement, parent.cameraMaxYDisplacement);
		// y is clamped to within ±cameraMaxYDisplacement, then the whole position is scaled by
		// half of manualHeight. Example: with manualHeight 768, (1, 0.5, 0) becomes (384, 192, 0).
		TweenPosition.Begin(parent.carCamera.gameObject, animationTime, newPos * parent.carUIRoot.manualHeight /2f );
	} 
	
	public void UpdateCarDescriptionUI()
	{	
		// Without a car definition, the panel is hidden and none of the fields are filled.
		if(currentSelection.carDef==null)
		{
			parent.goCarDescription.SetActive(false);
			return;
		}

		string strCarName = currentSelection.spec.localizedCarName;
		
		string strCarDescription = currentSelection.spec.localizedDescription;

		parent.carDescription_Name.text = strCarName;

		if(!string.IsNullOrEmpty(strCarDescription))
		{
			// Details always start with the parking number in the form "(#3) ", followed by the
			// description when there is one.
			parent.carDescription_Details.text = "(#"+currentSelection.spec.parkingNumber+") " + strCarDescription;
		}
		else
		{
			parent.carDescription_Details.text = "(#"+currentSelection.spec.parkingNumber+") ";
		}
		
		// upgrade
		if(currentSelection.carDef.HasUpgrades() && currentSelection.carDef.HasUpgradeAvailable())
		{
			parent.carDescription_ButtonUpgrade.gameObject.SetActive(true);
			// The label shows the next level, so a car at upgrade level 2 reads 3.
			parent.carDescription_ButtonUpgrade.label.text = I2.Loc.ScriptLocalization.CollectorClub_ButtonUpgrade.Format(currentSelection.carDef.CurrentUpgradeLevel() + 1);
			
			// show room button stay where it is
			parent.carDescription_ButtonShowRoom.gameObject.SetActive(true);
			parent.carDescription_ButtonShowRoom.transform.position = defaultShowRoomButtonPosition;
		}
		else
		{
			parent.carDescription_ButtonUpgrade.gameObject.SetActive(false);
			
			// move showroom button to upgrade button
			parent.carDescription_ButtonShowRoom.gameObject.SetActive(true);
			parent.carDescription_ButtonShowRoom.transform.position = zeroedShowRoomButtonPosition;
		}
		
		// show room button and indicator
		if(currentSelection.carDef.pd.showroomStallNumber > 0)
		{
			parent.carDescription_Name.text += " " + I2.Loc.ScriptLocalization.CollectorClub_PostfixInShowroom;
			parent.carDescription_ButtonShowRoom.label.text = I2.Loc.ScriptLocalization.CollectorClub_ButtonShowroomRemove;
		}
		else
		{
			parent.carDescription_ButtonShowRoom.label.text = I2.Loc.ScriptLocalization.CollectorClub_ButtonSendToShowroom;
		}
	}
	
	public override void OnUpdate ()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			ReturnToPreviousState();
		}
	}
	
	public override void Reason ()
	{
	}
	
	public override void OnExit ()
	{
		parent.goCarDescription.SetActive(false);
		
		//restore camera
		TweenOrthoSize.Begin(parent.carCamera.gameObject, animationTime, 1);	
		TweenPosition.Begin(parent.carCamera.gameObject, animationTime, ShowRoomCameraController.GetDefaultPagePosition());
	}
	
	private void ReturnToPreviousState()
	{		
		parent.PopState();
	}
	
	public void OnBackgroundTap()
	{
		ReturnToPreviousState();
	}
	
	public void OnBackButton()
	{
		ReturnToPreviousState();
	}
	
	
	public void OnArrowRight()
	{
		if(currentSelection.location == ShowRoomCar.Location.InShowRoom)
			SelectNextCarInShowroom(1);
		else
			SelectNextCarInParking(1);
	}
	
	public void OnArrowLeft()
	{
		if(currentSelection.location == ShowRoomCar.Location.InShowRoom)
			SelectNextCarInShowroom(-1);
		else
			SelectNextCarInParking(-1);
	}
	
	/// <summary>
	/// Among parking cars, picks the smallest parking number above the current one when direction
	/// is positive, or the largest below it when negative. Example: current 5 with cars at 2, 4, 7
	/// and 9 gives 7 to the right and 4 to the left. With no match nothing changes; there is no
	/// wrap-around.
	/// </summary>
	public void SelectNextCarInParking(int direction)
	{
		ShowRoomCar[] cars = GameObject.FindObjectsOfType<ShowRoomCar>();
		
		ShowRoomCar selectedCar = null;
		
		int currentCarSlot = currentSelection.spec.parkingNumber; 
		
		foreach(ShowRoomCar c in cars)
		{
			if(c.location != ShowRoomCar.Location.Parking)
				continue;
			
			// slot greater than current
			if(direction > 0 && c.spec.parkingNumber > currentCarSlot)
			{
				if(selectedCar == null || c.spec.parkingNumber < selectedCar.spec.parkingNumber)
				{
					selectedCar = c;
					continue;
				}
			}
			
			// slot less than current
			if(direction < 0 && c.spec.parkingNumber < currentCarSlot)
			{
				if(selectedCar == null || c.spec.parkingNumber > selectedCar.spec.parkingNumber)
				{
					selectedCar = c;
				}
			}
		}
		
		if(selectedCar != null)
		{
			parent.PopState();
			// Popping and then pushing this same state reruns OnExit and OnEnter, so the camera
			// and panel follow the new car.
			parent.PushState(this, selectedCar);
		}
	}
	
	public void SelectNextCarInShowroom(int direction)
	{
	
		ShowRoomCar[] cars = GameObject.FindObjectsOfType<ShowRoomCar>();
		
		ShowRoomCar selectedCar = null;
		
		// Same search as for parking, but ordered by showroom stall number and limited to cars in
		// the showroom.
		int currentCarSlot = currentSelection.carDef.pd.showroomStallNumber; 
		
		foreach(ShowRoomCar c in cars)
		{
			if(c.location != ShowRoomCar.Location.InShowRoom)
				continue;
			
			// slot greater than current
			if(direction > 0 && c.carDef.pd.showroomStallNumber > currentCarSlot)
			{
				if(selectedCar == null || c.carDef.pd.showroomStallNumber < selectedCar.carDef.pd.showroomStallNumber)
				{
					selectedCar = c;
					continue;
				}
			}
			
			// slot less than current
			if(direction < 0 && c.carDef.pd.showroomStallNumber < currentCarSlot)
			{
				if(selectedCar == null || c.carDef.pd.showroomStallNumber > selectedCar.carDef.pd.showroomStallNumber)
				{
					selectedCar = c;
				}
			}
		}
		
		if(selectedCar != null)
		{
			parent.PopState();
			parent.PushState(this, selectedCar);
		}
	
	}
	
	
	
	
	public void OnCarTap(ShowRoomCar car)
	{
		// Even a tap on the already selected car re-enters the state.
		parent.PopState();
		parent.PushState(this, car);
	}	
	
	// showroom toggle
	public void OnShowroomButton()
	{
		if(currentSelection == null)
			return;
	
		if(!(currentSelection.carDef.isInShowRoom))
		{
			// new car, we can move it if we have space
			if(CarDefinitionMaster.SpaceLeftInShowroom())
			{
				// we have space so just move it
				CarDefinitionMaster.MoveToShowroom(currentSelection.carDef);
				ShowroomMessage.ShowMessage(I2.Loc.ScriptLocalization.CollectorClub_MessageAdded);
			}
			else
			{
				// no space hide "car" description window
				parent.goCarDescription.SetActive(false);
				// The panel stays hidden while the dialog is open; OnReplaceDialogCompleted shows
				// it again.
				DialogSelectShowroomCar.Show(OnReplaceDialogCompleted);
			}

		}
		else
		{
			// remove from showroom
			CarDefinitionMaster.RemoveFromShowroom(currentSelection.carDef);
			
			// When the selected car stands in the showroom itself, removing it also leaves this
			// state.
			if(currentSelection.location == ShowRoomCar.Location.InShowRoom)
				parent.PopState();
				
			ShowroomMessage.ShowMessage(I2.Loc.ScriptLocalization.CollectorClub_MessageRemoved);
		}
		
		// Both branches end here so the showroom layout, the name suffix and the button label
		// reflect the new membership.
		parent.UpdateCarsInShowroom();
		UpdateCarDescriptionUI();
	}
	
	
	private void OnReplaceDialogCompleted(DialogResponse response, CarDefinition selectedCar)
	{				
		// restore "car" description window
		parent.goCarDescription.SetActive(true);
		
		if(selectedCar != null)
		{
			// dialog ok
			CarDefinitionMaster.RemoveFromShowroom(selectedCar);
			CarDefinitionMaster.MoveToShowroom(currentSelection.carDef);
			
			ShowroomMessage.ShowMessage(I2.Loc.ScriptLocalization.CollectorClub_MessageReplaced);
		}
		
		parent.UpdateCarsInShowroom();
		UpdateCarDescriptionUI();
	}
	
}

/*
 * Idle state of the showroom. Entering it hides the description panel. Arrow presses and
 * background swipes change the camera page and push the scrolling state, while a car tap pushes
 * the car-selected state with that car. Back and Escape call the parent's GoBack.
 */
using UnityEngine;

[System.Serializable]
public class ShowRoomManager_Default : FSMState {
	[System.NonSerialized] public ShowRoomManager parent;

	public ShowRoomManager_Default(ShowRoomManager parent)
	{
		this.parent = parent;
		
		parent.onLeftArrow.Add(this, OnLeftArrow);
		parent.onRightArrow.Add(this, OnRightArrow);
		parent.onCarTap.Add(this, OnCarTap);
		parent.onBackgroundSwipe.Add(this, OnBackgroundSwipe);
		parent.onBackButton.Add(this, OnBackButton);
	}

	public override void OnEnter ()
	{
		parent.goCarDescription.SetActive(false);	
	}
	
	public override void OnUpdate ()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			parent.GoBack();
		}
	}
	
	public override void Reason ()
	{	
	}
	
	public override void OnExit ()
	{
	}
	
	public void OnBackgroundSwipe(int dir)
	{
		// A positive direction goes to the next page; zero or negative goes to the previous one.
		if(dir > 0)
			ShowRoomCameraController.NextPage();
		else
		 	ShowRoomCameraController.PreviousPage();

		parent.PushState(parent.stateScrolling);
	}
	
	public void OnCarTap(ShowRoomCar car)
	{
		parent.PushState(parent.stateCarSelected, car);
	}
	
	public void OnLeftArrow()
	{
		ShowRoomCameraController.PreviousPage();
		parent.PushState(parent.stateScrolling);
	}
	
	public void OnRightArrow()
	{
		ShowRoomCameraController.NextPage();
		parent.PushState(parent.stateScrolling);
	}
	
	public void OnBackButton()
	{
		parent.GoBack();
	}
}

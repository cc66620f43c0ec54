using UnityEngine;

/// <summary>
/// Pushed on each page change; takes no input and pops itself once the camera reaches the page.
/// </summary>
[System.Serializable]
public class ShowRoomManager_Scrolling : FSMState {
	[System.NonSerialized] public ShowRoomManager parent;

	public ShowRoomManager_Scrolling(ShowRoomManager parent)
	{
		this.parent = parent;
	}

	public override void Reason ()
	{
		if(!ShowRoomCameraController.IsMoving())
			parent.PopState();
	}
}

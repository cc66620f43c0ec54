/*
 * Registers itself as NGUI's generic event handler on Start so it receives drag and press events.
 * A drag whose total horizontal world-size distance exceeds threshold triggers an arrow, with a
 * leftward drag meaning right. Releasing a press that began on this object reports a background
 * tap.
 */
using UnityEngine;

public class ShowroomNGUIInput : MonoBehaviour {
	
	public UIRoot root;
	
	public float threshold;

	// Use this for initialization
	void Start () {
		UICamera.genericEventHandler = gameObject;
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	void OnDrag(Vector2 delta)
	{
		float deltaDragX = CameraUtil.ScreenSizeToWorldSize(UICamera.currentCamera, UICamera.currentTouch.totalDelta.x);
		
		// totalDelta covers the whole drag, so once past the threshold every further drag event
		// triggers the arrow again.
		if(Mathf.Abs(deltaDragX) > threshold)
		{
			if(deltaDragX < 0)
				ShowRoomManager.ins.OnArrowRight();
			else
				ShowRoomManager.ins.OnArrowLeft();
		}
		
		
	}
	
	void OnPress(bool isDown)
	{
		if(!isDown)
		{
			if(UICamera.currentTouch.pressed.GetInstanceID() == gameObject.GetInstanceID())
			{
				ShowRoomManager.ins.OnBackgroundTap();
			}
		}
	}
	
}

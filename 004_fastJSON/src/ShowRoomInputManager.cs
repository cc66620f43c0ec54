/*
 * Publishes itself as the static instance on Awake; once a background press has been seen, it logs
 * the current touch's total drag delta every frame.
 */
using UnityEngine;

public class ShowRoomInputManager : MonoBehaviour {
	
	public static ShowRoomInputManager i;
	
	public UICamera uiCamera;
	
	public float threshold;
	
	private bool mouseDown;

	void Awake()
	{
		i = this;
	}
		
	public void OnBackgroundPress()
	{
		mouseDown = true;
	}
	
	public void OnBackgroundRelease()
	{
	}
	
	// Update is called once per frame
	void Update () {
	
		if(mouseDown)
		{
			Debug.Log(UICamera.currentTouch.totalDelta);
		}
	}
	
}

using UnityEngine;

/// <summary>
/// Camera over the challenge pages. Eases toward tweenTarget; while a finger drags it follows the
/// finger, and on release a drag past dragThreshold turns the page, else it springs back.
/// </summary>
public class UIMissionListCamera : MonoBehaviour {

	public Vector3 tweenTarget;
	public float speed = 8f;
	public float dragThreshold = 150f;

	private float dragX;

	void Start()
	{
		// Receives every NGUI drag and press, whichever tile the finger is on.
		UICamera.genericEventHandler = gameObject;
	}

	void Update()
	{
		Vector3 target = tweenTarget;
		target.x -= dragX;
		transform.localPosition = Vector3.Lerp(transform.localPosition, target, Mathf.Min(1f, Time.deltaTime * speed));
	}

	void OnDrag(Vector2 delta)
	{
		// Screen pixels to UI units: the UI is 768 units high.
		dragX = UICamera.currentTouch.totalDelta.x * 768f / Screen.height;
	}

	void OnPress(bool isDown)
	{
		if(!isDown)
		{
			// Dragging left shows the next page.
			if(dragX < -dragThreshold)
				ChallengeTilesLoader.MoveList(1);
			else if(dragX > dragThreshold)
				ChallengeTilesLoader.MoveList(-1);
		}
		dragX = 0;
	}
}

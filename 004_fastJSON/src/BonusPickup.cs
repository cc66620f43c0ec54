/*
 * Turns a pooled object into a tappable power-up box. Init must run first: it finds the sprite and
 * poof children, picks the frame from the bonus type and hooks up the press handler and the
 * end-of-road hook. A first press reports the pickup through the callback, shows the poof and
 * pools the object after half a second. Reaching the road's end pools it at once.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Bonus pickup. This is the little box that gives you the power-ups
/// </summary>
public class BonusPickup : MonoBehaviour
{
	private Transform poof;
	private Transform sprite;
	/// <summary>
	/// Stops a second press from starting the pickup again; Init clears it so a reused pooled box
	/// can be picked up.
	/// </summary>
	private bool pickedup;
	public BonusType type;
	private BonusPickupCallback callback;

	void Start ()
	{
	}

	public void Init (BonusType type, BonusPickupCallback pickupCallback)
	{
		this.type = type;
		callback = pickupCallback;
		sprite = transform.Find("sprite");
		sprite.GetComponent<PackedSprite>().SetFrame((int)type, 0);
		AnimateScale animma = AnimateScale.Do(sprite.gameObject, EZAnimation.ANIM_MODE.FromTo, 
				                                               new Vector3(0.9f, 0.9f, 1), 
				                                               new Vector3(1.15f, 1.15f, 1), 
				                                               EZAnimation.linear, -1, 0, null, null);
		animma.pingPong = true;
		GetComponent<UIButtonBase>().SetInputDelegate(InputDelegate);
		GetComponent<RoadSegmentMover>().onEndOfSegments = OnEndOfRoad;
		poof = transform.Find("poof");
		sprite.gameObject.SetActive(true);
		poof.gameObject.SetActive(false);
		pickedup = false;
	}

	private void InputDelegate (ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && !pickedup) {
			pickedup = true;
			StartCoroutine (PlayPickedAnim());
		}
	}

	IEnumerator PlayPickedAnim ()
	{	
		callback(this);
		poof.gameObject.SetActive(true);
		GetComponent<RoadSegmentMover>().ClearSegment();
		yield return new WaitForSeconds(0.5f);
		OnEndOfRoad();
	}

	public void OnEndOfRoad ()
	{
		ObjectPool.instance.PoolObject(gameObject);
	}
}

/*
 * Coroutine that slides a timer in from the left edge over 0.3 s, then pops the time-up text and
 * hides after 1.2 s. Awake sets the static instance that Hide relies on, and Start hides the
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TimeUpAnimation : MonoBehaviour {

	public static TimeUpAnimation ins;
	
	public GameObject timeUpTimer;
	public GameObject timeUpText;


	void Awake () {
		ins  = this;
	}

	void Start () {
		Hide();
		gameObject.SetActive(false);
	}

	public IEnumerator Animate() {
		gameObject.SetActive(true);
		timeUpText.SetActive(false);
		timeUpTimer.SetActive(true);
		AnimatePosition.Do(timeUpTimer,EZAnimation.ANIM_MODE.FromTo, new Vector3(-MenuGameManager.SCREEN_WIDTH,0,0), new Vector3(0,0,0), EZAnimation.linear, 0.3f);
		yield return new WaitForSeconds(0.3f);
		timeUpText.SetActive(true);
		PunchScale.Do(timeUpText, Vector3.one*2, 1.2f);
		yield return new WaitForSeconds(1.2f);
		Hide();
	}
	
	public static void Hide () {
		ins.gameObject.SetActive(false);
	}
}

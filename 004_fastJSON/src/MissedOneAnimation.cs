/*
 * Coroutine that drives a car in from the left edge to the centre in 0.6 s, sends it off to the
 * right while a cloud and text pop up, then hides after 0.6 s. Awake sets the static instance and
 * hides at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissedOneAnimation : MonoBehaviour {

	public static MissedOneAnimation ins;
	
	public GameObject car;
	public GameObject cloud;
	public GameObject text;




	void Awake () {
		ins  = this;
		Hide();
	}

	public IEnumerator Animate() {
		gameObject.SetActive(true);
		cloud.SetActive(false);
		text.SetActive(false);
		car.SetActive(true);
		AnimatePosition.Do(car,EZAnimation.ANIM_MODE.FromTo, new Vector3(-MenuGameManager.SCREEN_WIDTH,0,0), new Vector3(0,0,0), EZAnimation.linear, 0.6f );
		yield return new WaitForSeconds(0.6f);
		AnimatePosition.Do(car,EZAnimation.ANIM_MODE.To, new Vector3(MenuGameManager.SCREEN_WIDTH,0,0), EZAnimation.linear, 0.4f );
		cloud.SetActive(true);
		text.SetActive(true);
		PunchScale.Do(text, Vector3.one*2, 1.5f);
		yield return new WaitForSeconds(0.6f);
		Hide();
	}
	
	public static void Hide () {
		ins.gameObject.SetActive(false);
	}

}

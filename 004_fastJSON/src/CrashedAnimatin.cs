/*
 * Plays a crash sequence as a coroutine the caller must start: two cars drive in from opposite
 * screen edges, an explosion pops, then text pops, and the object hides itself. Awake sets the
 * static instance that Hide uses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CrashedAnimatin : MonoBehaviour {

	public static CrashedAnimatin ins;
	
	public GameObject leftCar;
	public GameObject rightCar;
	public GameObject explosion;
	public GameObject text;
	public float driveTime = 0.35f;
	public float punchScale = 1.6f;



	void Awake () {
		ins  = this;
	}

	void Start() {
		Hide();
	}

	public IEnumerator Animate() {
		gameObject.SetActive(true);
		leftCar.SetActive(true);
		rightCar.SetActive(true);
		explosion.SetActive(false);
		text.SetActive(false);
		// The end point is each car's current local position, so the cars stop where they sit in
		// the scene.
		AnimatePosition.Do(leftCar,EZAnimation.ANIM_MODE.FromTo, new Vector3(-MenuGameManager.SCREEN_WIDTH,0,0), leftCar.transform.localPosition, EZAnimation.linear, driveTime);
		AnimatePosition.Do(rightCar,EZAnimation.ANIM_MODE.FromTo, new Vector3(MenuGameManager.SCREEN_WIDTH,0,0), rightCar.transform.localPosition, EZAnimation.linear, driveTime);
		yield return new WaitForSeconds(driveTime);
		explosion.gameObject.SetActive(true);
		PunchScale.Do(explosion, Vector3.one*punchScale, 1);
		yield return new WaitForSeconds(0.4f);
		text.SetActive(true);
		PunchScale.Do(text, Vector3.one*punchScale, 1.5f);
		yield return new WaitForSeconds(0.85f);
		Hide();
	}

	public static void Hide () {
		ins.gameObject.SetActive(false);
	}

}

/*
 * Shows a pulsing countdown label when the score is one to five points from the goal. Each new
 * number is animated once and hidden after ANIM_TIME.
 */
using UnityEngine;
using System.Collections;

public class CountdownManager : MonoBehaviour {

	const float ANIM_TIME = 0.3f;
	static CountdownManager ins;

	public UILabel text;

	/// <summary>
	/// Last number animated, so ScoreUpdate skips repeats; two updates that both leave 3 to go
	/// animate only once.
	/// </summary>
	static int lastValue = -1;

	void Awake(){
		ins = this;
	}

	Vector3 origScale;

	void Start() {
		origScale = this.transform.localScale;
		Hide ();
	}

	void Update () {

	}

	public static void ScoreUpdate(int score, int scoreGoal){
		int counter = scoreGoal - score;
		// Score 96 of goal 100 gives counter 4, which is shown; score 90 gives 10, and nothing
		// happens.
		if(counter > 0 && counter <= 5){
			if(counter != lastValue){
				ins.Show();
				// The earlier count's hide would cut the new one short.
				ins.StopAllCoroutines();
				ins.StartCoroutine (ins.AnimCounter (counter));
			}
		}
	}

	IEnumerator AnimCounter(int value){
		lastValue = value;
		text.text = string.Empty + value;
		transform.localScale = origScale;
		AnimateScale.Do (this.gameObject, EZAnimation.ANIM_MODE.To, Vector3.one, new EZAnimation.Interpolator (EZAnimation.linear), ANIM_TIME);
		yield return new WaitForSeconds (ANIM_TIME);
		Hide ();
	}

	void Hide(){
		text.gameObject.SetActive (false);
	}

	void Show(){
		text.gameObject.SetActive (true);
		text.GetComponent<TweenColor>().enabled = true;
		text.GetComponent<TweenColor>().Reset();
	}
}

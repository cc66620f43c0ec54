/*
 * Counts interactions with crashed cars. When the count reaches triggerTarget, it pauses the
 * simulation and shows a tip dialog whose response resumes it.
 */
using UnityEngine;

public class BadSwipeManager : MonoBehaviour {
	public static BadSwipeManager ins;
	int badSwipeCount;

	public int triggerTarget = 7;

	void Awake(){
		ins = this;
	}

	void Start(){
		if(GameSetup.IsSave()){
			this.enabled = false;
		}
	}

	static DialogResponseDelegate mf;

	public void OnCrashedInteraction(){
		badSwipeCount ++;
		if(badSwipeCount >= triggerTarget){
			badSwipeCount = 0;
			// Doubling spaces out repeat tips: from 7, tips follow after 7, then 14 more, then 28
			// more.
			triggerTarget *= 2;
			SceneGameManager.i.PauseSimulation ();
			DialogHelper.ShowDialog ("main", new string[]{
				"Tip: You can only control cars that are not crashed.",
				"OK",
				string.Empty
			}, DialogType.ALERT, delegate(DialogResponse response) {
				SceneGameManager.i.ResumeSimulation ();
			}, false, -1);
		}
	}
}

using UnityEngine;
using System.Collections.Generic;

public class WorldPanel : MonoBehaviour {
	
	/// <summary>
	/// A static registry; each panel leaves it when it is destroyed, e.g. with its scene.
	/// </summary>
	private static List<WorldPanel> worlds = new List<WorldPanel>();
	
	public int id;
	public UILabel labelCompletion;
	
	private List<Challenge> worldChallenges;

	void Awake(){
		worlds.Add(this);
	}
	
	void OnDestroy(){
		worlds.Remove(this);
	}
	
	void Start () {
		worldChallenges = ChallengeMaster.GetChallengesByWorld(id);
	}
	
	/* ~~~ CALLBACKS ~~~ */
	
	private void OnWorldPlayButton(){
		MenuGameManager.i.OnWorldSelected(id);
	}
	
	/* ~~~ SETTERS ~~~ */
	
	public static void UpdateWorlds(){
		foreach(WorldPanel w in worlds){
			w.UpdatePanel();
		}
	}
	
	private void UpdatePanel(){
		int numCompleted = 0;
		
		foreach(Challenge c in worldChallenges){
			// A challenge counts as completed once the best score reaches the first goal, e.g.
			// "3/10".
			if(c.mpd.bestScore >= c.data.goals[0]){
				numCompleted++;
			}
		}
		
		// Requires Start to have run, or worldChallenges is null.
		labelCompletion.text = numCompleted + "/" + worldChallenges.Count;
	}
}

/*
 * Posts level scores to Amazon GameCircle leaderboards and opens their overlay. Awake maps each
 * level to a leaderboard name and finds or adds a GameCircleManager. PostScore builds the
 * leaderboard id from level and mode, and subscribes result handlers that remove themselves when a
 * submission reports back.
 */
using UnityEngine;

public class AmazonLeaderboards : MonoBehaviour, ILeaderboard {
	
	private GameCircleManager gameCircle;
	/// <summary>
	/// Only levels added in Awake can post; PostScore ignores any other level.
	/// </summary>
	private System.Collections.Generic.Dictionary<LevelData.Level, string> leaderboardIds;
	
	void Awake(){
		leaderboardIds = new System.Collections.Generic.Dictionary<LevelData.Level, string>(); 
		leaderboardIds.Add(LevelData.Level.Downtown, "downtown");
		leaderboardIds.Add(LevelData.Level.Freeway, "freeway");
        leaderboardIds.Add(LevelData.Level.Interchange, "interchange");
        leaderboardIds.Add(LevelData.Level.Mainstreet, "mainstreet");
        leaderboardIds.Add(LevelData.Level.NewYork, "newyork");
        leaderboardIds.Add(LevelData.Level.Rio, "rio");
        leaderboardIds.Add(LevelData.Level.River, "river");
        leaderboardIds.Add(LevelData.Level.Roundabout, "roundabout");
        leaderboardIds.Add(LevelData.Level.SanFrancisco, "sanfrancisco");
		
		
		// Reuses a GameCircleManager already in the scene and adds one to this object only when
		// none is found.
		GameCircleManager gameCircleMngr = (GameCircleManager) FindObjectOfType(typeof(GameCircleManager));
		
		if (gameCircleMngr == null){	//create a new one
			gameCircle = gameObject.AddComponent<GameCircleManager>();
		}
		else{	//there is one already
			gameCircle = gameCircleMngr;
		}
	}

	
	
	public void ShowLeaderboard() {
		if (AGSClient.IsServiceReady()) {
			AGSLeaderboardsClient.ShowLeaderboardsOverlay();
		}
	}
	
	public void PostScore(LevelData.Level map, ChallengeType mode, int score) {
		
		// Both checks return before subscribing, so skipped posts leave no handlers attached.
		if(leaderboardIds.ContainsKey(map) == false) return;
		
		// ignore if service is not ready
		if(AGSClient.IsServiceReady() == false) return;
		
		// Subscribed on each submission; each result handler removes one subscription of each
		// event.
		AGSLeaderboardsClient.SubmitScoreSucceededEvent += submitScoreSucceeded;
		AGSLeaderboardsClient.SubmitScoreFailedEvent += submitScoreFailed;
		
		
		// Example: Rio with Survival gives "rio-survival", while a mode missing from the switch
		// leaves "rio-".
		string leaderboardId = leaderboardIds[map];
		leaderboardId += "-";
		
		switch (mode){
		case ChallengeType.Assassin:
			leaderboardId += "assassin";
			break;
		case ChallengeType.Crash:
			leaderboardId += "crash";
			break;
		case ChallengeType.Save:
			leaderboardId += "save";
			break;
		case ChallengeType.Survival:
			leaderboardId += "survival";
			break;
		}
		
		AGSLeaderboardsClient.SubmitScore(leaderboardId, score);
		
	}

	private void submitScoreSucceeded (string leaderboardId)
	{
		Debug.Log("Submit score success");
		AGSLeaderboardsClient.SubmitScoreSucceededEvent -= submitScoreSucceeded;
		AGSLeaderboardsClient.SubmitScoreFailedEvent -= submitScoreFailed;
	}
	
	/// <summary>
	/// Overload matching the single-argument failure event; it forwards to the two-argument version
	/// with a fixed message.
	/// </summary>
	private void submitScoreFailed (string leaderboardId) {
		submitScoreFailed (leaderboardId, "Bad call from the amazon client - no error available");
	}
	
	private void submitScoreFailed (string leaderboardId, string error) {
		Debug.Log("Submit score failed: " + leaderboardId + ". Error: " + error);
		AGSLeaderboardsClient.SubmitScoreSucceededEvent -= submitScoreSucceeded;
		AGSLeaderboardsClient.SubmitScoreFailedEvent -= submitScoreFailed;
	}
	
}

/*
 * Static facade over a single leaderboard backend; only the Amazon store gets one, added in Awake,
 * and otherwise both calls do nothing.
 */
using UnityEngine;


public class LeaderboardManager : MonoBehaviour {

	private ILeaderboard leaderboard;
	private static LeaderboardManager ins;

	void Awake(){
		ins = this;
		
		
		if (AppSettings.Store == AppSettings.StoreProviders.Amazon){
			leaderboard = gameObject.AddComponent<AmazonLeaderboards>();
		}
		// Kept across scene loads so the static instance stays valid.
		DontDestroyOnLoad(this);
	}

	public static void ShowLeaderboards(){
		if (ins == null || ins.leaderboard == null)
			return;

		ins.leaderboard.ShowLeaderboard();
	}

	public static void PostScore(LevelData.Level map, ChallengeType gameMode, int score){
		if (ins == null || ins.leaderboard == null)
			return;

		ins.leaderboard.PostScore(map, gameMode, score);
	}
}

// Stand-in for Amazon GameCircle's AGSLeaderboardsClient: prints each call; a submitted score is answered on the next
// frame, succeeded when the service is ready, else failed.
using System;
using UnityEngine;

public static class AGSLeaderboardsClient
{
	public static event Action<string> SubmitScoreSucceededEvent;
	public static event Action<string, string> SubmitScoreFailedEvent;

	public static void ShowLeaderboardsOverlay()
	{
		Debug.Log("GameCircle: ShowLeaderboardsOverlay");
	}

	public static void SubmitScore(string leaderboardId, long score)
	{
		Debug.Log("GameCircle: SubmitScore " + leaderboardId + " " + score);
		NextFrame.Run(() => {
			if (AGSClient.IsServiceReady())
			{
				if (SubmitScoreSucceededEvent != null)
					SubmitScoreSucceededEvent(leaderboardId);
			}
			else if (SubmitScoreFailedEvent != null)
				SubmitScoreFailedEvent(leaderboardId, "service not ready");
		});
	}
}

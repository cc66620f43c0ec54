/// <summary>
/// Leaderboard service that opens the board and posts a score per map and challenge type.
/// </summary>
public interface ILeaderboard {
	void ShowLeaderboard();
	void PostScore(LevelData.Level map, ChallengeType mode, int score);
}

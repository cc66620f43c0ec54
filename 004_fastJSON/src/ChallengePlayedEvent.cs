/// <summary>
/// Analytics event recording one challenge play: outcome, score, stars, coins and item usage.
/// </summary>
public class ChallengePlayedEvent : AnalyticsEvent {
	public string challengeId;
	public bool won;
	public int coinsEarned;
	public int doubleTapUsed;
	public int insuranceUsed;
	public int score;
	public int starsEarned;
	public int attempts;
}

/// <summary>
/// Analytics record of an unlimited game: challenge id, coins earned and two use counts.
/// </summary>
public class UnlimitedPlayedEvent : AnalyticsEvent {
	public string challengeId;
	public int coinsEarned;
	public int doubleTapUsed;
	public int insuranceUsed;
}

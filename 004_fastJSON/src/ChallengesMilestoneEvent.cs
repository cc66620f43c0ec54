/// <summary>
/// Analytics event reporting running totals of challenges played, completed and failed.
/// </summary>
public class ChallengesMilestoneEvent : AnalyticsEvent {
	public int challengesCompleted;
	public int challengesFailed;
	public int challengesPlayed;
}

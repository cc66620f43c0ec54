/// <summary>
/// Analytics event carrying the total coins the player has earned so far.
/// </summary>
public class CoinsEarnedMilestoneEvent : AnalyticsEvent {
	public int totalCoinsEarned;
}

/// <summary>
/// Analytics event carrying the total coins the player has spent so far.
/// </summary>
public class CoinsSpentMilestoneEvent : AnalyticsEvent {
	public int totalCoinsSpent;
}

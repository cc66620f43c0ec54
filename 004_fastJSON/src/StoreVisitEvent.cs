/// <summary>
/// Analytics record of a store visit, with its counters and flags.
/// </summary>
public class StoreVisitEvent : AnalyticsEvent {
	public int challengesCompleted;
	public bool firstVisit;
	public bool iapList;
	public string inChallenge;
}

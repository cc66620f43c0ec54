/// <summary>
/// Analytics event for a completed challenge, flagging whether it happened in the first session.
/// </summary>
public class ChallengeCompletedEvent : AnalyticsEvent {
	public string challengeId;
	public bool firstSession;
}

/// <summary>
/// Analytics event naming a monetization action together with its integer value.
/// </summary>
public class MonetizationEvent : AnalyticsEvent {
	public string action;
	public int value;
}

/// <summary>
/// Payload with no data, raised for the new player, session and daily active events.
/// </summary>
public class AnalyticsEvent : System.EventArgs {
}

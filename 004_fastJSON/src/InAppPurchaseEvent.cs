/// <summary>
/// Analytics event for one purchase: item, value, store, order, transaction and the current
/// challenge.
/// </summary>
public class InAppPurchaseEvent : AnalyticsEvent {
	public string iapId;
	public float value;
	public string inChallenge;
	public string store;
	public int purchaseOrder;
	public string transactionId;
}

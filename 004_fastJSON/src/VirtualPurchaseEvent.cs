/// <summary>
/// Analytics record of one in-game purchase: item, price, challenge and purchase order.
/// </summary>
public class VirtualPurchaseEvent : AnalyticsEvent {
	public string itemId;
	public int itemPrice;
	public string inChallenge;
	public int purchaseOrder;
}

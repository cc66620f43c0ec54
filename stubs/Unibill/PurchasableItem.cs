// Stand-in for Unibill's PurchasableItem: one catalogue entry as read from the "unibillInventory" resource.
public class PurchasableItem
{
	public string Id { get; private set; }
	public string name { get; private set; }
	public string localizedTitle { get; private set; }
	public string localizedDescription { get; private set; }
	public string localizedPriceString { get; private set; }

	internal PurchasableItem(string id, string name, string title, string description, string price)
	{
		Id = id;
		this.name = name;
		localizedTitle = title;
		localizedDescription = description;
		localizedPriceString = price;
	}
}

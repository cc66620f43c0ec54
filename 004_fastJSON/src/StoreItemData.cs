public class StoreItemData
{
	public string storeItemId;
	public string name;
	/// <summary>
	/// May hold __WORLD__ and __CHALLENGE__, replaced on unlock-challenge tiles.
	/// </summary>
	public string description;
	public int price;
	public bool consumable;
	public string spriteName;
	public StoreItemType type;
	public string category;
	/// <summary>
	/// The item (RESOURCE) or car (CAR) sold, and the item this one upgrades.
	/// </summary>
	public string itemId;
	public string carId;
	public string parentId;

	public string id
	{
		get { return storeItemId; }
	}
}

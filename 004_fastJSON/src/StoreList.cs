using System.Collections.Generic;

/// <summary>
/// The entries of one store tab: store item or IAP ids, in display order.
/// </summary>
public class StoreList
{
	public int storeListId;
	public List<string> items;
}

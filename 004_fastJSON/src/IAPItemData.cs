using System.Collections.Generic;
using System;
using Newtonsoft.Json;
using UnityEngine;

public class IAPItemData
{
	public string iapItemId;
	public bool consumable;
	public Dictionary<string, int> items;
	public string spriteName;
	/// <summary>
	/// Must be unique; it identifies the purchase in code and in the store.
	/// </summary>
	public string unibillItemId;	//MUST be unique, it's how we identify the iap item uniquely in code and in the store 
	public string ownedCountItemId;	//can be set to null: if not null, this id will be used as a counter for item ownership count
	public float price; //price is set here in client-side because it is platform specific

	private Dictionary<Item, int> _itemsList;


	/// <summary>
	/// Resolved once and cached; later changes to items are not picked up.
	/// </summary>
	public Dictionary<Item, int> GetItemsList()
	{
		if(_itemsList == null)
		{
			_itemsList = new Dictionary<Item,int>();
			//fill in
			try
			{
				foreach(string itemId in items.Keys)
				{
					Item i = ItemMaster.GetItemById(itemId);
					if(i == null)
					{
						Debug.Log ( "Item undefined: " + itemId );
						AnalyticsComponent.Monetization ( "error-item-undefined-" + iapItemId, 0 );
						// Unknown item ids are logged and reported, then skipped so the remaining
						// items still resolve.
						continue;
					}
					_itemsList.Add(i, items[itemId]);
				}
			}
			catch(Exception e)
			{
				Debug.Log("cannot parse IAPItemData items");
				Debug.Log("items: "+items);
				Debug.Log(e.Message);
				Debug.Log(e.StackTrace);
			}
		}
		
		return _itemsList;
	}
}

using System.Collections.Generic;

/// <summary>
/// A store entry selling an Item; its upgrades are its children, bought in order after it.
/// Entries with no item (special actions) are unlocked and never owned.
/// </summary>
public class StoreItem
{
	public StoreItemData data;
	public Item item;
	public CarDefinition car;
	public List<StoreItem> children = new List<StoreItem>();

	public StoreItem(StoreItemData data)
	{
		this.data = data;
		if (!string.IsNullOrEmpty(data.itemId))
			item = ItemMaster.GetItemById(data.itemId);
	}

	public string id
	{
		get { return data.storeItemId; }
	}

	public virtual bool unlocked
	{
		get { return item == null || item.unlocked; }
	}

	public virtual bool owned
	{
		get { return item != null && item.owned; }
	}

	public virtual void AddToPlayer()
	{
		if (item == null) return;
		item.Unlock(false);
		item.pd.Add(1);
	}

	/// <summary>
	/// The next step to buy: this one if consumable or not owned, else the first child not owned;
	/// null when fully upgraded.
	/// </summary>
	public StoreItem GetFirstNotOwned()
	{
		if (data.consumable || !owned) return this;
		foreach (StoreItem child in children)
		{
			if (!child.owned) return child;
		}
		return null;
	}

	public int CountOwnedChildren()
	{
		int n = 0;
		foreach (StoreItem child in children)
		{
			if (child.owned) n++;
		}
		return n;
	}

	public virtual bool IsValid()
	{
		return item != null || string.IsNullOrEmpty(data.itemId);
	}
}

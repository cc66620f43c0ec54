using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class StoreItemMaster
{
	static string ResourcePath = "Data/store_items";
	static string SavedDataPath = Path.Combine(Application.persistentDataPath, "store_items.txt");

	static Dictionary<string, StoreItem> dicStoreItems = new Dictionary<string, StoreItem>();
	static List<StoreItem> mainItems = new List<StoreItem>();

	/// <summary>
	/// The entries that are not upgrades of another.
	/// </summary>
	public static IEnumerable<StoreItem> storeItems
	{
		get { return mainItems; }
	}

	/// <summary>
	/// Call after ItemMaster and CarDefinitionMaster.
	/// </summary>
	public static void Init(bool forceUpdate)
	{
		string json = string.Empty;
		if (File.Exists(SavedDataPath))
		{
			using (StreamReader reader = File.OpenText(SavedDataPath))
				json = reader.ReadToEnd();
			Debug.Log("STORE ITEMS: Read from saved version instead of resources.");
		}
		else
		{
			json = (Resources.Load(ResourcePath) as TextAsset).text;
		}

		LoadFromJSON(json);
	}

	public static void LoadFromJSON(string json)
	{
		dicStoreItems.Clear();
		mainItems.Clear();
		List<StoreItem> all = new List<StoreItem>();
		foreach (StoreItemData d in SolvaRaJSON.ToObject<List<StoreItemData>>(json))
		{
			StoreItem si = d.type == StoreItemType.CAR ? new StoreItem_ForCar(d) : new StoreItem(d);
			dicStoreItems.Add(d.storeItemId, si);
			all.Add(si);
		}

		// Upgrades follow their parent in the order of the data.
		foreach (StoreItem si in all)
		{
			StoreItem parent;
			if (!string.IsNullOrEmpty(si.data.parentId) && dicStoreItems.TryGetValue(si.data.parentId, out parent))
				parent.children.Add(si);
			else
				mainItems.Add(si);
		}
		Debug.Log("STORE ITEMS Loaded: " + all.Count + " items");
	}

	public static StoreItem GetStoreItemById(string id)
	{
		StoreItem si;
		dicStoreItems.TryGetValue(id, out si);
		return si;
	}

	public static List<StoreItem> GetUnlockedStoreItems()
	{
		return mainItems.FindAll(it => it.unlocked && it.IsValid());
	}

	/// <summary>
	/// Counts the goods (items and cars) whose next step is unlocked and affordable with this cash.
	/// </summary>
	public static int GetNumberOfPurchasableItems(int cash)
	{
		int n = 0;
		foreach (StoreItem si in mainItems)
		{
			if (si.item == null && si.car == null) continue;
			StoreItem next = si.GetFirstNotOwned();
			if (next != null && next.unlocked && next.data.price <= cash)
				n++;
		}
		return n;
	}
}

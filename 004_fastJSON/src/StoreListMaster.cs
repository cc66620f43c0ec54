/*
 * Loads the store tab lists from JSON and looks lists up by id. A copy saved in the persistent
 * data folder is used instead of the bundled resource when one exists.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class StoreListMaster
{
	static string ResourcePath = "Data/store_lists";
	static string SavedDataPath = Path.Combine(Application.persistentDataPath, "store_lists.txt");

	static List<StoreList> storeLists = new List<StoreList>();

	public static void Init(bool forceUpdate)
	{
		string json = string.Empty;
		if (File.Exists(SavedDataPath))
		{
			using (StreamReader reader = File.OpenText(SavedDataPath))
				json = reader.ReadToEnd();
			Debug.Log("STORE LISTS: Read from saved version instead of resources.");
		}
		else
		{
			json = (Resources.Load(ResourcePath) as TextAsset).text;
		}

		LoadFromJSON(json);
	}

	public static void LoadFromJSON(string json)
	{
		storeLists = SolvaRaJSON.ToObject<List<StoreList>>(json);
	}

	public static StoreList GetStoreList(int storeListId)
	{
		// Returns null for an unknown id; with duplicate ids the first list wins.
		return storeLists.Find(it => it.storeListId == storeListId);
	}
}

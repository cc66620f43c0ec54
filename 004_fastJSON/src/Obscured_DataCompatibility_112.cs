/*
 * Migrates player progress stored under older per-field prefs keys into the current challenge, IAP
 * and item records. Each Has check is true only while the old key exists and its "convertedTo1.2"
 * marker does not. Each Update copies the old values and then writes that marker, so a record is
 * migrated once. IAPItem112 and its data types mirror the older JSON shape, so the old IAP list
 * can be deserialized and matched by id.
 */
using System.Collections.Generic;
using UnityEngine;

public static class DataCompatibility_112
{
	/// <summary>
	/// Keys are built as prefix, then id, then field name: "mpd_" with id "a1" and field
	/// "bestScore" gives "mpd_a1bestScore".
	/// </summary>
	private static string CHALLENGE_PLAYER_DATA_KEY_PREFIX = "mpd_";
	private static string IAP_KEY_PREFIX = "all_iapItems";
	private static string ITEM_PLAYER_DATA_KEY_PREFIX = "ipd_";

	public static bool HasChallengeData(Challenge c)
	{
		return PreviewLabs.PlayerPrefs.HasKey(CHALLENGE_PLAYER_DATA_KEY_PREFIX + c.data.challengeId + "starsEarned") && 
			!PreviewLabs.PlayerPrefs.HasKey(CHALLENGE_PLAYER_DATA_KEY_PREFIX + c.data.challengeId + "convertedTo1.2");
	}

	public static void UpdateChallengePlayerData(Challenge c)
	{
		c.mpd.forceUnlocked = PreviewLabs.PlayerPrefs.GetBool(CHALLENGE_PLAYER_DATA_KEY_PREFIX + c.data.challengeId + "forceUnlocked");
		c.mpd.bestScore = PreviewLabs.PlayerPrefs.GetInt(CHALLENGE_PLAYER_DATA_KEY_PREFIX + c.data.challengeId + "bestScore");
		c.mpd.nbTimesPlayed = PreviewLabs.PlayerPrefs.GetInt(CHALLENGE_PLAYER_DATA_KEY_PREFIX + c.data.challengeId + "nbTimesPlayed");
		// Stars are recomputed from the migrated best score through the challenge's goals and
		// clamped to 0 to 3, which also turns the -1 returned for null goals into 0.
		c.mpd.starsEarned = Mathf.Clamp(c.StarsEarned(c.mpd.bestScore), 0, 3);
		PreviewLabs.PlayerPrefs.SetBool(CHALLENGE_PLAYER_DATA_KEY_PREFIX + c.data.challengeId + "convertedTo1.2", true);
	}

	public static bool HasIAPData()
	{
		return PreviewLabs.PlayerPrefs.HasKey(IAP_KEY_PREFIX) && 
			!PreviewLabs.PlayerPrefs.HasKey(IAP_KEY_PREFIX + "convertedTo1.2");
	}

	public static void UpdateIAPData(List<IAPItem> iapItems)
	{
		// The old IAP data is one JSON array under a single key, not a set of per-item keys.
		string json = PreviewLabs.PlayerPrefs.GetString(IAP_KEY_PREFIX);
		IAPItem112[] iaps = SolvaRaJSON.ToObject<IAPItem112[]>(json);

		foreach(IAPItem item in iapItems)
		{
			foreach(IAPItem112 item112 in iaps)
			{
				// Ownership is only ever set to true here, so items missing from the old data keep
				// their current state.
				if(item.data.iapItemId == item112.data.iapItemId && item112.ipd.owned)
				{
					Debug.Log("found iap item from 112: " + item.data.iapItemId);
					item.ipd.owned = true;
				}
			}
		}

		PreviewLabs.PlayerPrefs.SetBool(IAP_KEY_PREFIX + "convertedTo1.2", true);
	}

	public static bool HasItemData(Item i)
	{
		return PreviewLabs.PlayerPrefs.HasKey(ITEM_PLAYER_DATA_KEY_PREFIX + i.data.itemId + "quantity") && 
			!PreviewLabs.PlayerPrefs.HasKey(ITEM_PLAYER_DATA_KEY_PREFIX + i.data.itemId + "convertedTo1.2");
	}

	public static void UpdateItemPlayerData(Item i)
	{
		i.pd.quantity = PreviewLabs.PlayerPrefs.GetInt(ITEM_PLAYER_DATA_KEY_PREFIX + i.data.itemId + "quantity");
		i.pd.unlocked = PreviewLabs.PlayerPrefs.GetBool(ITEM_PLAYER_DATA_KEY_PREFIX + i.data.itemId + "unlocked");
		i.pd.tutorialShown = PreviewLabs.PlayerPrefs.GetBool(ITEM_PLAYER_DATA_KEY_PREFIX + i.data.itemId + "tutorialShown");
		PreviewLabs.PlayerPrefs.SetBool(ITEM_PLAYER_DATA_KEY_PREFIX + i.data.itemId + "convertedTo1.2", true);
	}

	/// <summary>
	/// Collects the current car when the old item stored under carId112 had a positive quantity. A
	/// car that is already collected is left alone.
	/// </summary>
	public static void CollectCar(string carId112, string carDefinitionId)
	{
		if(PreviewLabs.PlayerPrefs.HasKey(ITEM_PLAYER_DATA_KEY_PREFIX + carId112 + "quantity") && PreviewLabs.PlayerPrefs.GetInt(ITEM_PLAYER_DATA_KEY_PREFIX + carId112 + "quantity") > 0)
		{
			CarDefinition c = CarDefinitionMaster.GetCarDefById(carDefinitionId);
			if(!c.pd.collected)
				c.Collect();
		}
	}
}

public class IAPItem112
{
	public IAPItemData112 data;
	public IAPPlayerData112 ipd;
	[Newtonsoft.Json.JsonIgnore]
	public IAPProviderData providerData;
	
	public IAPItem112()
	{
	}

	public string id { get { return data.iapItemId; } }
	public bool owned { get { if(ipd == null) return false; else return ipd.owned; } }
}

public class IAPItemData112
{
	public string iapItemId;
	public string name;
	public string description;
	public string category;
	public int order;
	public float price;
	public bool consumable;
	public string items;
	public bool enabled;
	public string spriteName;
	public string googleKey;
	public float salePrice;
	public string saleDescription;
	public bool onSale;

	public IAPItemData112()
	{
	}
}

public class IAPPlayerData112
{
	public readonly string id;
	public bool owned;
	public IAPReceipt[] receipts;
	
	public IAPPlayerData112()
	{
	}
	
	/// <summary>
	/// Starts unowned with an empty receipt array; the parameterless constructor leaves receipts
	/// null until deserialization fills it.
	/// </summary>
	public IAPPlayerData112(string id)
	{
		this.id = id;
		owned = false;
		receipts = new IAPReceipt[]{};
	}
}

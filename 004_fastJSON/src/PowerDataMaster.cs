using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class PowerDataMaster
{
	static string ResourcePath = "Data/powers";
	static string SavedDataPath = Path.Combine(Application.persistentDataPath, "powers.txt");

	static Dictionary<string, PowerData> dicPowers = new Dictionary<string, PowerData>();

	public static void Init(bool forceUpdate)
	{
		string json = string.Empty;
		if (File.Exists(SavedDataPath))
		{
			using (StreamReader reader = File.OpenText(SavedDataPath))
				json = reader.ReadToEnd();
			Debug.Log("POWERS: Read from saved version instead of resources.");
		}
		else
		{
			json = (Resources.Load(ResourcePath) as TextAsset).text;
		}

		LoadFromJSON(json);
	}

	public static void LoadFromJSON(string json)
	{
		dicPowers.Clear();
		foreach (PowerData p in SolvaRaJSON.ToObject<List<PowerData>>(json))
			dicPowers[p.id] = p;
	}

	/// <summary>
	/// The row of the last owned item of the progression, else the base row of the power (all
	/// zero when the data has none); never null.
	/// </summary>
	public static PowerData GetOwnedPowerFromProgressionBySubId(string powerId)
	{
		PowerData p;
		Item owned = ItemMaster.GetLastOwnedItemInProgression(powerId);
		if (owned != null && dicPowers.TryGetValue(owned.id, out p)) return p;
		if (dicPowers.TryGetValue(powerId, out p)) return p;
		return new PowerData { id = powerId };
	}
}

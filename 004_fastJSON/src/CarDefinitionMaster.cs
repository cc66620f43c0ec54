/*
 * Init reads the car spec JSON from a saved file when one exists, else from Resources, and
 * LoadFromJSON pairs each spec with its saved player data, kept by car id in a dictionary stored
 * in PlayerPrefs. Each CarDefinition holds the same CarPlayerData object as the dictionary, so
 * changes made through a car are written when PlayerData calls the registered save delegate. Most
 * query and showroom methods read allCarsList, so Init or LoadFromJSON must run before them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class CarDefinitionMaster
{
	/// <summary>
	/// Number of stalls in the showroom, numbered from 1.
	/// </summary>
	public const int SHOWROOM_STALLS = 6;

	static string ResourcePath = "Data/cars";
	static string SavedDataPath = Path.Combine(Application.persistentDataPath, "cars.txt");
	static string KEY = "carPlayerData";

	/// <summary>
	/// Keeps entries for ids missing from the spec list, so they are saved back unchanged.
	/// </summary>
	static Dictionary<string, CarPlayerData> dicPlayerData;
	public static List<CarDefinition> allCarsList = new List<CarDefinition>();

	public static IEnumerable<CarDefinition> allCars
	{
		get { return allCarsList; }
	}

	public static void Init(bool forceUpdate)
	{
		string json = string.Empty;
		if (File.Exists(SavedDataPath))
		{
			using (StreamReader reader = File.OpenText(SavedDataPath))
				json = reader.ReadToEnd();
			Debug.Log("CARS: Read from saved version instead of resources.");
		}
		else
		{
			json = (Resources.Load(ResourcePath) as TextAsset).text;
		}

		LoadFromJSON(json);
		PlayerData.AddSaveDelegate(SavePlayerData);
	}

	public static void LoadFromJSON(string json)
	{
		// Replaces the dictionary with the stored copy on every load, dropping unsaved changes.
		LoadPlayerData();
		allCarsList.Clear();
		foreach (CarSpec spec in SolvaRaJSON.ToObject<List<CarSpec>>(json))
		{
			// A repeated carId keeps the first spec; later ones are skipped.
			if (GetCarDefById(spec.carId) != null) continue;
			CarPlayerData pd;
			if (!dicPlayerData.TryGetValue(spec.carId, out pd))
			{
				pd = new CarPlayerData();
				dicPlayerData.Add(spec.carId, pd);
			}
			allCarsList.Add(new CarDefinition(spec, pd));
		}

		// Starting cars are owned from the first run, without a reveal.
		foreach (CarDefinition car in allCarsList)
		{
			// Done after the whole list is built, so collectedSequence follows list order.
			if (car.data.startsUnlocked && !car.pd.collected)
				car.Collect();
		}
		Debug.Log("CARS Loaded: " + allCarsList.Count + " cars");
	}

	public static CarDefinition GetCarDefById(string carId)
	{
		foreach (CarDefinition car in allCarsList)
		{
			if (car.data.carId == carId)
				return car;
		}
		return null;
	}

	public static List<CarDefinition> GetCarDefByTag(string tag)
	{
		// Tags are split on comma, semicolon or space and compared lower-case: "Fast;Red" matches
		// "red".
		return allCarsList.Where(it => !string.IsNullOrEmpty(it.data.tags)
			&& it.data.tags.ToLower().Split(new char[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries).Contains(tag.ToLower())).ToList();
	}

	/// <summary>
	/// Speed class by base speed: below 3 is slow, 5 and above is fast.
	/// </summary>
	public static List<CarDefinition> GetCarDefBySpeed(SpeedType speed)
	{
		// Base speed 3 up to below 5 is normal, e.g. 3 and 4.9; exactly 5 is fast.
		return allCarsList.Where(it => (it.data.baseSpeed < 3 ? SpeedType.Slow : it.data.baseSpeed < 5 ? SpeedType.Normal : SpeedType.Fast) == speed).ToList();
	}

	public static List<CarDefinition> GetCarDefInShowroom()
	{
		return allCarsList.Where(it => it.isInShowRoom).ToList();
	}

	/// <summary>
	/// The largest body size among the cars.
	/// </summary>
	public static BodySize GetAllCarSizeIn(List<CarDefinition> cars)
	{
		// Relies on the enum order; an empty list gives Small.
		BodySize size = BodySize.Small;
		foreach (CarDefinition car in cars)
		{
			if (car.data.bodySize > size)
				size = car.data.bodySize;
		}
		return size;
	}

	public static bool IsSingleType(List<CarDefinition> cars)
	{
		// Compares references to the first entry, so it is true only when every entry is that same
		// object.
		return cars.Count > 0 && cars.All(it => it == cars[0]);
	}

	/// <summary>
	/// True if winning this challenge unlocks a car not collected yet.
	/// </summary>
	public static bool LevelHasCarUnlock(Challenge c)
	{
		return allCarsList.Any(it => !it.pd.collected && it.data.collectible && it.data.levelUnlock == c.data.challengeId);
	}

	public static bool SpaceLeftInShowroom()
	{
		return GetCarDefInShowroom().Count < SHOWROOM_STALLS;
	}

	/// <summary>
	/// Parks the car in the lowest free stall; does nothing if it is already there or the showroom is full.
	/// </summary>
	public static void MoveToShowroom(CarDefinition car)
	{
		if (car.isInShowRoom) return;
		// With stalls 1, 2 and 4 taken the car gets 3; when all six are taken nothing changes.
		for (int stall = 1; stall <= SHOWROOM_STALLS; stall++)
		{
			if (!allCarsList.Any(it => it.pd.showroomStallNumber == stall))
			{
				car.pd.showroomStallNumber = stall;
				return;
			}
		}
	}

	public static void RemoveFromShowroom(CarDefinition car)
	{
		car.pd.showroomStallNumber = 0;
	}

	public static int GetCollectedCarsCount()
	{
		// Counts only cars in the loaded list.
		return allCarsList.Count(it => it.pd.collected);
	}

	public static int GetCollectibleCarsCount()
	{
		return allCarsList.Count(it => it.data.collectible);
	}

	static void LoadPlayerData()
	{
		if (PreviewLabs.PlayerPrefs.HasKey(KEY))
			dicPlayerData = SolvaRaJSON.ToObject<Dictionary<string, CarPlayerData>>(PreviewLabs.PlayerPrefs.GetString(KEY));
		else
			dicPlayerData = new Dictionary<string, CarPlayerData>();
	}

	static void SavePlayerData()
	{
		// Writes the whole dictionary, including entries for cars that were not loaded.
		PlayerPrefsEx.SetString(KEY, SolvaRaJSON.ToJSON(dicPlayerData));
	}
}

/*
 * Static registry of every challenge. Init loads saved per-challenge progress, then reads
 * challenge definitions from a saved file or a bundled resource and pairs each one with its
 * progress entry. Loading also migrates older saved progress, totals earned stars into the stars
 * stat, sorts by order and sets unlock flags. The queries scan the sorted list, and SavePlayerData
 * is registered so the progress dictionary is written back as JSON whenever player data is saved.
 * Init must run first, since allChallenges is only created there.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class ChallengeMaster
{
	/// <summary>
	/// World id for unlimited save challenges, which PrepareChallenges unlocks separately.
	/// </summary>
	public const int UNLIMITED_SAVE_WORLD_ID = 90;
	public static List<Challenge> allChallenges;
	public static Dictionary<string, MissionPlayerData> dicPlayerData;
	public static Challenge fakeChallenge;
	/// <summary>
	/// Stars needed per world index: worlds 0 and 1 are open from the start, 2 and 3 need 100, and
	/// any id past the array is locked.
	/// </summary>
	public static int[] starsToUnlockWorld = new int[] {0, 0, 100, 100};
	private static string ResourcePath = "Data/levels";
	/// <summary>
	/// When a levels file exists here, LoadChallenges reads it instead of the bundled resource.
	/// </summary>
	private static string SavedDataPath = Path.Combine(Application.persistentDataPath, "levels.txt");
	private static string KEY = "challengePlayerData";

	public static void Init()
	{
		allChallenges = new List<Challenge>();

		// Progress has to load before LoadChallenges, which looks up each challenge's entry in
		// dicPlayerData and adds new entries to it.
		LoadPlayerData();

		// The placeholder's progress is not added to dicPlayerData, so it is never saved.
		ChallengeData fCh = new ChallengeData("fake challenge", LevelData.Level.Downtown, ChallengeType.Assassin);
		MissionPlayerData fmpd = new MissionPlayerData();
		fakeChallenge = new Challenge(fCh, fmpd);

		LoadChallenges();

		PlayerData.AddSaveDelegate(SavePlayerData);
	}
	
	public static bool IsWorldUnlocked(int worldId)
	{
		if(worldId >= starsToUnlockWorld.Length) return false;
		return (PlayerData.i.GetStat(StatType.STARS_COLLECTED).totalValue >= starsToUnlockWorld[worldId]);
	}

	public static List<Challenge> GetChallengesByWorld(int worldId)
	{
		List<Challenge> chals = new List<Challenge>();
		foreach(Challenge c in allChallenges)
		{
			if(c.data.world == worldId)
				chals.Add(c);
		}
		return chals;
	}

	/// <summary>
	/// Each challenge in the world adds MAX_STARS to the total, so four challenges give 12.
	/// </summary>
	public static void CountStarsInWorld(int worldId, out int starsEarned, out int starsTotal)
	{
		starsTotal = starsEarned = 0;

		foreach(Challenge c in allChallenges)
		{
			if(c.data.world == worldId)
			{
				starsTotal += ChallengeData.MAX_STARS;
				starsEarned += c.mpd.starsEarned;
			}
		}
	}
	
	/// <summary>
	/// Counts only worlds below 50, which leaves out world 90.
	/// </summary>
	public static int CountAllAvailableStars()
	{
		int i=0;
		
		foreach(Challenge c in allChallenges)
		{
			if(c.data.world < 50)
				i += ChallengeData.MAX_STARS;
		}
		
		return i;
	}

	/// <summary>
	/// Decided by the world's challenge with order 0. If there is none, the world counts as a save
	/// world.
	/// </summary>
	public static bool IsWorldTypeSave(int worldId)
	{
		Challenge c = GetChallenge(worldId, 0);
		if(c != null) return c.IsSave();

		return true;
	}
	
	public static Challenge GetChallengeById(string id)
	{
		for(int i=0; i<allChallenges.Count; i++)
		{
			if(allChallenges[i].data.challengeId == id)
				return allChallenges[i];
		}
		return null;
	}
	
	/// <summary>
	/// Returns the first match in any world, since order alone is checked.
	/// </summary>
	public static Challenge GetChallengeByOrder(int order)
	{
		for(int i=0; i<allChallenges.Count; i++)
		{
			if(allChallenges[i].data.order == order)
				return allChallenges[i];
		}
		return null;
	}
	
	public static Challenge GetChallenge(int world, int order)
	{
		// With one or no challenge loaded, this throws only in the editor. Elsewhere the search
		// simply goes ahead.
		if(allChallenges == null || allChallenges.Count <= 1)
		{
			if(Application.isEditor)
			{
				throw new UnityException("Challenge data is not yet loaded");
			}
		}

		for(int i=0; i<allChallenges.Count; i++)
		{
			if(allChallenges[i].data.order == order && allChallenges[i].data.world == world)
				return allChallenges[i];
		}
		
		return null;
	}
	
	/// <summary>
	/// Follows the world's list in sorted order. It returns null for the world's last challenge or
	/// for one that is not in the list.
	/// </summary>
	public static Challenge GetNextChallenge(Challenge c)
	{
		var chals = GetChallengesByWorld(c.data.world);
		int i = chals.IndexOf(c);
		if(i < 0 || i == chals.Count - 1) return null;
		return chals[i+1];
	}
	
	/// <summary>
	/// Returns the lowest-order challenge of that world on the given map.
	/// </summary>
	public static Challenge GetFirstChallengeOnMap(LevelData.Level layout, int worldId)
	{
		var chals = GetChallengesByWorld(worldId);
		foreach(Challenge c in chals)
		{
			if(c.data.map == layout) return c;
		}
		return null;
	}
	
	public static bool IsNextChallengeUnlocked(Challenge c)
	{
		Challenge nextChal = GetNextChallenge(c);
		if(nextChal != null && nextChal.IsUnlocked())
			return true;
		return false;
	}

	public static int CountUnlocked()
	{
		int nb = 0;
		foreach(Challenge c in allChallenges)
		{
			if(c.IsUnlocked())
				nb++;
		}

		return nb;
	}

	public static int CountCompleted()
	{
		int nb = 0;
		foreach(Challenge c in allChallenges)
		{
			if(c.mpd.starsEarned > 0)
				nb++;
		}
		
		return nb;
	}
	
	/// <summary>
	/// Easy scans forward from index 10, Normal from 25, and any other difficulty backward from the
	/// last index. The first match on type and map wins, so Easy never returns indexes 0 to 9. If
	/// nothing matches, including when the start is past the end, the first challenge is returned.
	/// </summary>
	public static Challenge GetChallengeByDesc(LevelData.Level map, Difficulty diff, ChallengeType type)
	{
		int start = -1;
		int increment = 1;
		if(diff == Difficulty.Easy)
		{
			start = 10;
		}
		else if(diff == Difficulty.Normal)
		{
			start = 25;
		}
		else
		{
			start = allChallenges.Count - 1;
			increment = -1;
		}
		
		for(int i=start; i >= 0 && i < allChallenges.Count; i+=increment)
		{
			Challenge c = allChallenges[i];
			if(c.type == type && c.data.map == map){
				return c;
			}
		}
		
		Debug.Log("Couldn't find proper challenge, returning first one instead");
		return allChallenges[0];
	}

	private static void LoadChallenges()
	{
		string json = string.Empty;
		if(File.Exists(SavedDataPath))
		{
			using(StreamReader reader = File.OpenText(SavedDataPath))
			{
				json = reader.ReadToEnd();
			}
			Debug.Log("CHALLENGES: Read from saved version instead of resources.");
		}
		else
		{
			json = (Resources.Load(ResourcePath) as TextAsset).text;
		}

		LoadChallengesFromJSON(json);
	}

	public static void LoadChallengesFromJSON(string json)
	{
		// The list is cleared, but dicPlayerData keeps its entries, so a reload reuses the
		// existing progress objects.
		allChallenges.Clear();

		//deserialize data into ChallengeData
		List<ChallengeData> datas = SolvaRaJSON.ToObject<List<ChallengeData>>(json);
		
		//create challengeobjects for each challengedata
		for(int i=0; i < datas.Count; i++)
		{
			// For duplicate ids, only the first definition is kept.
			if(GetChallengeById(datas[i].challengeId) == null)
			{
				ChallengeData d = datas[i];
				MissionPlayerData mpd = null;
				if(dicPlayerData.ContainsKey(d.challengeId))
				{
					mpd = dicPlayerData[d.challengeId];
				}
				else
				{
					mpd = new MissionPlayerData();
					dicPlayerData.Add(d.challengeId, mpd);
				}
				Challenge c = new Challenge(d, mpd);
				allChallenges.Add(c);
			}
		}

		//if coming from 112, migrate the data
		foreach(Challenge c in allChallenges)
		{
			// Migration runs only after every challenge exists, because it rescores stars through
			// each challenge's own goals.
			if(DataCompatibility_112.HasChallengeData(c))
			{
				Debug.Log("Found old data for mission " + c.data.challengeId);
				DataCompatibility_112.UpdateChallengePlayerData(c);
			}
		}

		//count stars
		int starCount = 0;
		foreach(Challenge c in allChallenges)
			starCount += c.mpd.starsEarned;
		// The stat is overwritten with the sum rather than added to, so reloading gives the same
		// total.
		PlayerData.i.GetStat(StatType.STARS_COLLECTED).totalValue = starCount;
		
		Debug.Log("CHALLENGES Loaded: " + allChallenges.Count + " challenges");
		PrepareChallenges();
	}
	
	private static void PrepareChallenges()
	{
		// Sorting comes first because the unlock chain below follows list position.
		allChallenges.Sort(new SortOnOrder());
		
		//going to loop worlds
		for(int w=0; w<4; w++)
		{
			// Only worlds 0 to 3 get the chained unlock.
			List<Challenge> list = GetChallengesByWorld(w);
			
			//unlock first of each world
			if(list.Count > 0)
				list[0].mpd.forceUnlocked = true;
			
			//unlock starting at the first of each world
			for(int i=1; i<list.Count; i++)
			{
				// A challenge unlocks when the one before it has at least one star. For example,
				// stars 2, 0, 0 unlock only the first two. Flags that are already set are never
				// cleared.
				if(list[i-1].mpd.starsEarned > 0 && !list[i].mpd.forceUnlocked)
					list[i].mpd.forceUnlocked = true;
			}
		}

		//unlock infinite cached save levels when any normal save challenge on the same map has been completed
		List<Challenge> list3 = GetChallengesByWorld(UNLIMITED_SAVE_WORLD_ID);
		foreach(Challenge c in list3)
		{
			Challenge normalC = GetFirstChallengeOnMap(c.data.map, 0);
			Challenge siegeC = GetFirstChallengeOnMap(c.data.map, 1);
			// && binds tighter than ||, so this holds when either the first world 0 challenge or
			// the first world 1 challenge on this map has a star.
			if(normalC != null && normalC.mpd.starsEarned > 0 || siegeC != null && siegeC.mpd.starsEarned > 0)
				c.mpd.forceUnlocked = true;
		}
	}

	private static void LoadPlayerData()
	{
		// Without saved data an empty dictionary is used, and LoadChallengesFromJSON then fills
		// it.
		if(PreviewLabs.PlayerPrefs.HasKey(KEY))
		{
			string json = PreviewLabs.PlayerPrefs.GetString(KEY);
			dicPlayerData = SolvaRaJSON.ToObject<Dictionary<string, MissionPlayerData>>(json);
            Debug.Log("Loaded " + dicPlayerData.Keys.Count + " player data");
		}
		else
		{
			dicPlayerData = new Dictionary<string, MissionPlayerData>();
		}
	}

	private static void SavePlayerData()
	{
		// Writes the whole dictionary, including entries for ids no longer in the challenge list.
		string json = SolvaRaJSON.ToJSON(dicPlayerData);
		PlayerPrefsEx.SetString(KEY, json);
	}
}

public class SortOnOrder : IComparer<Challenge>
{
	public SortOnOrder()
	{
	}

	#region IComparer[Challenge] implementation
	/// <summary>
	/// Orders by ascending order value. Ties compare equal, and List.Sort is not stable, so their
	/// relative order may change.
	/// </summary>
	public int Compare(Challenge a, Challenge b)
	{
		if(a.data.order > b.data.order){
			return 1;
		}else if(a.data.order < b.data.order){
			return -1;
		}else{
			return 0;
		}
	}
	#endregion
}

/*
 * Holds game-wide static state and a tuning record loaded from JSON. Init clears menuLoaded and
 * loads the record from a saved global.txt under the persistent data path when present, otherwise
 * from the bundled text resource. LoadFromJSON parses it and stores the first entry in Data, which
 * adsEnabled reads.
 */
using System.Collections.Generic;

public class Globals
{
	public const int NumberOfWorlds = 4;

	public static MenuType menuType;
	public static bool ufoSelectionActive = false;
	public static bool menuLoaded;
	public static bool boostActivated;
	public static int googleBundleVersionAvailable;
	
	/// <summary>
	/// Ads show only when the loaded data allows launch ads and the player data is not marked as a
	/// paid version, so Data must be loaded first.
	/// </summary>
	public static bool adsEnabled { get { return Data.showLaunchAds && !PlayerData.i.wasPaidVersion; } }
	public static bool moreAppsEnabled { get { return adsEnabled; } }
	
	static string ResourcePath = "Data/global";
	static string SavedDataPath = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "global.txt");
	public static VariableData Data;

	public static float powerSpeedThrottle = 1f;

	public static void Init( bool forceUpdate )
	{
		menuLoaded = false;
		LoadData(forceUpdate);
	}
	
	static void LoadData( bool forceUpdate )
	{
		string json = string.Empty;
		
		// A local copy, when it exists, overrides the shipped values.
		if( System.IO.File.Exists(SavedDataPath) )
		{
			using (System.IO.StreamReader sr = System.IO.File.OpenText(SavedDataPath))
			{
				json = sr.ReadToEnd();
			}
			
			UnityEngine.Debug.Log("GLOBALS: Read from saved version instead of resources.");
		}
		else
		{
			json = (UnityEngine.Resources.Load(ResourcePath) as UnityEngine.TextAsset).text;
		}
		
		LoadFromJSON(json);
	}
	
	public static void LoadFromJSON( string json )
	{
		List<VariableData> Data_ = SolvaRaJSON.ToObject<List<VariableData>>(json);
		// The JSON must be an array; only its first element is kept, and an empty array makes this
		// index throw.
		Data = Data_[0];
		
		UnityEngine.Debug.Log(" -- " + Data.coinsForVideo  +
			 				  " -- " + Data.explosionForce  +
			 				  " -- " + Data.explosionPower +
			 				  " -- " + Data.explosionRadius +
			 				  " -- " + Data.extraTimeInsurance +
			 				  " -- " + Data.moneyPerBonus +
			 				  " -- " + Data.moneyPerChainReactionLevel +
			 				  " -- " + Data.moneyPerCloseCall +
			 				  " -- " + Data.moneyPerExplosion_AssassinTarget +
			 				  " -- " + Data.moneyPerExplosion_Normal +
			 				  " -- " + Data.moneyPerSave +
			 				  " -- " + Data.moneyPerSave_Unlimited +
			 				  " -- " + Data.moneyPerSavingStreakLevel +
			 				  " -- " + Data.rareCarChance +
			 				  " -- " + Data.showLaunchAds+
			 				  " -- ");
	}
	
}

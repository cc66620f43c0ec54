/*
 * Holds the game's global switches and constants, and maps positions from a 1044 by 580 data space
 * into world units centred on the origin. scaleX and scaleY both take their world size from
 * worldHeight, with the width derived from the data aspect ratio, so changing worldHeight rescales
 * both axes together. listingLink picks the link to open from the Store setting.
 */
using UnityEngine;
using System;

public class AppSettings
{	
	public const bool _TESTING = false;
	
	public enum StoreProviders {
		GooglePlay,
		Amazon,
		Nook,
		IOS,
		WindowsPhone
	};
	
	public static readonly StoreProviders Store = StoreProviders.GooglePlay;
	
	public static readonly String StoreString = Enum.GetName(typeof(StoreProviders), Store);
	
	public const String VERSION = "1.2.1";
	
	public const float TIME_BETWEEN_AD_ON_GAME_OVER = 540; // 9*60
	
	public const int	LAST_IOS_PAID_VERSION_CODE = 1010; // corresponding to 1.0.1.0
	
	public const bool USE_WHISPERSYNC = true;
	
	/// <summary>
	/// This is true in every debug build, even while _TESTING is false.
	/// </summary>
	public static bool TESTING { get { return Debug.isDebugBuild || _TESTING;} }

	public enum CloudSaveProdivers{		
		Amazon,
		None
	};

	public static CloudSaveProdivers CloudSave{		
		get{
				return CloudSaveProdivers.None;
		}
	}
	
	public static bool quitting = false;
	
	public static Platform platform = Platform.Amazon;
	
	public static string listingLink
	{
		get
		{

			switch (Store)
			{
			case StoreProviders.GooglePlay:
				return "https://play.google.com/store/apps/details?id=com.solvara.badtraffic";
			case StoreProviders.IOS:
				return "itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=583423767";
			case StoreProviders.Amazon:
				return "http://amazon.com";
			}
			
			// The two providers without a case, and any other value, fall through to an empty
			// string.
			return string.Empty;
		}
	}
	
	public static bool isNewVersionAvailable
	{
		get{	
			
			return false;
		}
	}
	
	public static float worldHeight = 7.68f;
	
	public const float Z_COINS = -16f;
	public const float Z_ELEMENTS_ABOVE = -15f;

public const float scaling = 0.01f;
public const float invScaling = 100f;

public static readonly float dataWorldWidth = 1044f;
public static readonly float dataWorldHeight = 580f;
public static float DataWorldAspectRatio
{
	get
	{
		return AppSettings.dataWorldWidth / AppSettings.dataWorldHeight;
	}
}
/// <summary>
/// Worked example: worldWidth = 1044/580 × 7.68 ≈ 13.824. For v = 522, 522 × 13.824 / 1044 = 6.912,
/// and subtracting half the width gives 0, the centre. For v = 0 the result is -6.912.
/// </summary>
public static float scaleX( float v )
{
	float worldWidth = DataWorldAspectRatio * AppSettings.worldHeight;
	float scaled = ( v * worldWidth ) / AppSettings.dataWorldWidth;
	scaled -= ( worldWidth ) / 2f;
	return ( scaled );
}
/// <summary>
/// The result is negated because data Y grows downward. For v = 0, 0 - 3.84 negated gives 3.84, the
/// top. For v = 580, 7.68 - 3.84 negated gives -3.84, the bottom.
/// </summary>
public static float scaleY( float v )
{
	float scaled = ( v * AppSettings.worldHeight ) / AppSettings.dataWorldHeight;
	
	scaled -= ( AppSettings.worldHeight ) / 2f;
	
	scaled  = -scaled;
	
	return ( scaled );
}

public const int NB_LEVELS = 9;

public const string COLLECTOR_CLUB_LEVEL_NAME = "ShowRoom";
public const string PLAY_LEVEL_NAME = "Play";
public const string MENU_LEVEL_NAME = "Menu2";
public const string STORE_LEVEL_NAME = "RestArea";
public const string UNLIMITED_MENU_LEVEL_NAME = "UnlimitedMenu";

}

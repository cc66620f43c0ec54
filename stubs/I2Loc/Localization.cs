// Stand-in for I2 Localization (namespace I2.Loc): LocalizationManager, ScriptLocalization (Get and
// the term properties the plug-in generates from the game's terms) and the Localize component. The
// English terms come from the game's Resources/I2Languages.txt, one "Term=Text" a line.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static Dictionary<string, string> terms;
		static string language = "English";

		/// <summary>
		/// Only the shipped language (English) can be chosen; any other is ignored.
		/// </summary>
		public static string CurrentLanguage
		{
			get { return language; }
			set { if (value == "English") language = value; }
		}

		/// <summary>
		/// The text of the term, or "" when the term is unknown.
		/// </summary>
		internal static string GetTermTranslation(string term)
		{
			// Unlike I2, which keeps its terms in a language source, this stub reads a text asset
			// once, on the first lookup, and keeps the table; without the asset the table stays
			// empty and every term gives an empty string.
			if (terms == null)
			{
				terms = new Dictionary<string, string>();
				TextAsset asset = Resources.Load("I2Languages") as TextAsset;
				if (asset != null)
					foreach (string line in asset.text.Split('\n'))
					{
						int eq = line.IndexOf('=');
						// A line counts only if it has an '=' after at least one character; the
						// term is trimmed, the text keeps its own spacing but loses a trailing
						// '\r', and a repeated term keeps its last text, so 'Dialog_OK= OK' gives
						// ' OK'.
						if (eq > 0) terms[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).TrimEnd('\r');
					}
			}
			string text;
			return term != null && terms.TryGetValue(term, out text) ? text : "";
		}
	}

	public static class ScriptLocalization
	{
		public static string Get(string term)
		{
			return LocalizationManager.GetTermTranslation(term);
		}

		public static string CarReveal_YouWinANewCar { get { return Get("CarReveal_YouWinANewCar"); } }
		public static string CollectorClub_ButtonSendToShowroom { get { return Get("CollectorClub_ButtonSendToShowroom"); } }
		public static string CollectorClub_ButtonShowroomRemove { get { return Get("CollectorClub_ButtonShowroomRemove"); } }
		public static string CollectorClub_ButtonUpgrade { get { return Get("CollectorClub_ButtonUpgrade"); } }
		public static string CollectorClub_MessageAdded { get { return Get("CollectorClub_MessageAdded"); } }
		public static string CollectorClub_MessageRemoved { get { return Get("CollectorClub_MessageRemoved"); } }
		public static string CollectorClub_MessageReplaced { get { return Get("CollectorClub_MessageReplaced"); } }
		public static string CollectorClub_PostfixInShowroom { get { return Get("CollectorClub_PostfixInShowroom"); } }
		public static string Dialog_2Tap_NoMore { get { return Get("Dialog_2Tap_NoMore"); } }
		public static string Dialog_ButtonNo { get { return Get("Dialog_ButtonNo"); } }
		public static string Dialog_ButtonYes { get { return Get("Dialog_ButtonYes"); } }
		public static string Dialog_Info { get { return Get("Dialog_Info"); } }
		public static string Dialog_OK { get { return Get("Dialog_OK"); } }
		public static string Dialog_Title_NewPower { get { return Get("Dialog_Title_NewPower"); } }
		public static string Event_Bulldozer { get { return Get("Event_Bulldozer"); } }
		public static string Event_ChangeLights { get { return Get("Event_ChangeLights"); } }
		public static string Event_Convoy { get { return Get("Event_Convoy"); } }
		public static string Event_DirtBike { get { return Get("Event_DirtBike"); } }
		public static string Event_TimeExtension { get { return Get("Event_TimeExtension"); } }
		public static string Event_Tram { get { return Get("Event_Tram"); } }
		public static string Event_Wave { get { return Get("Event_Wave"); } }
		public static string IAP_Cancelled { get { return Get("IAP_Cancelled"); } }
		public static string IAP_Error_AlreadyOwned { get { return Get("IAP_Error_AlreadyOwned"); } }
		public static string IAP_Error_Default { get { return Get("IAP_Error_Default"); } }
		public static string IAP_Error_MissingPrice { get { return Get("IAP_Error_MissingPrice"); } }
		public static string IAP_Error_NoIAPSDK { get { return Get("IAP_Error_NoIAPSDK"); } }
		public static string IAP_Error_NotReady { get { return Get("IAP_Error_NotReady"); } }
		public static string IAP_Thanks { get { return Get("IAP_Thanks"); } }
		public static string Menu_MissionListTitle { get { return Get("Menu_MissionListTitle"); } }
		public static string MissionTile_MissionTypeCrash { get { return Get("MissionTile_MissionTypeCrash"); } }
		public static string MissionTile_MissionTypeSave { get { return Get("MissionTile_MissionTypeSave"); } }
		public static string MissionTile_StarsToUnlock { get { return Get("MissionTile_StarsToUnlock"); } }
		public static string Objective_Assassin { get { return Get("Objective_Assassin"); } }
		public static string Objective_Crash { get { return Get("Objective_Crash"); } }
		public static string Objective_Destroy { get { return Get("Objective_Destroy"); } }
		public static string Objective_Endless_Save { get { return Get("Objective_Endless_Save"); } }
		public static string Objective_Save { get { return Get("Objective_Save"); } }
		public static string Objective_Survival { get { return Get("Objective_Survival"); } }
		public static string Play_DoubleTap_Text1 { get { return Get("Play_DoubleTap_Text1"); } }
		public static string Play_Insurance_CrashIAP { get { return Get("Play_Insurance_CrashIAP"); } }
		public static string Play_Insurance_CrashMore { get { return Get("Play_Insurance_CrashMore"); } }
		public static string Play_Insurance_IAP_Success { get { return Get("Play_Insurance_IAP_Success"); } }
		public static string Play_Insurance_SaveIAP { get { return Get("Play_Insurance_SaveIAP"); } }
		public static string Play_Insurance_SaveMore { get { return Get("Play_Insurance_SaveMore"); } }
		public static string Play_ScoreDesc_Destroy { get { return Get("Play_ScoreDesc_Destroy"); } }
		public static string Play_ScoreDesc_Explosions { get { return Get("Play_ScoreDesc_Explosions"); } }
		public static string Play_ScoreDesc_Save { get { return Get("Play_ScoreDesc_Save"); } }
		public static string Play_ScoreDesc_Survival { get { return Get("Play_ScoreDesc_Survival"); } }
		public static string Play_UnlockCarWith3Stars { get { return Get("Play_UnlockCarWith3Stars"); } }
		public static string RateMyApp_Email_Body { get { return Get("RateMyApp_Email_Body"); } }
		public static string RateMyApp_Email_Subject { get { return Get("RateMyApp_Email_Subject"); } }
		public static string RateMyApp_Email_To { get { return Get("RateMyApp_Email_To"); } }
		public static string RateMyApp_Part1_Message { get { return Get("RateMyApp_Part1_Message"); } }
		public static string RateMyApp_Part1_No { get { return Get("RateMyApp_Part1_No"); } }
		public static string RateMyApp_Part1_Title { get { return Get("RateMyApp_Part1_Title"); } }
		public static string RateMyApp_Part1_Yes { get { return Get("RateMyApp_Part1_Yes"); } }
		public static string RateMyApp_Part2_Message { get { return Get("RateMyApp_Part2_Message"); } }
		public static string RateMyApp_Part2_No { get { return Get("RateMyApp_Part2_No"); } }
		public static string RateMyApp_Part2_Title { get { return Get("RateMyApp_Part2_Title"); } }
		public static string RateMyApp_Part2_Yes { get { return Get("RateMyApp_Part2_Yes"); } }
		public static string Store_AlreadyOwnItem { get { return Get("Store_AlreadyOwnItem"); } }
		public static string Store_InitNotCompleted { get { return Get("Store_InitNotCompleted"); } }
		public static string Store_ItemFullyUpgraded { get { return Get("Store_ItemFullyUpgraded"); } }
		public static string Store_NotEnoughCoins { get { return Get("Store_NotEnoughCoins"); } }
		public static string Store_OwnedLabel { get { return Get("Store_OwnedLabel"); } }
		public static string Store_RequiresInternet { get { return Get("Store_RequiresInternet"); } }
		public static string Store_UnlockAtChallenge { get { return Get("Store_UnlockAtChallenge"); } }
		public static string Store_UnlockByCollectingVehicle { get { return Get("Store_UnlockByCollectingVehicle"); } }
		public static string Store_UnlockByCompletingChallenges { get { return Get("Store_UnlockByCompletingChallenges"); } }
		public static string Store_UnlockByCompletingSpecificChallenge { get { return Get("Store_UnlockByCompletingSpecificChallenge"); } }
		public static string Tutorial_Gift_Insurance { get { return Get("Tutorial_Gift_Insurance"); } }
		public static string Tutorial_Gift_UFO { get { return Get("Tutorial_Gift_UFO"); } }
		public static string UFO_AskForIAP { get { return Get("UFO_AskForIAP"); } }
		public static string WatchVideo_Ask_Message { get { return Get("WatchVideo_Ask_Message"); } }
		public static string WatchVideo_Ask_Yes { get { return Get("WatchVideo_Ask_Yes"); } }
		public static string WatchVideo_NoVideo { get { return Get("WatchVideo_NoVideo"); } }
	}

	/// <summary>
	/// Puts its term's text on the UILabel of its object when enabled.
	/// </summary>
	public class Localize : MonoBehaviour
	{
		public string Term;

		/// <summary>
		/// Only a UILabel is filled, and only when the component is enabled; I2's Localize also
		/// drives other text components and refreshes when the language changes.
		/// </summary>
		void OnEnable()
		{
			UILabel label = GetComponent<UILabel>();
			if (label != null && !string.IsNullOrEmpty(Term)) label.text = ScriptLocalization.Get(Term);
		}
	}
}

/*
 * Forwards game analytics events to the AmplitudeAndroid wrapper. Init picks the app id from
 * AppSettings.TESTING, starts a session and subscribes the private handlers to the
 * AnalyticsComponent's events. Unity's pause and quit callbacks then end and restart sessions.
 * Each handler builds a property dictionary, often adding the player's challenge and coin groups,
 * and sends it through LogEvent, which drops every event while the china flag is set. Milestone
 * handlers log twice: once under a fixed name, and once with the count appended so each milestone
 * becomes its own event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AmplitudeController : MonoBehaviour, IAnalyticsProviderController {
	/// <summary>
	/// Set in Init when the system language is Chinese; from then on LogEvent discards all events,
	/// though sessions still start and end.
	/// </summary>
	bool china = false;

    string appId = "YOUR_AMPLITUDE_APP_ID";
    string testAppId = "YOUR_AMPLITUDE_TEST_APP_ID";

	public void Init (AnalyticsComponent boss) {
		if (AppSettings.TESTING) {
			AmplitudeAndroid.Initialize(testAppId, PlayerData.GetUserID());
		} else {
			AmplitudeAndroid.Initialize(appId, PlayerData.GetUserID());
		}
		AmplitudeAndroid.StartSession();
		RegisterForEvents(boss);
		// Only SystemLanguage.Chinese sets the flag, and nothing here clears it, so it stays true
		// for the component's lifetime.
		if (Application.systemLanguage == SystemLanguage.Chinese){
			china = true;
		}
	}
	
	public void OnApplicationQuit () {
		AmplitudeAndroid.EndSession();
		// Only quit forces an upload; pausing just ends the session.
		AmplitudeAndroid.UploadEvents();
	}
	
	public void OnApplicationPause (bool pause) {
		if (pause) {
			AmplitudeAndroid.EndSession();
		} else {
			// Resuming makes the same id choice as Init before starting a fresh session, since
			// pausing ended the previous one.
			AmplitudeAndroid.Initialize(AppSettings.TESTING ? testAppId : appId, PlayerData.GetUserID());
			AmplitudeAndroid.StartSession();
		}
	}
	
	/// <summary>
	/// Subscribes with +=, so calling this twice on the same component would log every event twice.
	/// </summary>
	public void RegisterForEvents (AnalyticsComponent boss) {
		// only things that don't have base reference functionality
		boss.onNewPlayer 				+= OnNewPlayer;
		boss.onStoreVisit 				+= OnStoreVisit;
		boss.onChallengePlayed 			+= OnChallengePlayed;
		boss.onChallengeCompleted 		+= OnChallengeCompleted;
		boss.onIap 						+= OnIAP;
		boss.onNewSession 				+= OnNewSession;
		boss.onVirtualPurchase 			+= OnVirtualPurchase;
		boss.onDailyActivePlayer 		+= OnDailyActivePlayer;
		
		boss.onChallengeFailMilestone	+= OnChallengeFailMilestone;
		boss.onCoinsSpentMilestone		+= OnCoinsSpentMilestone;
		boss.onCoinsEarnedMilestone		+= OnCoinsEarnedMilestone;
		boss.onChallengesCompletedMilestone	+= OnChallengeCompletedMilestone;
		boss.onChallengesPlayedMilestone	+= OnChallengePlayedMilestone;
	}

	/// <summary>
	/// Every handler logs through here; variables may be null, as OnDailyActivePlayer passes, and
	/// is handed to the wrapper unchanged.
	/// </summary>
	void LogEvent(string name, Dictionary<string,object> variables = null){
		if (china){
			return;
		}
		AmplitudeAndroid.LogEvent(name, variables);
	}

	/// <summary>
	/// With totalCoinsEarned 1500 this logs "Coins Eearned Milestone" and "Coins Eearned Milestone
	/// - 1500"; the count is not zero-padded, unlike the challenge milestones.
	/// </summary>
	void OnCoinsEarnedMilestone (object sender, CoinsEarnedMilestoneEvent e) {
		LogEvent(
			"Coins Eearned Milestone",
			new Dictionary<string, object>() {
				{"coins earned", e.totalCoinsEarned.ToString()},
				{"played", AnalyticsComponent.GetChallengePlayedGroup()},
				{"completed", AnalyticsComponent.GetChallengesCompletedGroup()}
		});
		// milestone event
		LogEvent(
			"Coins Eearned Milestone - " + e.totalCoinsEarned,
			new Dictionary<string, object>() {
				{"coins earned", e.totalCoinsEarned.ToString()},
				{"played", AnalyticsComponent.GetChallengePlayedGroup()},
				{"completed", AnalyticsComponent.GetChallengesCompletedGroup()}
		});
	}

	void OnCoinsSpentMilestone (object sender, CoinsSpentMilestoneEvent e) {
		LogEvent(
			"Coins Spent Milestone",
			new Dictionary<string, object>() {
				{"coins spent - total", e.totalCoinsSpent.ToString()},
				{"played", AnalyticsComponent.GetChallengePlayedGroup()},
				{"completed", AnalyticsComponent.GetChallengesCompletedGroup()}
		});
		LogEvent(
			"Coins Spent Milestone - " + e.totalCoinsSpent,
			new Dictionary<string, object>() {
				{"coins spent - total", e.totalCoinsSpent.ToString()},
				{"played", AnalyticsComponent.GetChallengePlayedGroup()},
				{"completed", AnalyticsComponent.GetChallengesCompletedGroup()}
		});
	}

	/// <summary>
	/// The second event pads the count to three digits, so 7 failures yield "Challenge - Lost
	/// Milestones - 007", and it swaps the failed count for the coin groups.
	/// </summary>
	void OnChallengeFailMilestone (object sender, ChallengesMilestoneEvent e) {
		LogEvent(
			"Challenge - Lost Milestones",
			new Dictionary<string, object>() {
				{"failed", e.challengesFailed.ToString()},
				{"played", AnalyticsComponent.GetChallengePlayedGroup()},
				{"completed", AnalyticsComponent.GetChallengesCompletedGroup()}
		});
		// milestone event
		LogEvent(
			"Challenge - Lost Milestones - " + e.challengesFailed.ToString("000"),
			new Dictionary<string, object>() {
				{"played", AnalyticsComponent.GetChallengePlayedGroup()},
				{"completed", AnalyticsComponent.GetChallengesCompletedGroup()},
				{"earned", AnalyticsComponent.GetCoinsEarnedGroup()},
				{"spent", AnalyticsComponent.GetCoinsSpentGroup()}
		});
	}

	/// <summary>
	/// Takes only the event argument; the group event carries just the padded count, while the
	/// per-milestone event carries the other four groups.
	/// </summary>
	void OnChallengeCompletedMilestone (ChallengesMilestoneEvent e) {
		// milestone group event
		LogEvent(
			"Challenge - Completed Milestones",
			new Dictionary<string, object>() {
				{"completed",e.challengesCompleted.ToString("000")},
		});
		// milestone event
		LogEvent(
			"Challenge - Completed Milestones - " + e.challengesCompleted.ToString("000"),
			new Dictionary<string, object>() {
				{"failed", AnalyticsComponent.GetChallengesFailedGroup()},
				{"played", AnalyticsComponent.GetChallengePlayedGroup()},
				{"earned", AnalyticsComponent.GetCoinsEarnedGroup()},
				{"spent", AnalyticsComponent.GetCoinsSpentGroup()}
		});
	}
	
	void OnChallengePlayedMilestone (ChallengesMilestoneEvent e) {
		LogEvent(
			"Challenge - Played Milestones",
			new Dictionary<string, object>() {
				{"played",e.challengesPlayed.ToString("000")},
			});
		LogEvent(
			"Challenge - Played Milestones - " + e.challengesPlayed.ToString("000"),
			new Dictionary<string, object>() {
				{"failed", AnalyticsComponent.GetChallengesFailedGroup()},
				{"completed", AnalyticsComponent.GetChallengesCompletedGroup()},
				{"earned", AnalyticsComponent.GetCoinsEarnedGroup()},
				{"spent", AnalyticsComponent.GetCoinsSpentGroup()}
		});
	}

	void OnDailyActivePlayer (object sender, AnalyticsEvent e) {
		LogEvent(
			"Daily Player Active",
			null
			);
	}

	void OnVirtualPurchase (object sender, VirtualPurchaseEvent e) {
		// A first purchase (purchaseOrder 1) produces three events: the "- First" one, the general
		// one and the one named after itemId; later purchases produce only the last two.
		if (e.purchaseOrder == 1) {
			LogEvent(
				"Virtual Item Purchased - First",
				new Dictionary<string, object>() {
					{"name", e.itemId.ToString()},
					{"item price", e.itemPrice.ToString()},
					{"bought in challenge", e.inChallenge},
					{"played", AnalyticsComponent.GetChallengePlayedGroup()},
					{"completed", AnalyticsComponent.GetChallengesCompletedGroup()}
			});
		}
		LogEvent(
			"Virtual Item Purchased",
			new Dictionary<string, object>() {
				{"name", e.itemId.ToString()},
				{"item price", e.itemPrice.ToString()},
				{"played", AnalyticsComponent.GetChallengePlayedGroup()},
				{"completed", AnalyticsComponent.GetChallengesCompletedGroup()}
		});
		// milestone event
		LogEvent(
			"Virtual Item Purchased - " + e.itemId,
			new Dictionary<string, object>() {
				{"item price", e.itemPrice.ToString()},
				{"played", AnalyticsComponent.GetChallengePlayedGroup()},
				{"completed", AnalyticsComponent.GetChallengesCompletedGroup()}
		});
	}

	void OnNewSession (object sender, AnalyticsEvent e) {
		// The session number is read from the player's SESSIONS_PLAYED stat at logging time, not
		// from the event.
		LogEvent(
			"Play Sessions",
			new Dictionary<string, object>() {
				{"session number", PlayerData.i.GetStat(StatType.SESSIONS_PLAYED).totalValue.ToString()}
		});
	}

	void OnIAP (object sender, InAppPurchaseEvent e) {
		LogEvent(
			"IAP",
			new Dictionary<string, object>() {
				{"iapId", e.iapId.ToString()},
				{"value", e.value.ToString()},
				{"in-challenge", e.inChallenge.ToString()},
				{"store", e.store},
				{"played", AnalyticsComponent.GetChallengePlayedGroup()},
				{"completed", AnalyticsComponent.GetChallengesCompletedGroup()}
		});
	}

	/// <summary>
	/// Logs the id once as a property and once in the event name, the latter also recording
	/// firstSession.
	/// </summary>
	void OnChallengeCompleted (object sender, ChallengeCompletedEvent e) {
		LogEvent(
			"Challenge_Completed",
			new Dictionary<string, object>() {
				{"challenge", e.challengeId},
		});
		// milestone event
		LogEvent(
			"Challenge Completed - " + e.challengeId,
			new Dictionary<string, object>() {
				{"played", AnalyticsComponent.GetChallengePlayedGroup()},
				{"completed", AnalyticsComponent.GetChallengesCompletedGroup()},
				{"firstSession", e.firstSession.ToString()}
		});
	}

	void OnChallengePlayed (object sender, ChallengePlayedEvent e) {
		LogEvent(
			"Challenge-Result",
			new Dictionary<string, object>() {
				{"levelId", e.challengeId}
		});
	}

	void OnStoreVisit (object o, StoreVisitEvent e) {
		string visitName = string.Empty;
		// iapList picks "IAP Visit" or "Store Visit"; the "- First" event reuses that name.
		if (e.iapList) {
			visitName = "IAP Visit";
		} else {
			visitName = "Store Visit";
		}
		// Besides the completed count, the properties mix a random bool, float and int with the
		// current DateTime, sending several value types through one dictionary.
		LogEvent(
			visitName,
			new Dictionary<string, object>() {
				{"challenges completed", e.challengesCompleted.ToString()},
				{"test bool", UnityEngine.Random.value<0.5f? true: false},
				{"test float", UnityEngine.Random.value},
				{"test int", UnityEngine.Random.Range(0,10)},
				{"test object", DateTime.Now}
			});
		if (e.firstVisit) {
			LogEvent(
				visitName + " - First",
				new Dictionary<string, object>() {
					{"challenges completed", e.challengesCompleted.ToString()}
			});
		}
	}
	
	void OnNewPlayer (object o, AnalyticsEvent e) {
		// Sends an empty dictionary rather than null, unlike OnDailyActivePlayer.
		LogEvent(
			"New Player",
			new Dictionary<string, object>() {}
			);
	}
}

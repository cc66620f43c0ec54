/*
 * Awake keeps the latest instance in a static field, hands it to the three provider controllers,
 * then raises the startup events and updates the session count and last-played time. Each static
 * method returns at once when there is no instance or no handler on its event; otherwise it fills
 * an event object from its arguments, PlayerData stats and the challenge in GameSetup, and raises
 * it. The GetGroup helpers turn stat totals into range labels from the bound tables. Startup
 * events reach only handlers attached before they are raised, such as during the controllers' Init
 * calls.
 */
using UnityEngine;
using System;

/// <summary>
/// Added by type to the persistent object. Creates the three analytics providers, reports the new
/// player, session and daily active events, and turns the game's static calls into events for the
/// providers. Without an instance the static calls do nothing.
/// </summary>
public class AnalyticsComponent : MonoBehaviour {

	/// <summary>
	/// Set by every Awake, so the last instance to wake receives all static calls; nothing here
	/// clears it.
	/// </summary>
	private static AnalyticsComponent ins;

	/// <summary>
	/// The first twelve events pass the component as sender; the Action events below pass only
	/// their payload.
	/// </summary>
	public event EventHandler<AnalyticsEvent> onNewPlayer;
	public event EventHandler<AnalyticsEvent> onNewSession;
	public event EventHandler<AnalyticsEvent> onDailyActivePlayer;
	public event EventHandler<StoreVisitEvent> onStoreVisit;
	public event EventHandler<ChallengePlayedEvent> onChallengePlayed;
	public event EventHandler<ChallengeCompletedEvent> onChallengeCompleted;
	public event EventHandler<InAppPurchaseEvent> onIap;
	public event EventHandler<VirtualPurchaseEvent> onVirtualPurchase;
	public event EventHandler<ChallengesMilestoneEvent> onChallengeFailMilestone;
	public event EventHandler<CoinsSpentMilestoneEvent> onCoinsSpentMilestone;
	public event EventHandler<CoinsEarnedMilestoneEvent> onCoinsEarnedMilestone;
	public event EventHandler<MonetizationEvent> onMonetization;
	public event Action<ChallengesMilestoneEvent> onChallengesCompletedMilestone;
	public event Action<ChallengesMilestoneEvent> onChallengesPlayedMilestone;
	public event Action<UnlimitedPlayedEvent> onUnlimitedPlayed;
	public event Action<string, bool> onCollectorsClubVisit;
	public event Action<string, string> onCarUnlocked;
	public event Action<string> onCarSentToShowroom;
	public event Action<bool, bool> onAskToRate;
	public event Action<string, string> onRegisterExperiment;

	// Lower bounds of the groups that the providers send instead of exact totals.
	static int[] playedGroups = new int[] { 0, 5, 10, 20, 50, 100, 200, 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000 };
	static int[] completedGroups = new int[] { 0, 1, 2, 5, 10, 15, 20, 25, 30, 35, 40, 45, 50, 70, 100, 120, 150, 175, 200 };
	static int[] failedGroups = new int[] { 0, 1, 3, 5, 10, 20, 50, 100, 200, 500, 1000, 5000, 10000 };
	/// <summary>
	/// Shared by coins earned and coins spent.
	/// </summary>
	static int[] coinGroups = new int[] { 0, 1000, 2000, 5000, 10000, 20000, 50000, 100000, 200000, 500000, 1000000 };
	static int[] smallGroups = new int[] { 0, 1, 2, 5, 10, 20, 50, 100, 200, 500, 1000 };

	void Awake () {
		ins = this;

		// The controllers are set up before any event below is raised, so handlers they attach see
		// the startup events.
		gameObject.AddComponent<AmplitudeController>().Init(this);
		gameObject.AddComponent<GoogleUAnalyticsController>().Init(this, AppSettings.VERSION, AppSettings.StoreString);
		gameObject.AddComponent<UnityAnalyticsController>().Init(this, AppSettings.VERSION, AppSettings.StoreString);

		if (PlayerData.newPlayer && onNewPlayer != null) {
			onNewPlayer(this, new AnalyticsEvent());
		}

		// Counted before onNewSession fires, so handlers see a total that includes this session;
		// ChallengeCompleted's first-session test of at most 1 depends on this.
		PlayerData.i.incStat(StatType.SESSIONS_PLAYED, 1);
		if (onNewSession != null) {
			onNewSession(this, new AnalyticsEvent());
		}

		// The first launch of each calendar day counts as a daily active player.
		if (new DateTime(PlayerData.i.lastTimePlayed).Date != DateTime.Now.Date && onDailyActivePlayer != null) {
			onDailyActivePlayer(this, new AnalyticsEvent());
		}
		// Local time in ticks, written after the check; a stored 0 reads as year 1, which differs
		// from today, so it counts as a new day.
		PlayerData.i.lastTimePlayed = DateTime.Now.Ticks;
	}

	static int Total(StatType stat) {
		// The stat's float total is cut to an int, dropping any fraction.
		return (int)PlayerData.i.GetStat(stat).totalValue;
	}

	static int CurrentGame(StatType stat) {
		// Same as Total but for the current game's value.
		return (int)PlayerData.i.GetStat(stat).currentGameValue;
	}

	/// <summary>
	/// The challenge being played, or "none" outside the Play scene.
	/// </summary>
	static string InChallenge() {
		// Both the Play scene and a set challenge are needed; a challenge left in GameSetup
		// outside that scene still reads as none.
		if (Application.loadedLevelName == AppSettings.PLAY_LEVEL_NAME && GameSetup.chal != null) {
			return GameSetup.chal.data.challengeId;
		}
		return "none";
	}

	static ChallengesMilestoneEvent ChallengesMilestone() {
		// Starts from the three stored totals; each milestone call then overwrites one with its
		// own argument.
		ChallengesMilestoneEvent e = new ChallengesMilestoneEvent();
		e.challengesCompleted = Total(StatType.CHALLENGES_COMPLETED);
		e.challengesFailed = Total(StatType.CHALLENGES_FAILED);
		e.challengesPlayed = Total(StatType.CHALLENGES_PLAYED);
		return e;
	}

	public static void StoreVisit () {
		if (ins == null || ins.onStoreVisit == null)
			return;
		StoreVisitEvent e = new StoreVisitEvent();
		e.challengesCompleted = Total(StatType.CHALLENGES_COMPLETED);
		// The caller counts the visit first, so the first visit reads 1.
		e.firstVisit = Total(StatType.STORE_VISIT) == 1;
		// Always sent as false.
		e.iapList = false;
		e.inChallenge = InChallenge();
		ins.onStoreVisit(ins, e);
	}

	public static void Monetization (string action, int value = 0) {
		if (ins == null || ins.onMonetization == null)
			return;
		MonetizationEvent e = new MonetizationEvent();
		e.action = action;
		e.value = value;
		ins.onMonetization(ins, e);
	}

	public static void VirtualItemPurchased (StoreItem item) {
		if (ins == null || ins.onVirtualPurchase == null)
			return;
		VirtualPurchaseEvent e = new VirtualPurchaseEvent();
		e.itemId = item.id;
		e.itemPrice = item.data.price;
		e.inChallenge = InChallenge();
		// The order comes from PlayerData's purchase counter as it stands when this is called.
		e.purchaseOrder = PlayerData.i.virtualItemsPurchased;
		ins.onVirtualPurchase(ins, e);
	}

	public static void IAP (string iapId, float price, string store, string transactionId) {
		if (ins == null || ins.onIap == null)
			return;
		InAppPurchaseEvent e = new InAppPurchaseEvent();
		e.iapId = iapId;
		e.value = price;
		e.inChallenge = InChallenge();
		e.store = store;
		// The order is the IAP_PURCHASED total at call time, so whether it counts this purchase
		// depends on when the caller adds it.
		e.purchaseOrder = Total(StatType.IAP_PURCHASED);
		e.transactionId = transactionId;
		ins.onIap(ins, e);
	}

	public static void CoinsSpentMilestone (int totalCoinsSpent) {
		if (ins == null || ins.onCoinsSpentMilestone == null)
			return;
		CoinsSpentMilestoneEvent e = new CoinsSpentMilestoneEvent();
		e.totalCoinsSpent = totalCoinsSpent;
		ins.onCoinsSpentMilestone(ins, e);
	}

	public static void CoinsEarnedMilestone (int totalCoinsEarned, int challengesCompleted) {
		if (ins == null || ins.onCoinsEarnedMilestone == null)
			return;
		CoinsEarnedMilestoneEvent e = new CoinsEarnedMilestoneEvent();
		e.totalCoinsEarned = totalCoinsEarned;
		ins.onCoinsEarnedMilestone(ins, e);
	}

	public static void AskedToRateGame (bool wasFirstYes, bool wasSecondYes) {
		if (ins == null || ins.onAskToRate == null)
			return;
		ins.onAskToRate(wasFirstYes, wasSecondYes);
	}

	/// <summary>
	/// Coins, double taps and insurance are the current game's counts.
	/// </summary>
	public static void LogLevel (bool won, int score, int starsEarned, int attempts) {
		if (ins == null || ins.onChallengePlayed == null)
			return;
		ChallengePlayedEvent e = new ChallengePlayedEvent();
		// Expects GameSetup.chal to be set; the challenge id is read from it.
		e.challengeId = GameSetup.chal.data.challengeId;
		e.won = won;
		e.coinsEarned = CurrentGame(StatType.CASH_EARNED);
		e.doubleTapUsed = CurrentGame(StatType.DOUBLE_TAP_CAR);
		e.insuranceUsed = CurrentGame(StatType.INSURANCE_USED);
		e.score = score;
		e.starsEarned = starsEarned;
		e.attempts = attempts;
		ins.onChallengePlayed(ins, e);
	}

	public static void ChallengeCompleted (float gameLength) {
		if (ins == null || ins.onChallengeCompleted == null)
			return;
		ChallengeCompletedEvent e = new ChallengeCompletedEvent();
		e.challengeId = GameSetup.chal.data.challengeId;
		// True in the first session, since Awake has already counted it before any challenge ends.
		e.firstSession = Total(StatType.SESSIONS_PLAYED) <= 1;
		ins.onChallengeCompleted(ins, e);
	}

	public static void LogUnlimited (int score) {
		if (ins == null || ins.onUnlimitedPlayed == null)
			return;
		UnlimitedPlayedEvent e = new UnlimitedPlayedEvent();
		e.challengeId = GameSetup.chal.data.challengeId;
		e.coinsEarned = CurrentGame(StatType.CASH_EARNED);
		e.doubleTapUsed = CurrentGame(StatType.DOUBLE_TAP_CAR);
		e.insuranceUsed = CurrentGame(StatType.INSURANCE_USED);
		// Raised without a sender, unlike the EventHandler events.
		ins.onUnlimitedPlayed(e);
	}

	public static void ChallengeFailMilestone (int challengesFailed) {
		if (ins == null || ins.onChallengeFailMilestone == null)
			return;
		ChallengesMilestoneEvent e = ChallengesMilestone();
		// The argument replaces the stored failed total in the event.
		e.challengesFailed = challengesFailed;
		ins.onChallengeFailMilestone(ins, e);
	}

	public static void ChallengesPlayedMilestone (int challengesPlayed) {
		if (ins == null || ins.onChallengesPlayedMilestone == null)
			return;
		ChallengesMilestoneEvent e = ChallengesMilestone();
		e.challengesPlayed = challengesPlayed;
		ins.onChallengesPlayedMilestone(e);
	}

	public static void ChallengesCompletedMilestone (int challengesCompleted) {
		if (ins == null || ins.onChallengesCompletedMilestone == null)
			return;
		ChallengesMilestoneEvent e = ChallengesMilestone();
		e.challengesCompleted = challengesCompleted;
		ins.onChallengesCompletedMilestone(e);
	}

	/// <summary>
	/// The group holding the stat's total, e.g. "20-49", or "100000+" for the last one.
	/// </summary>
	static string GetGroup (StatType stat, int[] groups) {
		// Needs ascending bounds: g moves up while the next bound is at most the value. With
		// completedGroups, 7 passes 1, 2 and 5 and stops at 10, giving "5-9"; 0 stops at once,
		// giving "0-0"; a value below the first bound also gets the first group.
		int value = Total(stat);
		int g = 0;
		while (g + 1 < groups.Length && groups[g + 1] <= value)
			g++;
		if (g + 1 < groups.Length)
			return groups[g] + "-" + (groups[g + 1] - 1);
		// Reached only at the last bound, e.g. 1000 or more with smallGroups gives "1000+".
		return groups[g] + "+";
	}

	public static string GetChallengePlayedGroup () {
		return GetGroup(StatType.CHALLENGES_PLAYED, playedGroups);
	}

	public static string GetChallengesCompletedGroup () {
		return GetGroup(StatType.CHALLENGES_COMPLETED, completedGroups);
	}

	public static string GetChallengesFailedGroup () {
		return GetGroup(StatType.CHALLENGES_FAILED, failedGroups);
	}

	public static string GetCoinsEarnedGroup () {
		return GetGroup(StatType.CASH_EARNED, coinGroups);
	}

	public static string GetCoinsSpentGroup () {
		return GetGroup(StatType.CASH_SPENT, coinGroups);
	}

	public static string GetInsuranceUsedGroup () {
		return GetGroup(StatType.INSURANCE_USED, smallGroups);
	}

	public static string GetStarGroup () {
		return GetGroup(StatType.STARS_COLLECTED, smallGroups);
	}
}

/*
 * Reports game activity to Google Universal Analytics through a GoogleUA_App component that it
 * adds to its own GameObject. Init configures that component, creates the two shared dictionaries,
 * subscribes handlers to the AnalyticsComponent events and logs a launch event. Each reporting
 * handler first rebuilds the shared dimensions and metrics through PrepareDefaultCustomData, may
 * add hit-specific entries, then passes both dictionaries to logEvent, logScreen or logECommerce.
 * Every hit reuses the same two dictionaries, so the clear-and-refill step has to come before each
 * log call.
 */
using UnityEngine;
using System.Collections.Generic;






public class GoogleUAnalyticsController : MonoBehaviour, IAnalyticsProviderController
{
	
	/// <summary>
	/// Created in Init before any handler is subscribed, so handlers reached through the subscribed
	/// events find it assigned.
	/// </summary>
	private GoogleUA_App ga;
	
	// Custom dimensions
	enum CustomDimensions
	{
        /// <summary>
        /// The numeric values, not the declaration order, become the dictionary keys; for example
        /// User_InstallDay is sent under key 2 and User_Experimentation under key 15.
        /// </summary>
        Session_DaysSinceInstall                = 3,
        User_InstallDay                         = 2,
        Hit_PurchasedOrder                      = 8,
        Hit_TotalInsuranceUsed                  = 7,
        Hit_TotalLevelsCompleted                = 6,
        User_Type                               = 10,
        User_InstallSource                      = 11,
        User_ID                                 = 12,
        Hit_TotalCoinsEarned                    = 13,
        Hit_TotalStars                          = 14,
        User_Experimentation                    = 15
	}

	// Custom metrics
	enum CustomMetrics
	{
        /// <summary>
        /// Same scheme as the dimensions: AddCustomMetric casts the member to its value, so
        /// Level_Cleared goes out as key 1 and Level_Attempts as key 10.
        /// </summary>
        Level_CoinsEarned                 = 5,
        Level_DoubleTapUsed               = 3,
        Level_IAPPurchasedInLevel         = 6,
        Level_InsuranceUsed               = 4,
        Level_Cleared			          = 1,
        Level_Played                      = 2,
        IAP_Revenues                      = 7,
        Level_Score                       = 8,
        Level_Star_Earned                 = 9,
        Level_Attempts                    = 10
	}

	
	// These are used in every Google UA message.
	Dictionary<int, string> dimensions;
	/// <summary>
	/// Both dictionaries are shared by every log call and are cleared and refilled per hit, so a
	/// handler's extra entries stay until the next PrepareDefaultCustomData.
	/// </summary>
	Dictionary<int, decimal> metrics;
	
	public void Init(AnalyticsComponent boss, string version, string platform)
	{
		
		// The component is added to this controller's own GameObject, so it lives and dies with
		// that object.
		ga = this.gameObject.AddComponent<GoogleUA_App>();
		
		ga.version       = version;
		
		ga.useSSL        = false; // This needs to be false.
		ga.appName       = "BadTraffic";
		ga.userId        = PlayerData.GetUserID();
		ga.trackingCode  = "YOUR_TRACKING_CODE"; // UA-XXXXXXXXXX-X
		
		ga.debug = false;
		// Start the google UA service - there is no calling "Start GA" - this is fully instantiated now in this line.
		ga.Init();
		
		// These must exist before PrepareDefaultCustomData runs, since it clears them, and before
		// events are subscribed, since the handlers fill them.
		dimensions = new Dictionary<int, string>();
		metrics = new Dictionary<int, decimal>();

		RegisterForEvents(boss);
		// Fills the default dimensions so that the launch event below carries them.
		PrepareDefaultCustomData();
        ga.logEvent("Game Launch", null, null, 1, dimensions, metrics);
		
	}
	
	public void OnApplicationQuit()
	{
		
	}
	
	public void OnApplicationPause(bool didPause)
	{
		
	}
	
	public void RegisterForEvents(AnalyticsComponent boss)
	{
		boss.onNewPlayer += OnNewPlayer;
		boss.onStoreVisit += OnStoreVisit;
        boss.onChallengePlayed += OnChallengePlayed;
        boss.onChallengeCompleted += OnChallengeCompleted;
		boss.onIap += OnIAP;
        boss.onNewSession += OnNewSession;
		boss.onVirtualPurchase += OnVirtualPurchase;
		boss.onDailyActivePlayer += OnDailyActivePlayer;
		boss.onChallengeFailMilestone += OnChallengeFailMilestone;
		boss.onCoinsSpentMilestone += OnCoinsSpentMilestone;
		boss.onCoinsEarnedMilestone += OnCoinsEarnedMilestone;
		boss.onMonetization += OnMonetization;
		boss.onUnlimitedPlayed += OnUnlimitedPlayed;
		boss.onCollectorsClubVisit += OnCollectorsClubVisit;
		boss.onCarUnlocked += OnCarCollected;
		boss.onCarSentToShowroom += OnCarSentToShowroom;
		boss.onAskToRate += OnAskedToRate;
		
		boss.onRegisterExperiment += OnRegisterExperiment;
		
	}
	
	private void OnMonetization(object sender, MonetizationEvent e)
	{

	}
	
	private void OnCoinsEarnedMilestone(object sender, CoinsEarnedMilestoneEvent e)
	{
		
	}

	private void OnCoinsSpentMilestone(object sender, CoinsSpentMilestoneEvent e)
	{
		
	}

	private void OnChallengeFailMilestone(object sender, ChallengesMilestoneEvent e)
	{
		
	}

	private void OnDailyActivePlayer(object sender, AnalyticsEvent e)
	{
		
		PrepareDefaultCustomData();
        ga.logEvent("Player Active", null, null, 1, dimensions, metrics);
		
	}

	private void ClearCustomData()
    {
        // Emptying both dictionaries is what lets the Add calls that follow reuse the same keys
        // without a duplicate-key exception.
        this.dimensions.Clear();
        this.metrics.Clear();
    }

    private void AddCustomDimension(CustomDimensions dim, string value)
    {
        // Dictionary.Add throws ArgumentException if the key is already present, so each dimension
        // can be added only once between clears.
        this.dimensions.Add((int)dim, value);
    }

    private void AddCustomMetric(CustomMetrics metric, decimal value)
    {
        // Same duplicate-key rule as for dimensions; int values from the callers reach here
        // through implicit conversion to decimal.
        this.metrics.Add((int)metric, value);
    }
	

	
	private void PrepareDefaultCustomData()
	{
		// The clear is required: every handler calls this on the same dictionaries, and re-adding
		// a default key without it would throw.
		this.ClearCustomData();
		
		// Ten dimensions and no metrics are added here, so a hit that adds nothing else sends an
		// empty metrics dictionary.
		this.AddCustomDimension( CustomDimensions.Session_DaysSinceInstall, PlayerData.i.daysSinceInstall.ToString() );
		// Formats the install date as eight digits: year, then month, then day.
		this.AddCustomDimension( CustomDimensions.User_InstallDay, PlayerData.i.installDate.ToString("yyyyMMdd") );
		this.AddCustomDimension( CustomDimensions.Hit_TotalInsuranceUsed, AnalyticsComponent.GetInsuranceUsedGroup() );
		// The converted flag picks between "Paid" and "Free".
		this.AddCustomDimension( CustomDimensions.User_Type, PlayerData.i.converted ? "Paid" : "Free" );
		this.AddCustomDimension( CustomDimensions.User_InstallSource, AppSettings.StoreString);
		this.AddCustomDimension( CustomDimensions.User_ID, PlayerData.GetUserID());
        this.AddCustomDimension( CustomDimensions.Hit_TotalLevelsCompleted, AnalyticsComponent.GetChallengesCompletedGroup());
		this.AddCustomDimension( CustomDimensions.Hit_TotalCoinsEarned, AnalyticsComponent.GetCoinsEarnedGroup());
        this.AddCustomDimension( CustomDimensions.Hit_TotalStars, AnalyticsComponent.GetStarGroup());
        this.AddCustomDimension( CustomDimensions.User_Experimentation, GetExperimentationString());
	}

	private string GetExperimentationString()
	{
		// An experimentProgressionOrder of 0 yields "ProgSave"; any other value yields
		// "ProgCrash".
		return "Prog" + (PlayerData.i.experimentProgressionOrder == 0 ? "Save" : "Crash");
	}

	private void OnVirtualPurchase( object sender, VirtualPurchaseEvent e )
    {
		this.PrepareDefaultCustomData();

        // Hit_PurchasedOrder is not among the defaults, so adding it right after the rebuild
        // cannot collide with an existing key.
        this.AddCustomDimension( CustomDimensions.Hit_PurchasedOrder, e.purchaseOrder.ToString());

		// Send a purchase event.
        this.ga.logEvent("Virtual Purchase", e.itemId, e.inChallenge, e.itemPrice, dimensions, metrics);
		
		// A purchaseOrder of 1 sends a second event with identical data, so the first purchase is
		// counted under both names.
		if (e.purchaseOrder == 1)
        {
			// Send first time event.
			this.ga.logEvent("First Virtual Purchase", e.itemId, e.inChallenge, e.itemPrice, dimensions, metrics);
			
		}
    }

    private void OnNewSession( object sender, AnalyticsEvent e )
    {
    }

    private void OnIAP(object sender, InAppPurchaseEvent e)
    {
        this.PrepareDefaultCustomData();
		
        this.AddCustomDimension( CustomDimensions.Hit_PurchasedOrder, e.purchaseOrder.ToString());

        // Example: a value of 0.99 gives about 0.693 revenue, which the events below send as the
        // integer 69 because the cast after multiplying by 100 truncates.
        float revenue = 0.7f * e.value; // includes apple's 30% royalties

        this.AddCustomMetric(CustomMetrics.IAP_Revenues, (decimal) revenue );

        // Send a purchase event.
        this.ga.logEvent("IAP", e.iapId, e.inChallenge, (int)(revenue*100f), dimensions, metrics);
		
		
		if (e.purchaseOrder == 1)
        {
			// Send first time event.
			this.ga.logEvent("First IAP", e.iapId, e.inChallenge, (int)(revenue*100f), dimensions, metrics);
			
		}

        // Rebuilding here drops Hit_PurchasedOrder and IAP_Revenues, so the e-commerce hit carries
        // only the default dimensions and an empty metrics dictionary, with revenue passed as the
        // unscaled float.
        this.PrepareDefaultCustomData();
        this.ga.logECommerce( e.transactionId, /*affiliation*/e.iapId, e.iapId, revenue, dimensions, metrics);

    }

    private void OnChallengeCompleted(object sender, ChallengeCompletedEvent e)
    {
    }

    private void OnChallengePlayed(object sender, ChallengePlayedEvent e)
    {
        // Play in the editor returns before any dictionary is touched, so nothing is sent for
        // levels played there.
        if (Application.isEditor)
        {
            Debug.Log("Not sending level completion log because we are playing in the editor");
            return;
        }
        
        this.PrepareDefaultCustomData();

        // Level_Cleared is 1 for a win and 0 for a loss while Level_Played is always 1, so the
        // totals of the two compare wins with plays.
        this.AddCustomMetric(CustomMetrics.Level_Cleared, e.won ? 1 : 0 );
        this.AddCustomMetric(CustomMetrics.Level_CoinsEarned, e.coinsEarned);
        this.AddCustomMetric(CustomMetrics.Level_DoubleTapUsed, e.doubleTapUsed);
        // Reads the IAP_PURCHASED stat's currentGameValue and truncates it to an int.
        this.AddCustomMetric(CustomMetrics.Level_IAPPurchasedInLevel, (int)PlayerData.i.GetStat(StatType.IAP_PURCHASED).currentGameValue);
        this.AddCustomMetric(CustomMetrics.Level_InsuranceUsed, e.insuranceUsed);
        this.AddCustomMetric(CustomMetrics.Level_Played, 1);
        this.AddCustomMetric(CustomMetrics.Level_Score, e.score);
        this.AddCustomMetric(CustomMetrics.Level_Star_Earned, e.starsEarned);
        this.AddCustomMetric(CustomMetrics.Level_Attempts, e.attempts);
        
		// The challenge id is logged as a screen view carrying the nine level metrics alongside
		// the default dimensions.
		this.ga.logScreen( e.challengeId , dimensions, metrics);
		
    }

    private void LogCoinsEarned( string challengeId, int coinsEarned )
    {
    }
	
	private void OnUnlimitedPlayed(UnlimitedPlayedEvent e)
	{
	    // Unlike OnChallengePlayed, this path has no editor check and sends five metrics, without
	    // Level_Cleared, score, stars or attempts.
	    this.PrepareDefaultCustomData();
		// Log the coin stuff.
        this.AddCustomMetric(CustomMetrics.Level_CoinsEarned, e.coinsEarned);

        this.AddCustomMetric(CustomMetrics.Level_DoubleTapUsed, e.doubleTapUsed);
        this.AddCustomMetric(CustomMetrics.Level_IAPPurchasedInLevel, (int)PlayerData.i.GetStat(StatType.IAP_PURCHASED).currentGameValue);
        this.AddCustomMetric(CustomMetrics.Level_InsuranceUsed, e.insuranceUsed);
        this.AddCustomMetric(CustomMetrics.Level_Played, 1);
		
        this.ga.logScreen( e.challengeId, dimensions, metrics );
	}
	
	private void OnStoreVisit(object o, StoreVisitEvent e)
	{
		this.PrepareDefaultCustomData();
        this.ga.logEvent( "Store", e.inChallenge, null, 1, dimensions, metrics);
		
		// A first visit adds a second "First Store" event with the same data.
		if (e.firstVisit)
        {
			this.ga.logEvent( "First Store", e.inChallenge, null, 1, dimensions, metrics);			
		}

	}

    

    private void OnCollectorsClubVisit( string fromLocation, bool firstVisit )
    {
		this.PrepareDefaultCustomData();
		
        // Same pattern as OnStoreVisit: a general event, then a first-time copy when firstVisit is
        // set.
        this.ga.logEvent( "Collectors Club Visit", fromLocation, null, 1, dimensions, metrics);
		
		if (firstVisit)
        {
			// Send first time event.
            this.ga.logEvent( "First Collectors Club Visit", fromLocation, null, 1, dimensions, metrics);
			
		}
    }

    private void OnCarCollected(string carId, string location)
    {
        // The call below passes location before carId, the reverse of this method's parameter
        // order.
        this.PrepareDefaultCustomData();

        //Car Id and location where car was collected
        this.ga.logEvent("Car Collected", location, carId, 1, dimensions, metrics);
    }


    private void OnCarSentToShowroom( string carId )
    {
        this.PrepareDefaultCustomData();
        
        //Car Id
        this.ga.logEvent( "Showroom Car", carId, null, 1, dimensions, metrics );
    }


	private void OnNewPlayer(object o, AnalyticsEvent e)
	{
        this.PrepareDefaultCustomData();
		this.ga.logEvent("New Player",null, null, 1, dimensions, metrics);
	}

	
	private void OnAskedToRate( bool wasFirstYes, bool wasSecondYes )
	{
        this.PrepareDefaultCustomData();
		
		// The label is "Rate" if the first answer was yes, otherwise "Email" if the second was,
		// otherwise "No"; for example (false, true) gives "Email" and (true, true) gives "Rate".
		this.ga.logEvent( "AskedToRate", "WinGameOver", wasFirstYes ? "Rate" : wasSecondYes ? "Email" : "No", 1, dimensions, metrics );
	}

	private void OnRegisterExperiment( string name, string variation )
    {
        this.PrepareDefaultCustomData();
        this.ga.logEvent( "Experiment", name, variation, 1, dimensions, metrics );
    }

    
	
	private void LogConsumable(string challengeId, int insuranceUsed, int doubleTapUsed)
    {
    }
	
}

/*
 * Chartboost interstitial and more-apps provider for AdController. Awake initializes the SDK and
 * marks the network ready 0.1 seconds later. ShowInterstitial stores the caller's callback, and
 * the shown or failed-to-load event invokes it and clears it. In the editor it reports
 * NOTHING_TO_SHOW at once.
 */
using UnityEngine;


public class ChartboostController : AdNetwork, IInterstitialAdNetwork, IAd_MoreGames {
	
	
	public string appId;
	public string appSignature;

	/// <summary>
	/// Callback of the pending interstitial; null when none is pending, so a later event finds
	/// nothing to call.
	/// </summary>
	private AdCompletionDelegate completionCallback;

	public void ShowInterstitial(AdCompletionDelegate callback, string placement){
		completionCallback = callback;
		if (Application.isEditor){
			Log.ads("ChartBoost: In Editor, so returning immediately");
			if (callback!=null)
				callback(AdCompletionCode.NOTHING_TO_SHOW, placement);
			completionCallback = null;
			return;
		}
		
		Chartboost.CBBinding.showInterstitial(placement);
	}
	
	/// <summary>
	/// The placement is not passed to the SDK, and no completion callback is reported.
	/// </summary>
	public void ShowMoreGames(string placement){
		Chartboost.CBBinding.showMoreApps();
	}
	
	
	void Awake() {
		Chartboost.CBBinding.init(appId, appSignature); 
		// initialized is set by the delayed call, so during the first 0.1 seconds
		// AdController.IsReady is false and requests get NOT_READY.
		Invoke("WaitAFewFrames", 0.1f);
	}
	
	void WaitAFewFrames(){
		Log.ads("chartboost ready");
		initialized = true;
	}
	
	/// <summary>
	/// Forwards Unity's pause state to the SDK.
	/// </summary>
	void OnApplicationPause(bool paused){
		Chartboost.CBBinding.pause(paused);
	}

	
	/// <summary>
	/// Only the two failure handlers and the interstitial shown handler are subscribed; the other
	/// did* methods are never attached here.
	/// </summary>
	void OnEnable()
	{
		Chartboost.CBManager.didFailToLoadMoreAppsEvent += didFailToLoadMoreAppsEvent;
		Chartboost.CBManager.didFailToLoadInterstitialEvent += didFailToLoadInterstitialEvent;
		Chartboost.CBManager.didShowInterstitialEvent += didShowInterstitialEvent;

	}
	
	/// <summary>
	/// Tears down the SDK binding and removes the handlers added in OnEnable.
	/// </summary>
	void OnDisable()
	{
		Chartboost.CBBinding.destroy();
		
		Chartboost.CBManager.didFailToLoadMoreAppsEvent -= didFailToLoadMoreAppsEvent;
		Chartboost.CBManager.didFailToLoadInterstitialEvent -= didFailToLoadInterstitialEvent;
		Chartboost.CBManager.didShowInterstitialEvent -= didShowInterstitialEvent;
	}
	
	void didFailToLoadMoreAppsEvent( Chartboost.CBManager.CBImpressionError error )
	{
		Log.ads( "ChartBoost: didFailToLoadMoreAppsEvent" );
	}
	
	void didCacheInterstitialEvent( string location )
	{
		Log.ads( "ChartBoost: didCacheInterstitialEvent: " + location );
	}
	
	void didCacheMoreAppsEvent()
	{
		Log.ads( "ChartBoost: didCacheMoreAppsEvent" );
	}
	
	void didFinishInterstitialEvent( string param )
	{
		Log.ads( "ChartBoost: didFinishInterstitialEvent: " + param );
	}

	void didCloseInterstitialEvent( string param )
	{
		Log.ads( "ChartBoost: didCloseInterstitialEvent: " + param );
	}
	
	void didDismissInterstitialEvent( string param )
	{
		Log.ads( "ChartBoost: didDismissInterstitialEvent: " + param );
	}
	
	void didClickInterstitialEvent( string param )
	{
		Log.ads( "ChartBoost: didClickInterstitialEvent: " + param );
	}
	
	void didFinishMoreAppsEvent( string param )
	{
		Log.ads( "ChartBoost: didFinishMoreAppsEvent: " + param );
	}
	
	void didCloseMoreAppsEvent()
	{
		Log.ads( "ChartBoost: didCloseMoreAppsEvent" );
	}
	
	/// <summary>
	/// Reports NOTHING_TO_SHOW with a fixed label instead of the location, which makes AdController
	/// try another network.
	/// </summary>
	void didFailToLoadInterstitialEvent(string location, Chartboost.CBManager.CBImpressionError error )
	{
		Log.ads( "ChartBoost: didFailToLoadInterstitialEvent: " + location );
		
		if (completionCallback!=null)
			completionCallback(AdCompletionCode.NOTHING_TO_SHOW, "chartboost-undefined");
		
		completionCallback = null;
		
	}
	/// <summary>
	/// Success is reported when the ad is shown, not when it is closed.
	/// </summary>
	void didShowInterstitialEvent(string location ) { 
		Log.ads( "ChartBoost: didShowInterstitialEvent: " + location );
		if (completionCallback!=null)
			completionCallback(AdCompletionCode.SUCCESS, location);
		completionCallback = null;
	}
	void didShowMoreAppsEvent() { Log.ads( "ChartBoost: didShowMoreAppsEvent" ); }
}

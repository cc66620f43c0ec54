/*
 * RevMob interstitial and more-games provider for AdController. Awake starts the SDK with
 * per-platform app ids and this object's name, then marks the network ready. ShowInterstitial
 * stores the callback, and AdDidReceive or AdDidFail invokes it and clears it.
 */
using UnityEngine;
using System.Collections.Generic;

public class RevMobController : AdNetwork, IInterstitialAdNetwork, IAd_MoreGames, IRevMobListener {

	public string androidAppId;
	public string iOsAppId;
	public string placementId;
	
	private AdCompletionDelegate completionCallback;

	private RevMob revmob;

	public void ShowInterstitial(AdCompletionDelegate callback, string adLocation){
		completionCallback = callback;
		if (Application.isEditor){
			Log.ads("RevMob: In Editor, so returning immediately");
			if (callback!=null)
				callback(AdCompletionCode.NOTHING_TO_SHOW, adLocation);
			completionCallback = null;
			return;
		}
		
		revmob.ShowFullscreen(placementId);
	}
	
	/// <summary>
	/// The placement is not used.
	/// </summary>
	public void ShowMoreGames(string placement){
		revmob.OpenAdLink();
	}

	
	void Awake(){
		Dictionary<string,string> appIds = new Dictionary<string,string>
		{
			{"Android", androidAppId},
			{"IOS", iOsAppId}
		};
		
		revmob = RevMob.Start(appIds, gameObject.name);
		
		initialized = true;
	}
	
	
	void Start () {
	}

	/// <summary>
	/// Success is reported when an ad is received, before it is displayed, and AdController then
	/// treats the request as done.
	/// </summary>
	public void AdDidReceive(string revMobAdType) {
		Log.ads("RevMob: Ad did receive.");

		if (completionCallback!=null)
			completionCallback(AdCompletionCode.SUCCESS, "revmob: undefined");
		completionCallback = null;
	}

	/// <summary>
	/// NOTHING_TO_SHOW makes AdController try the next interstitial network.
	/// </summary>
	public void AdDidFail(string revMobAdType) {
		Log.ads("RevMob: Ad did fail.");
		if (completionCallback!=null)
			completionCallback(AdCompletionCode.NOTHING_TO_SHOW, "revmob: undefined");
		completionCallback = null;
	}
	
	
	public void AdDisplayed(string revMobAdType) {
		Log.ads("RevMob: Ad displayed.");
	}
	public void UserClickedInTheAd(string revMobAdType) {
		Log.ads("RevMob: Ad clicked.");
	}
	public void UserClosedTheAd(string revMobAdType) {
		Log.ads("RevMob: Ad closed.");
	}

	public void InstallDidReceive(string revMobAdType) {
	}
	public void InstallDidFail(string revMobAdType) {
	}
	
}

/*
 * Collects the enabled ad network components on this GameObject into one list per capability, and
 * routes video, interstitial and more-games requests through them with static methods backed by a
 * single instance. Interstitial requests try the networks in random order. A failing network leads
 * to the next one, until one succeeds or none is left. fullscreenList and fullscreenCallback hold
 * the state of the request in flight and are cleared once it completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;	


public class AdController : MonoBehaviour {

	/// <summary>
	/// Set by Init; IsReady and IsDebugLog return false while it is null.
	/// </summary>
	private static AdController ins;

	private List<IVideoAdNetwork> videoNetworks;
	private List<IInterstitialAdNetwork> interstitialNetworks;

	private List<AdNetwork> networks;
	private List<IAd_MoreGames> moreGamesNetworks;

	public bool debugLog = false;
	
	public static string version;

	void Awake(){
		Init();
	}
	public static bool IsDebugLog(){
		return ins != null && ins.debugLog;
	}


	void Start () {
	}

	/// <summary>
	/// Rebuilds the lists whenever IsReady reports false, so it can run again while any network is
	/// still initializing.
	/// </summary>
	public void Init () {
		if(!IsReady()){
			ins = this;

			videoNetworks = new List<IVideoAdNetwork>();
			interstitialNetworks = new List<IInterstitialAdNetwork>();
			moreGamesNetworks = new List<IAd_MoreGames>();

			AdNetwork [] allNetworks = GetComponents<AdNetwork>();

			foreach (AdNetwork network in allNetworks){
				if (!network.enabled)
					continue;

				// A component implementing several interfaces goes into each matching list; a
				// network that is both interstitial and more-games is added to two lists.
				if (network is IVideoAdNetwork){
					videoNetworks.Add(network as IVideoAdNetwork);
				}
				if (network is IInterstitialAdNetwork){
					interstitialNetworks.Add(network as IInterstitialAdNetwork);
				}
				if (network is IAd_MoreGames){
					moreGamesNetworks.Add(network as IAd_MoreGames);
				}
			}

			// Unlike the capability lists, this keeps disabled components too, so IsReady also
			// waits on them.
			networks = new List<AdNetwork>(allNetworks);

			if (debugLog)
				Debug.Log("Found " + videoNetworks.Count + " video ad networks and " + interstitialNetworks.Count + " interstitial network attached.");
		}
	}
	
	/// <summary>
	/// True only when the instance exists and every attached network reports ready; one
	/// uninitialized network makes requests answer NOT_READY or false.
	/// </summary>
	public static bool IsReady(){
		if (ins == null)
			return false;

		foreach (AdNetwork network in ins.networks){
			if (!network.IsReady())
				return false;
		}
		return true;
	}

	public static bool IsVideoAdAvailable(){
		if (!IsReady())
			return false;
		// Each video network is asked whether it has a video to show.
		return ins.videoNetworks.Any(t=>t.VideoAdAvailable());
	}
	
	public static void ShowVideoAd(AdCompletionDelegate callback){
		if (!IsReady()){
			callback(AdCompletionCode.NOT_READY, string.Empty);
			return;
		}

		// IsReady above required every network to be ready, so the first video network in
		// component order is the one used; with no video network the loop does nothing.
		foreach (IVideoAdNetwork network in ins.videoNetworks){
			if (network.IsReady()){
				if (ins.debugLog)
					Debug.Log("Showing ad from network " + network.GetType().ToString());

				network.ShowVideoAd(callback);
				break;
			}
		}

	}
	
	/// <summary>
	/// Waits, then reissues the request with zero delay so it takes the normal path below.
	/// </summary>
	static IEnumerator Delay_ShowInter(AdCompletionDelegate callback, float delay, string placement){
		yield return new WaitForSeconds(delay);
		ShowInterstitial(callback, 0, placement);
	}
	

	

	
	/// <summary>
	/// Networks not yet tried for the current interstitial request; null when no request is in
	/// progress, and its identity marks which request a callback belongs to.
	/// </summary>
	private List<IInterstitialAdNetwork> fullscreenList;
	private AdCompletionDelegate fullscreenCallback;
	
	public static void ShowInterstitial(AdCompletionDelegate callback, float delay=0, string placement="")
	{
		// A delayed request only schedules the coroutine and leaves the current request state
		// untouched until the coroutine calls back in.
		if (delay>0) {
			Log.ads("Delaying show interstitial");
			ins.StartCoroutine(Delay_ShowInter(callback, delay, placement));
			return;
		}
		
		Log.ads("Request for interstitial received");
		if (ins.fullscreenList!=null)
		{
			Log.ads("Already processing a previous ad request - aborting previous one");
			// Stops any pending delayed request; a request already handed to a network keeps
			// running, but its later callback is dropped, since it belongs to the aborted request.
			ins.StopAllCoroutines();
		}

		ins.fullscreenCallback = callback;

		// A copy, so removing tried networks leaves interstitialNetworks intact.
		ins.fullscreenList = new List<IInterstitialAdNetwork>(ins.interstitialNetworks);
		CallInstertitialNetwork(placement);
	}
	
	static void CallInstertitialNetwork(string placement)
	{
		// Captures this request's list; if a newer ShowInterstitial replaces fullscreenList, the
		// old network's callback fails the identity check below and is ignored.
		List<IInterstitialAdNetwork> request = ins.fullscreenList;
		while (ins.fullscreenList.Count>0)
		{
			// Random.Range with int arguments excludes the maximum, so with 3 networks left it
			// yields 0, 1 or 2.
			IInterstitialAdNetwork nw = ins.fullscreenList[ Random.Range(0, ins.fullscreenList.Count) ];
			ins.fullscreenList.Remove(nw);
			if (nw.IsReady())
			{
				if (ins.debugLog)
					Log.ads("Showing ad from network " + nw.GetType() + " on placement " + placement);
			
				nw.ShowInterstitial( (code, location) => { if (ins.fullscreenList == request) internalFullscreenCallback(code, location); }, placement );
				return;
			}
			
		} // while
		
		Log.ads("Couldn't find an instertitial network ready and with an ad");
		// Reached when none of the remaining networks was ready, including after the last
		// network's failure callback led back here with an empty list.
		InstertitialCompleted(AdCompletionCode.NOTHING_TO_SHOW, placement);		
	}
	
	/// <summary>
	/// Only SUCCESS ends the request; any other code tries the next network from the same list.
	/// </summary>
	static void internalFullscreenCallback(AdCompletionCode code, string placement)
	{
		Log.ads("Received callback from ad provider with code: " + code);
		if (code == AdCompletionCode.SUCCESS)
		{
			InstertitialCompleted(AdCompletionCode.SUCCESS, placement);
		}
		else
		{
			CallInstertitialNetwork(placement);
		}
	}
	
	/// <summary>
	/// Clears the request state after invoking the callback, so the next ShowInterstitial does not
	/// take the abort path.
	/// </summary>
	static void InstertitialCompleted(AdCompletionCode code, string adLocation)
	{
		Log.ads("Interstitial request completed with code " + code + " at location " + adLocation);
		if (ins.fullscreenCallback!=null)
		{
			ins.fullscreenCallback(code, adLocation);
		}
		
		ins.fullscreenList = null;
		ins.fullscreenCallback = null;
	}


	
	/// <summary>
	/// Same random pick as interstitials, but over a local copy with no callback and a fixed
	/// "gameover" placement; if no network is ready nothing happens.
	/// </summary>
	public static void MoreGames()
	{
		Log.ads("Requesting more games");

		List<IAd_MoreGames> availableNetworks = new List<IAd_MoreGames>(ins.moreGamesNetworks);
		while (availableNetworks.Count>0)
		{
			IAd_MoreGames nw = availableNetworks[ Random.Range(0, availableNetworks.Count) ];
			availableNetworks.Remove(nw);
			if (nw.IsReady())
			{
				if (ins.debugLog)
					Log.ads("Showing MoreGames from network " + nw.GetType());
			
				nw.ShowMoreGames("gameover");
				return;
			}
			
		} // while
	}
}

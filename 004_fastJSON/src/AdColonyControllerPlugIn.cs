/*
 * Wraps the AdColony video SDK as a video ad network: Awake configures the SDK and marks the
 * network ready, and ShowVideoAd reports back through the caller's delegate.
 */
using UnityEngine;

public class AdColonyControllerPlugin : AdNetwork, IVideoAdNetwork {
	
	public string appId;
	public string[] zoneIds;
	
	public void ShowVideoAd(AdCompletionDelegate callback){
		if (!VideoAdAvailable()){
			callback(AdCompletionCode.NOTHING_TO_SHOW, "undefined");
			return;
		}

		

		// The callback is reported only from this handler, and assigning it replaces any handler
		// set by an earlier call.
		AdColony.OnVideoFinished = delegate() {
			if (AdController.IsDebugLog())
				Debug.Log("AdColonyControllerPlugin: video completed");
			
			callback(AdCompletionCode.SUCCESS, "undefined");
		};

	
		AdColony.ShowVideoAd();
		
	}
	
	public bool VideoAdAvailable(){
		return AdColony.IsVideoAvailable();
	}
	
	void Awake(){
		AdColony.Configure(AdController.version, appId, zoneIds); 
		initialized = true;
	}
	
	void Start () {
		
	}
}

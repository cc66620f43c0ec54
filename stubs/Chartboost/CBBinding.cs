// Stand-in for Chartboost's CBBinding: prints each call and answers as a network with an ad ready — after init, an
// interstitial or the more-apps page is shown on the next frame (CBManager's show events); before init, or after
// destroy, the load fails (CBManager's fail events).
using UnityEngine;

namespace Chartboost
{
	public static class CBBinding
	{
		static bool initialized;

		public static void init(string appId, string appSignature)
		{
			Debug.Log("Chartboost: init " + appId);
			initialized = true;
		}

		public static void showInterstitial(string location)
		{
			Debug.Log("Chartboost: showInterstitial " + location);
			bool ready = initialized;
			NextFrame.Run(() => {
				if (ready)
				{
					if (CBManager.didShowInterstitialEvent != null)
						CBManager.didShowInterstitialEvent(location);
				}
				else if (CBManager.didFailToLoadInterstitialEvent != null)
					CBManager.didFailToLoadInterstitialEvent(location, CBManager.CBImpressionError.Internal);
			});
		}

		public static void showMoreApps()
		{
			Debug.Log("Chartboost: showMoreApps");
			bool ready = initialized;
			NextFrame.Run(() => {
				if (ready)
				{
					if (CBManager.didShowMoreAppsEvent != null)
						CBManager.didShowMoreAppsEvent();
				}
				else if (CBManager.didFailToLoadMoreAppsEvent != null)
					CBManager.didFailToLoadMoreAppsEvent(CBManager.CBImpressionError.Internal);
			});
		}

		public static void pause(bool paused)
		{
			Debug.Log("Chartboost: pause " + paused);
		}

		public static void destroy()
		{
			Debug.Log("Chartboost: destroy");
			initialized = false;
		}
	}
}

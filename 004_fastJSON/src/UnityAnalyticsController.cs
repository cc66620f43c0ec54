/*
 * Starts the Unity Analytics SDK and reports each in-app purchase from the AnalyticsComponent as a
 * transaction.
 */
using UnityEngine;
using UnityEngine.Cloud.Analytics;

public class UnityAnalyticsController : MonoBehaviour, IAnalyticsProviderController
{
		
	public void Init(AnalyticsComponent boss, string version, string platform)
	{
        UnityEngine.Cloud.Analytics.UnityAnalytics.StartSDK("YOUR_UNITY_ANALYTICS_APP_ID");
		
		
		this.RegisterForEvents(boss);
	}
	
	public void OnApplicationQuit()
	{
		
	}
	
	public void OnApplicationPause(bool didPause)
	{
		
	}
	
	public void RegisterForEvents(AnalyticsComponent boss)
	{
        boss.onIap += OnIAP;
	}

    private void OnIAP(object sender, InAppPurchaseEvent e)
    {
		// Example: a value of 0.99 reports about 0.693, and the currency is fixed as USD in the
		// call below.
		float adjustedEarnings = 0.7f*e.value; // iOs takes 30%
		UnityEngine.Cloud.Analytics.UnityAnalytics.Transaction(adjustedEarnings, "USD", null, null);
	}
}

// Stand-in for the Google Universal Analytics plug-in's GoogleUA_App tracker: prints the hits it is asked to send;
// sends nothing.
using System.Collections.Generic;
using UnityEngine;

public class GoogleUA_App : MonoBehaviour
{
	public string version;
	public string appName;
	public string userId;
	public string trackingCode;
	public bool useSSL;
	public bool debug;

	public void Init()
	{
		Debug.Log("GoogleUA: Init " + appName + " " + version + " " + trackingCode + " user " + userId);
	}

	/// <summary>
	/// The dimensions and metrics are ignored here; the plug-in sends them with the hit.
	/// </summary>
	public void logEvent(string category, string action, string label, int value, Dictionary<int, string> dimensions, Dictionary<int, decimal> metrics)
	{
		Debug.Log("GoogleUA: event " + category + " / " + action + " / " + label + " = " + value);
	}

	public void logScreen(string screen, Dictionary<int, string> dimensions, Dictionary<int, decimal> metrics)
	{
		Debug.Log("GoogleUA: screen " + screen);
	}

	public void logECommerce(string transactionId, string affiliation, string sku, float revenue, Dictionary<int, string> dimensions, Dictionary<int, decimal> metrics)
	{
		Debug.Log("GoogleUA: ecommerce " + transactionId + " " + sku + " " + revenue);
	}
}

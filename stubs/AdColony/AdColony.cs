// Stand-in for the AdColony plug-in: prints each call and answers as a network with a video ready — once configured,
// a video is available and showing it raises OnVideoFinished on the next frame.
using System;
using UnityEngine;

public static class AdColony
{
	public static Action OnVideoFinished;

	static bool configured;

	public static void Configure(string version, string appId, string[] zoneIds)
	{
		Debug.Log("AdColony: Configure " + version + " " + appId + " zones " + (zoneIds == null ? 0 : zoneIds.Length));
		configured = true;
	}

	public static bool IsVideoAvailable()
	{
		return configured;
	}

	public static void ShowVideoAd()
	{
		Debug.Log("AdColony: ShowVideoAd");
		if (!configured)
			return;
		NextFrame.Run(() => {
			if (OnVideoFinished != null)
				OnVideoFinished();
		});
	}
}

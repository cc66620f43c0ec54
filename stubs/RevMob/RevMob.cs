// Stand-in for the RevMob SDK's RevMob session: prints each call and answers as a network with an ad ready — a
// fullscreen ad is received, displayed and closed on the next frame, reported to the listener object by name
// (IRevMobListener methods, through SendMessage).
using System.Collections.Generic;
using UnityEngine;

public class RevMob
{
	string listenerObjectName;

	public static RevMob Start(Dictionary<string, string> appIds, string listenerObjectName)
	{
		Debug.Log("RevMob: Start, listener " + listenerObjectName);
		RevMob session = new RevMob();
		session.listenerObjectName = listenerObjectName;
		return session;
	}

	public void ShowFullscreen(string placementId)
	{
		Debug.Log("RevMob: ShowFullscreen " + placementId);
		NextFrame.Run(() => {
			Tell("AdDidReceive");
			Tell("AdDisplayed");
			Tell("UserClosedTheAd");
		});
	}

	public void OpenAdLink()
	{
		Debug.Log("RevMob: OpenAdLink");
	}

	void Tell(string message)
	{
		GameObject listener = GameObject.Find(listenerObjectName);
		if (listener != null)
			listener.SendMessage(message, "Fullscreen");
	}
}

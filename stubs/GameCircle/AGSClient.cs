// Stand-in for Amazon GameCircle's AGSClient: prints each call; the service is ready once Init has been called.
using UnityEngine;

public static class AGSClient
{
	static bool ready;

	public static void Init(bool sandbox, bool singleUserMode, bool analytics)
	{
		Debug.Log("GameCircle: Init sandbox=" + sandbox + " singleUser=" + singleUserMode + " analytics=" + analytics);
		ready = true;
	}

	public static bool IsServiceReady()
	{
		return ready;
	}
}

/*
 * Initializes Amazon GameCircle in the static constructor, which runs on first use of the class,
 * so calling the empty Init is enough to trigger it.
 */
using UnityEngine;

public class BadTrafficGameCircleManager : MonoBehaviour {
	
	static BadTrafficGameCircleManager(){
		bool isSandboxEnabled = true;
		bool singleUserMode = false;
		bool analyticsCalculations = true;
		AGSClient.Init(isSandboxEnabled, singleUserMode, analyticsCalculations);
	}
	
	public static void Init(){
		
	}
	
	public static void FlushWhispersync(){
		AGSWhispersyncClient.Flush();
	}
	
}

/*
 * Keeps static state for unlocking a mission with coins and routes the not-enough-coins dialog
 * answer: YES opens the store, and any other response clears the state.
 */
using UnityEngine;
public class UnlockHelper {
	public delegate void UnlockSuccessfulDelegate();
	private static Challenge missionToUnlock;
	private static int calculatedCostToUnlock;
	private static UnlockHelper.UnlockSuccessfulDelegate unlockSuccessCallback;
	public static void TryToUnlockWithCoins(Challenge m, UnlockHelper.UnlockSuccessfulDelegate successCallback){
	}
	public static void OnDialogNotEnoughCoins(DialogResponse response){
		if (response == DialogResponse.YES) {
			SceneTransitions.ToStore (null);
		} else {
			UnlockHelper.Reset ();
		}
	}
	private static void Reset(){
		UnlockHelper.missionToUnlock = null;
		UnlockHelper.unlockSuccessCallback = null;
		// Resets the cost to int.MaxValue rather than zero.
		UnlockHelper.calculatedCostToUnlock = 2147483647;
	}
}

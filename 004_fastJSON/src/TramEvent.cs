/*
 * A scene event for San Francisco only. It waits for the road to be clear of trams and bulldozers
 * and shows its message for three seconds. It then injects a tram and waits for it to leave before
 * calling OnComplete.
 */
using UnityEngine;
using I2.Loc;
using System.Collections;

public class TramEvent : SceneEvent {

	/// <summary>
	/// Shared by every TramEvent, so only one at a time gets past the wait and injects.
	/// EventManager.Init clears it through Init.
	/// </summary>
	static bool waitingToRunEvent = false;

	public static TramEvent Create(string[] vars, GameObject go){
		TramEvent be = go.AddComponent<TramEvent>();
		return be;
	}

	public override bool CanRun(){
		return GameSetup.chal.data.map == LevelData.Level.SanFrancisco;
	}

	public override void StartEvent(){
		if(!CanRun()){
        return;
    }
		StartCoroutine (RunEvent ());
	}

	IEnumerator RunEvent(){

		while (Tram.onTheRoad > 0 || Bulldozer.onTheRoad > 0 || waitingToRunEvent) {
			yield return null;
		}
		waitingToRunEvent = true;

		EventManager.ins.ShowEventMessage (GetMessage());
		yield return new WaitForSeconds(3);
		EventManager.ins.HideEventMessage ();

		while(!CarFactory.injectCar("v-tram")){
			yield return null;
		}
		waitingToRunEvent = false;

		while (Tram.onTheRoad > 0) {
			yield return null;
		}

		OnComplete ();
	}

	public override string GetMessage(){
		return ScriptLocalization.Event_Tram;
	}

	public override void OnGameOver ()
	{
		StopAllCoroutines ();
	}

	public override string ToString ()
	{
		return string.Format ("[TramEvent]");
	}

	public static void Init(){
		waitingToRunEvent = false;
	}

}

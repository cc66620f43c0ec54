/*
 * A scene event that waits until no bulldozer or tram is on the road and shows its message for
 * three seconds. It then injects a bulldozer, retrying each frame until CarFactory accepts it, and
 * waits for the bulldozer to leave before calling OnComplete.
 */
using UnityEngine;
using I2.Loc;
using System.Collections;

public class BulldozerEvent : SceneEvent {

	/// <summary>
	/// The vars are ignored; the event is only attached as a component to the given object.
	/// </summary>
	public static BulldozerEvent Create(string[] vars, GameObject go){
		BulldozerEvent be = go.AddComponent<BulldozerEvent>();
		return be;
	}

	void Start () {
	
	}

	public override void StartEvent(){
		StartCoroutine (RunEvent ());
	}

	IEnumerator RunEvent(){

		while (Bulldozer.onTheRoad > 0 || Tram.onTheRoad > 0) {
			yield return null;
		}

		EventManager.ins.ShowEventMessage (GetMessage ());
		yield return new WaitForSeconds(3);
		EventManager.ins.HideEventMessage ();

		while(!CarFactory.injectCar ("v-bulldozer")){
			yield return null;
		}
		SceneGameManager.NotifyVehicleAdded ();

		while (Bulldozer.onTheRoad > 0) {
			yield return null;
		}

		OnComplete ();
	}

	public override string GetMessage(){
		return ScriptLocalization.Event_Bulldozer;
	}

	public override string ToString ()
	{
		return string.Format ("[BulldozerEvent]");
	}

}

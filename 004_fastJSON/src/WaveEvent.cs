/*
 * A scene event that shows its message, then injects carsToAdd random cars, one attempt per frame,
 * before calling OnComplete.
 */
using UnityEngine;
using I2.Loc;
using System.Collections;

public class WaveEvent : SceneEvent {

	int carsToAdd;

	public static WaveEvent Create(string[] vars, GameObject go){
		WaveEvent e = go.AddComponent<WaveEvent>();
		// Count comes from vars[1], defaulting to 4; "wave 6" adds six cars, and "wave x" adds
		// four.
		if(vars.Length < 2 || !int.TryParse(vars[1], out e.carsToAdd)){
			e.carsToAdd = 4;
		}
		return e;
	}

	void Start () {
	
	}

	public override bool CanRun(){
		return true;
	}

	public override void StartEvent(){
		StartCoroutine (RunEvent ());
	}

	IEnumerator RunEvent(){

		EventManager.ins.ShowEventMessage (GetMessage());
		yield return new WaitForSeconds(3);
		EventManager.ins.HideEventMessage ();

		int carsAdded = 0;
		// Failed injections are not counted, so the loop runs until enough succeed.
		while(carsAdded < carsToAdd){
			if(SceneGameManager.i.InjectRandomCar()){
				carsAdded ++;
			}
			yield return null;
		}
		OnComplete ();
	}

	public override string GetMessage(){
		return ScriptLocalization.Event_Wave;
	}

	public override string ToString (){
		return string.Format ("[WaveEvent " + carsToAdd + "]");
	}

}

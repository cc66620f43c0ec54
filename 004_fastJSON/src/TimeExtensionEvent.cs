/*
 * A scene event that injects one "v-delorean" car, retrying each frame until CarFactory accepts
 * it. It then notifies the scene manager and calls OnComplete, and it shows no message itself.
 */
using UnityEngine;
using I2.Loc;
using System.Collections;

public class TimeExtensionEvent : SceneEvent {

	public static TimeExtensionEvent Create(string[] vars, GameObject go){
		TimeExtensionEvent te = go.AddComponent<TimeExtensionEvent>();
		return te;
	}


	public override void StartEvent(){
		StartCoroutine (RunEvent ());
	}

	IEnumerator RunEvent(){
		while(!CarFactory.injectCar("v-delorean")){
			yield return null;
		}
		SceneGameManager.NotifyVehicleAdded ();
		OnComplete ();
	}

	public override string GetMessage(){
		return ScriptLocalization.Event_TimeExtension;
	}

	public override string ToString ()
	{
		return string.Format ("[TimeExtension]");
	}

}

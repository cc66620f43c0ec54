/*
 * A scene event that only shows a localized warning for three seconds. The text key is
 * "Event_Warning_" plus the id from vars[1], or "Warning" when none is given.
 */
using UnityEngine;
using I2.Loc;
using System.Collections;

public class WarningEvent : SceneEvent {

	string stringId;

	public static WarningEvent Create(string[] vars, GameObject go){
		WarningEvent e = go.AddComponent<WarningEvent>();
		e.stringId = "Warning";
		// "warn Fog" gives the key Event_Warning_Fog.
		if(vars.Length > 1){
			e.stringId = vars[1];
		}
		return e;
	}

    public override bool CanRun(){
        return true;
    }

	public override void StartEvent(){
		if(!CanRun()){
			return;
		}
		StartCoroutine (RunEvent ());
	}

	IEnumerator RunEvent(){
		EventManager.ins.ShowEventMessage (GetMessage());
		yield return new WaitForSeconds(3);
		EventManager.ins.HideEventMessage ();
		OnComplete ();
	}

	public override string GetMessage(){
		string s = ScriptLocalization.Get ("Event_Warning_"+stringId);
		// A null lookup result becomes an empty message rather than reaching the label.
		if(s == null){
			s = string.Empty;
		}
		return s;
	}

	public override void OnGameOver ()
	{
		StopAllCoroutines ();
	}

	public override string ToString ()
	{
		return string.Format ("[WarningEvent: "+stringId+"]");
	}

   public static void Init(){

   }
}

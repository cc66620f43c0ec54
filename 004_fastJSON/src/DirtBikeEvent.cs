/*
 * A scene event for the Pukulani map only, and it shows no message of its own. It finds the
 * starting segment whose allowed size is Special and, if its entrance is open, injects carsToAdd
 * motorbikes there, one attempt per frame. It then calls OnComplete.
 */
using UnityEngine;
using I2.Loc;
using System.Collections;
 
public class DirtBikeEvent : SceneEvent {

	public int carsToAdd;

	public static DirtBikeEvent Create(string[] vars, GameObject go){
		DirtBikeEvent d = go.AddComponent<DirtBikeEvent>();
		// Count comes from vars[1], defaulting to 1 when absent or non-numeric.
		if(vars.Length < 2 || !int.TryParse(vars[1], out d.carsToAdd)){
			d.carsToAdd = 1;
		}
		return d;
	}

	public override bool CanRun(){
		return GameSetup.chal.data.map == LevelData.Level.Pukulani;
	}

	public override void StartEvent(){
		if(!CanRun()){
        return;
    }
		StartCoroutine (RunEvent ());
	}

	IEnumerator RunEvent(){

		CarDefinition carTypeToAdd = CarDefinitionMaster.GetCarDefById ("v-tank");
		BodySize possibleSizes = carTypeToAdd.data.bodySize;

		RoadSystem roads = FindObjectOfType(typeof(RoadSystem)) as RoadSystem;

		RoadSegment special = null;
		// If several segments qualify, the last one in startingSegments wins.
		foreach(RoadSegment s in roads.startingSegments){
			if(s.allowedSizes == BodySize.Special){
				special = s;
			}
		}

		if(special != null && special.IsEntranceOpen()){
			int carsAdded = 0;
			while(carsAdded < carsToAdd){
				if(special.IsEntranceOpen() && SceneGameManager.i.InjectCar("v-moto", true, special)){
					carsAdded ++;
				}
				yield return null;
			}
		}
		OnComplete ();
	}

	public override string GetMessage(){
		return ScriptLocalization.Event_DirtBike;
	}

	public override void OnGameOver ()
	{
		StopAllCoroutines ();
	}

	public override string ToString (){
		return string.Format ("[DirtBikeEvent]");
	}

	public static void Init(){

	}

}

/*
 * A scene event that shows its message and picks an open starting segment that fits the tank car
 * definition. It then injects carsToAdd of those cars there, one attempt per frame, before calling
 * OnComplete.
 */
using UnityEngine;
using I2.Loc;
using System.Collections;

public class ConvoyEvent : SceneEvent {

	int carsToAdd;

	public static ConvoyEvent Create(string[] vars, GameObject go){
		ConvoyEvent e = go.AddComponent<ConvoyEvent>();
		// vars[1] is the car count, and a missing or non-numeric value falls back to 5: "convoy 8"
		// gives 8, and "convoy" gives 5.
		if(vars.Length < 2 || !int.TryParse(vars[1], out e.carsToAdd)){
			e.carsToAdd = 5;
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

		CarDefinition carTypeToAdd = CarDefinitionMaster.GetCarDefById ("v-tank");
		BodySize possibleSizes = carTypeToAdd.data.bodySize;

		RoadSystem roads = FindObjectOfType(typeof(RoadSystem)) as RoadSystem;

		int infiniteLoopCounter = 0;
		RoadSegment s = null;
		// Up to 20 random picks are tried for a segment whose entrance is open; a null pick ends
		// the search.
		do{
			s = roads.FindRandomStartingForType(possibleSizes);
			if(s == null){
				break;
			}
			infiniteLoopCounter ++;
		}while(!s.IsEntranceOpen() && infiniteLoopCounter < 20);

		if(s != null && s.IsEntranceOpen()){
			int carsAdded = 0;
			while(carsAdded < carsToAdd){
				if(s.IsEntranceOpen() && SceneGameManager.i.InjectCar(carTypeToAdd, true, s)){
					carsAdded ++;
				}
				yield return null;
			}
		}
		OnComplete ();
	}

	public override string GetMessage(){
		return ScriptLocalization.Event_Convoy;
	}

	public override string ToString (){
		return string.Format ("[Convoy " + carsToAdd + "]");
	}

}

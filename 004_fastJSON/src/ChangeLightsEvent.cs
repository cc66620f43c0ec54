/*
 * A scene event that shows its message, then randomly recolours every traffic light. It retries up
 * to five times until the pattern changed and no forward route from a light's segment loops back
 * on itself. If every attempt is rejected, all lights are set green. In both cases car injection
 * is paused for two seconds before OnComplete.
 */
using UnityEngine;
using System.Collections;
using I2.Loc;
using System.Collections.Generic;

public class ChangeLightsEvent : SceneEvent {

	/// <summary>
	/// Scratch list, reused for each light, that records the segments one forward walk has passed.
	/// </summary>
	List<RoadSegment> visitedSegments = new List<RoadSegment>();

	public static ChangeLightsEvent Create(string[] vars, GameObject go){
		ChangeLightsEvent e = go.AddComponent<ChangeLightsEvent>();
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

		bool looping = false;
		bool isDifferent = false;
		int infiniteCount = 0;
		const int MAX_COUNT = 5;

		do{
			looping = false;
			isDifferent = false;
			TrafficLightData[] lights = FindObjectsOfType<TrafficLightData> ();
			foreach(TrafficLightData l in lights){
				TrafficLightData.State previousState = l.state;
				// Random.value lies in [0,1], so each light independently turns red with chance
				// 0.3.
				l.state = Random.value < 0.3f ? TrafficLightData.State.Red : TrafficLightData.State.Green;
				if(previousState != l.state){
					isDifferent = true;
				}
				l.UpdateSprite();
			}

			foreach(TrafficLightData l in lights){
				visitedSegments.Clear();
				RoadSegment startingSegment = l.GetSegment();
				visitedSegments.Add (startingSegment);
				// Walks forward from each light's segment, recording each segment, so a loop is
				// flagged when the path comes back to any segment it has passed.
				for (RoadSegment r = startingSegment.GetNextSegment(); r != null && !r.IsLastSegment() && !looping; r = r.GetNextSegment()) {
					if (visitedSegments.Contains (r)) {
						Debug.Log ("Detected a loop in the new light pattern");
						looping = true;
					}
					visitedSegments.Add (r);
				}
			}
			// One detected loop rejects the whole pattern, because looping stays set and stops the
			// later walks. An unchanged pattern is rejected too.
			if(!looping && isDifferent){
				break;
			}
			infiniteCount++;
		}while(infiniteCount < MAX_COUNT);

		// Reached only when all five attempts were rejected; all-green is the fallback.
		if(infiniteCount >= MAX_COUNT){
			TrafficLightData[] lights = FindObjectsOfType<TrafficLightData> ();
			foreach(TrafficLightData l in lights){
				l.state =  TrafficLightData.State.Green;
				l.UpdateSprite();
			}
		}
		SceneGameManager.i.PauseInjection(2f);
		OnComplete ();
	}

	public override string GetMessage(){
		return ScriptLocalization.Event_ChangeLights;
	}

	public override string ToString ()
	{
		return string.Format ("[ChangeLight]");
	}

}

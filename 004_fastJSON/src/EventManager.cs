/*
 * Parses a challenge's event string into event points and runs each point once the score reaches
 * its threshold. Each EventPoint holds the SceneEvent components built from its alternatives and
 * starts one chosen at random. The events share the manager's message label through
 * ShowEventMessage and HideEventMessage. Init builds the list that UpdateManager and OnGameOver
 * walk.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class EventManager : MonoBehaviour {

	public static EventManager ins;

	List<EventPoint> eventPoints;
	int nextEventIndex;
	EventPoint nextEventPoint; 

	void Awake(){
		ins = this;
		HideEventMessage ();
	}

	void Start () {
		// Ping-pong scaling between 0.93 and 1.08 gives the message a pulse.
		EZAnimation ea = AnimateScale.Do (goMessage, EZAnimation.ANIM_MODE.FromTo, Vector3.one * 0.93f, Vector3.one * 1.08f, new EZAnimation.Interpolator(EZAnimation.linear), -0.4f);
		ea.pingPong = true;
	}

	public void Init(string challengeEventData){
		TramEvent.Init ();
		eventPoints = new List<EventPoint> ();
		if(challengeEventData == null){
			challengeEventData = string.Empty;
		}
		// Points are separated by ';', so "100|wave 4;250|bull|tram" yields two points.
		string[] eventStrings = challengeEventData.Split (';');

		foreach (string e in eventStrings) {
			if(e == null || e.Length <= 0){
				continue;
			}
			EventPoint point = new EventPoint (e.Trim (), gameObject);
			if(point.possibleEvents.Count > 0){
				eventPoints.Add (point);
			}
		}

		// In Infinite mode, the spacing of the last two points repeats the last point up to score
		// 1000. For example, points at 100 and 150 add copies at 200, 250, …, 950.
		if(eventPoints.Count >= 2 && GameSetup.playMode == Mode.Infinite){
			EventPoint lastEvent = eventPoints[eventPoints.Count-1];
			int lastIndex = lastEvent.score;
			//Use the distance between the last event and the previous one to project into the future.
			int diff = lastIndex - eventPoints[eventPoints.Count - 2].score;
			if(diff > 0){
				for(int i=lastIndex+diff; i < 1000; i += diff){
					eventPoints.Add (lastEvent.Clone(i, gameObject));
				}
			}
		}

		if(AppSettings.TESTING){
			Debug.Log ("Available events: " + eventPoints.Count);
			foreach(EventPoint e in eventPoints){
				Debug.Log (e.ToString ());
			}
		}

		nextEventPoint = null;
		// -1 and null mark that no point is pending, which makes UpdateManager do nothing.
		nextEventIndex = -1;
		if(eventPoints.Count > 0){
			nextEventPoint = eventPoints[0];
			nextEventIndex = 0;
		}
	}

	public static List<EventPoint> GetEventPoints(){
		return ins.eventPoints;
	}

	public void UpdateManager(int score){
		if (nextEventPoint != null) {
			// Only one point fires per call, so if the score jumps past several thresholds, the
			// rest run on later calls. Points fire in list order, not sorted by score.
			if(score >= nextEventPoint.score){
				nextEventPoint.Run();
				nextEventIndex ++;
				if(nextEventIndex < eventPoints.Count){
					nextEventPoint = eventPoints[nextEventIndex];
				}else{
					nextEventPoint = null;
				}
			}
		}
	}

	public void OnGameOver(){
		foreach(EventPoint e in eventPoints){
			e.OnGameOver();
		}
	}

	public void ShowEventMessage(string message){
		labelMessage.text = message;
		labelMessage.gameObject.SetActive (true);
	}

	public void HideEventMessage(){
		labelMessage.gameObject.SetActive (false);
	}

	public UILabel labelMessage;
	public GameObject goMessage;

}

public class EventPoint {

	public int score;
	public List<SceneEvent> possibleEvents;
	bool isDone;
	bool isRunning;
	public string strVars;

	/// <summary>
	/// The string is a score followed by '|'-separated alternatives, each a keyword plus
	/// space-separated arguments. For example, "200|wave 6|convoy" gives score 200 with a six-car
	/// WaveEvent and a five-car ConvoyEvent. Keywords match by lower-cased prefix, and unknown ones
	/// are dropped. A string with no '|' yields no events, and an unparsable score stays 0.
	/// </summary>
	public EventPoint(string vars, GameObject goEvent){
		strVars = vars;
		possibleEvents = new List<SceneEvent> ();
		string[] eventStrs = vars.Trim ().Split ('|');
		if(eventStrs != null && eventStrs.Length >= 2){
			int.TryParse(eventStrs[0], out score);

			for (int i=1; i < eventStrs.Length; i++) {
                string eStr = eventStrs[i];
				string[] e = eStr.Trim ().Split (' ');
				if(e == null || e.Length <= 0){
					continue;
				}
				e[0] = e[0].ToLower();
				SceneEvent se = null;
				if(e[0].StartsWith("bull")){
					se = BulldozerEvent.Create(e, goEvent);
				}
				if(e[0].StartsWith("wave")){
					se = WaveEvent.Create (e, goEvent);
				}
				if(e[0].StartsWith("tram")){
					se = TramEvent.Create(e, goEvent);
				}
				if(e[0].StartsWith("time")){
					se = TimeExtensionEvent.Create (e, goEvent);
				}
				if(e[0].StartsWith("convoy")){
					se = ConvoyEvent.Create(e, goEvent);
				}
				if(e[0].StartsWith("dirt")){
					se = DirtBikeEvent.Create(e, goEvent);
				}
				if(e[0].StartsWith("light")){
					se = ChangeLightsEvent.Create(e, goEvent);
				}
				if(e[0].StartsWith("warn")){
					se = WarningEvent.Create(e, goEvent);
				}
				if(se != null){
					possibleEvents.Add (se);
				}
			}
		}
	}

	/// <summary>
	/// Reparses strVars, so the copy gets its own new event components on goEvent.
	/// </summary>
	public EventPoint Clone(int newScore, GameObject goEvent){
		 EventPoint ep = new EventPoint (strVars, goEvent);
		ep.score = newScore;
		return ep;
	}

	public bool CanRun(){
		return !isDone && !isRunning;
	}

	public void OnGameOver(){
		foreach(SceneEvent e in possibleEvents){
			e.OnGameOver ();
		}
	}

	/// <summary>
	/// Up to 10 random draws look for an event whose CanRun is true. After that the last draw is
	/// started anyway, and events such as TramEvent recheck CanRun and do nothing.
	/// </summary>
	public void Run(){
		isRunning = true;
		if(possibleEvents == null || possibleEvents.Count == 0){
			return;
		}

		SceneEvent e = null;
		int iterCount = 0;
		do{
			e = possibleEvents[Random.Range(0, possibleEvents.Count)];
			iterCount ++;
 		}while(iterCount < 10 && !e.CanRun());

		if(e != null){
			e.StartEvent ();
		}
	}

	public override string ToString ()
	{
		string s = "[EventPoint " + score + ": ";
		foreach(SceneEvent e in possibleEvents){
			s += e;
		}

		return s;
	}

}

/// <summary>
/// Base for scene events. By default an event may always run and stops its coroutines at game over.
/// </summary>
public class SceneEvent : MonoBehaviour {

	public virtual void StartEvent(){

	}

	public virtual bool CanRun(){
		return true;
	}

	public virtual void OnGameOver(){
		StopAllCoroutines ();
	}

	public virtual string GetMessage(){
		return string.Empty;
	}

	public virtual void OnComplete(){
	}
}

using UnityEngine;

#if UNITY_WP8
using WP8SolvaRaPlugin;
#endif

#if UNITY_IPH || UNITY_ANDROID || UNITY_WP8 || UNITY_BB
using ToolBag;
#endif

public class Police : Car {

	private const int INJECTION_TIMER_INDEX = 1;
	private const int STOP_TIME_INDEX = 0;

	public static readonly TriggeredInjection triggeredInjection = new TriggeredInjection ("v-police", StatType.CARS_SEEN, true, InitInjector, true);

	bool sirenOn;
	
	public override void Init (RoadSegment segment, CarSpec data)
	{
		base.Init (segment, data);
		sirenOn = false;
	}
	
	public override void Accelerate ()
	{
		base.Accelerate ();
		if (!sirenOn) {
			StopCarsWithTag("Car");
			StopCarsWithTag("Bulldozer");
			SceneGameManager.i.PauseInjection (GetStopTime (powerValues));
			sprite.PlayAnim ("siren");
			sirenOn = true;
			SolvaRaAudioManager.Play (SolvaRaAudioManager.ins.police, 1f, 1f, true, true, true);
		}
	}
	
	void StopCarsWithTag (string tag)
	{
		GameObject[] objects = GameObject.FindGameObjectsWithTag (tag);
		int thisId = gameObject.GetInstanceID ();
		foreach (GameObject go in objects) {
			if (go.gameObject.GetInstanceID () != thisId) {
				go.GetComponent<Car>().Stop (GetStopTime (powerValues));
			}
		}
	}
	
	public override void BeingDeleted ()
	{
		base.BeingDeleted ();
		SolvaRaAudioManager.Stop (SolvaRaAudioManager.ins.police);
		sirenOn = false;
	}
	
	public override void Crash ()
	{
		base.Crash ();
		SolvaRaAudioManager.Stop (SolvaRaAudioManager.ins.police);
		sirenOn = false;
	}

	protected override void ChangeBrakeLights (bool visible)
	{
		if (!sirenOn || !visible)
			base.ChangeBrakeLights (visible);
	}

	static void InitInjector (TriggeredInjection inject)
	{
		PowerData osp = PowerDataMaster.GetOwnedPowerFromProgressionBySubId(inject.carDef.data.powerId);
		int time = (int)GetInjectionTimer(osp);
		
		if (GameSetup.playMode == Mode.Infinite) {
			time += 5;
		}

		inject.triggeringAmount = time;
		inject.eachTriggerIncrease = 0;
	}

	public static float GetStopTime (PowerData data)
	{
		return data.value1;
	}
	public static float GetInjectionTimer (PowerData data)
	{
		return data.value2;
	}
}

using UnityEngine;

#if UNITY_WP8
using WP8SolvaRaPlugin;
#endif

#if UNITY_IPH || UNITY_ANDROID || UNITY_WP8 || UNITY_BB
using ToolBag;
#endif

public class TNTCar : Car
{
	public static readonly TriggeredInjection triggeredInjection = new TriggeredInjection ("v-tnt", StatType.CARS_SEEN, true, InitInjector, true);

	public override void Init (RoadSegment segment, CarSpec data)
	{
		base.Init (segment, data);
		float power = GetExplosionMultiplier (powerValues);
		explosionDamageFactor *= power;
		explosionForceFactor *= power;
		explosionRadiusFactor *= power;
	}
	
	public override void Crash ()
	{
		if (crashed)
			return;
		
		base.Crash ();
		if (!exploded)
			Explode ();
	}

	static void InitInjector (TriggeredInjection inject)
	{
		PowerData osp = PowerDataMaster.GetOwnedPowerFromProgressionBySubId(inject.carDef.data.powerId);
		inject.triggeringAmount = GetInjectionTimer (osp);
		inject.eachTriggerIncrease = 0;
	}

	public static float GetExplosionMultiplier (PowerData data)
	{
		return data.value1;
	}
	public static float GetInjectionTimer (PowerData data)
	{
		return data.value2;
	}
}

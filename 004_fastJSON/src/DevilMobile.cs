using UnityEngine;

#if UNITY_IPH || UNITY_ANDROID || UNITY_WP8 || UNITY_BB
using ToolBag;
#endif

#if UNITY_WP8
using WP8SolvaRaPlugin;
#endif

public class DevilMobile : Car
{
	public const float damagePerSecond = 70;

	public static readonly TriggeredInjection triggeredInjection = new TriggeredInjection ("v-devil", StatType.CARS_EXPLODED, true, InitInjector, false);

	//Randomize timer explosion
	public float randomExplosionTimer = 0f;
	public float explosionDelay = 1f;// for randomize explosion particle

	public override void Init (RoadSegment segment, CarSpec data)
	{
		base.Init (segment, data);
		SolvaRaAudioManager.Play (SolvaRaAudioManager.ins.devilSong, 0.5f, 1f, true, true, false);
		randomExplosionTimer = explosionDelay;
		selectGizmo.Show (GetAuraSize (powerValues));

		ChangeBodyLayer (LayerMask.NameToLayer ("Creeps Body"));
	}
	
	public override void BeingDeleted ()
	{
		base.BeingDeleted ();
		SolvaRaAudioManager.Stop (SolvaRaAudioManager.ins.devilSong);
	}
	
	protected override void AddDamage (float damageToAdd)
	{
		// ignore all damage
	}
	
	protected override void NotInExpectedPosition ()
	{
		// fudge. Devils are allowed to be in any lane
	}
	
	static void InitInjector (TriggeredInjection inject)
	{
		PowerData osp = PowerDataMaster.GetOwnedPowerFromProgressionBySubId(inject.carDef.data.powerId);
		inject.triggeringAmount = GameSetup.chal.data.bonusTarget - GetDiscount (osp);
		inject.eachTriggerIncrease = GameSetup.chal.data.bonusIncrement;
		Debug.Log ("Devil Trigger " + inject.triggeringAmount);
	}

	public static float GetAuraSize (PowerData data)
	{
		return data.value1;
	}

	public static float GetDiscount (PowerData data)
	{
		return data.value2;
	}
}

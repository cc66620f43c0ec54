using UnityEngine;
using System.Collections;

#if UNITY_WP8
using WP8SolvaRaPlugin;
#endif

#if UNITY_IPH || UNITY_ANDROID || UNITY_WP8 || UNITY_BB
using ToolBag;
#endif

public class TimeDelorean : Car
{
	public static readonly TriggeredInjection triggeredInjection = new TriggeredInjection("v-delorean", StatType.CARS_SEEN, false, InitInjector, true);

	const int MULT_THRESHOLD = 2;
	const float TELEPORT_TIME = 0.5f;
	bool gone;
	bool speeding;
	float speedTimer;

	public override void Init (RoadSegment segment, CarSpec data)
	{
		base.Init(segment, data);
		gone = false;
		speedTimer = 0;
	}

	protected override void UpdateVehicle ()
	{
		base.UpdateVehicle ();
		if (!speeding && !gone && !crashed && !savedByAngel && scalarVelocity > intrinsicScalarSpeed * MULT_THRESHOLD) {
			speeding = true;
			speedTimer = 0;
		}
		if (speeding) {
			if (crashed || savedByAngel)
				speeding = false;
			if (scalarVelocity < intrinsicScalarSpeed * MULT_THRESHOLD)
				speeding = false;
			speedTimer += Time.deltaTime;
			if (speeding && speedTimer > 0.1f) {
				switch (GameSetup.chal.type) {
				case ChallengeType.Assassin:
					break;
				case ChallengeType.Crash:
				case ChallengeType.Destroy:
					SceneGameManager.ExtendTime(GetTimeExtension(powerValues));
					StartCoroutine (PlayEffect());
					SolvaRaAudioManager.PlayTimeExtension();
					gone = true;
					speeding = false;
					break;
				case ChallengeType.Save:
				case ChallengeType.Survival:
					ForceSave();
					StartCoroutine (PlayEffect());
					gone = true;
					speeding = false;
					break;
				}
			}
		}
	}

	IEnumerator PlayEffect ()
	{
		VisualEffectManager.i.Show (CodAtlas.WORMHOLE, transform.position, Quaternion.identity, RenderingLayers.GUI);
		FadeSprite.Do (GetSprite(), EZAnimation.ANIM_MODE.To, Color.clear, EZAnimation.linear, 0.5f);
		ChangeBodyLayer (LAYER_IGNORE_COLLISIONS);
		VisualEffectManager.i.Show (CodAtlas.WORMHOLE_ENTER, transform.position + transform.TransformDirection (carForward * -0.2f), transform.rotation, RenderingLayers.BG_MIDDLE);
		yield return new WaitForSeconds (0.5f);
		ReachEnfOfRoad ();
	}
	
	protected override void AddSkidMarks ()
	{
		VisualEffectManager.i.Show (CodAtlas.WORMHOLE_ENTER, transform.position + transform.TransformDirection (carForward * -0.2f), transform.rotation, RenderingLayers.BG_MIDDLE);
	}

	static void InitInjector (TriggeredInjection inject)
	{
		PowerData osp = PowerDataMaster.GetOwnedPowerFromProgressionBySubId(inject.carDef.data.powerId);
		inject.triggeringAmount = GetInjectionTimer (osp);
		inject.eachTriggerIncrease = 0;
	}
	
	public static float GetInjectionTimer (PowerData data)
	{
		return data.value1;
	}
	public static float GetTimeExtension (PowerData data)
	{
		return data.value2;
	}
}

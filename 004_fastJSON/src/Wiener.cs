using UnityEngine;

#if UNITY_WP8
using WP8SolvaRaPlugin;
#endif

#if UNITY_IPH || UNITY_ANDROID || UNITY_WP8 || UNITY_BB
using ToolBag;
#endif

public class Wiener : Car
{
	protected override void UpdateCrash (Vector3 impactForceSum, Rigidbody otherRigidBody)
	{
		base.UpdateCrash (impactForceSum, otherRigidBody);
		if (rigidbody.isKinematic == false) {
			rigidbody.velocity *= 2;
			SolvaRaAudioManager.Play (SolvaRaAudioManager.ins.weinerBounce, 1f, 1f, false, false, false);
		}
	}
}

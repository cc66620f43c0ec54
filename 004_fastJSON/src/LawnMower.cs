using UnityEngine;

#if UNITY_WP8
using WP8SolvaRaPlugin;
#endif

#if UNITY_IPH || UNITY_ANDROID || UNITY_WP8 || UNITY_BB
using ToolBag;
#endif

public class LawnMower : Car {

	public override void Accelerate ()
	{
		base.Accelerate ();
		SolvaRaAudioManager.Play (SolvaRaAudioManager.ins.lawnMowerEngine, 1f, 1f, true, true, false);
	}

	public override void BeingDeleted ()
	{
		base.BeingDeleted ();
		SolvaRaAudioManager.Stop (SolvaRaAudioManager.ins.lawnMowerEngine);
	}

	public override void Crash ()
	{
		base.Crash ();
		SolvaRaAudioManager.Stop (SolvaRaAudioManager.ins.lawnMowerEngine);
	}
}

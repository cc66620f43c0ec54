using UnityEngine;

#if UNITY_WP8
using WP8SolvaRaPlugin;
#endif

#if UNITY_IPH || UNITY_ANDROID || UNITY_WP8 || UNITY_BB
using ToolBag;
#endif

public class IceCreamTruck : Car {
	public override void Init (RoadSegment segment, CarSpec data)
	{
		base.Init(segment, data);
		SolvaRaAudioManager.Play (SolvaRaAudioManager.ins.iceCreamTruck, 1f, 1f, true, true, false);
	}

	public override void BeingDeleted ()
	{
		base.BeingDeleted ();
		SolvaRaAudioManager.Stop (SolvaRaAudioManager.ins.iceCreamTruck);
	}

	public override void Crash ()
	{
		base.Crash ();
		SolvaRaAudioManager.Stop (SolvaRaAudioManager.ins.iceCreamTruck);
	}
}

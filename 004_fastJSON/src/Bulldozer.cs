/*
 * Bulldozer that loops its engine sound while alive, does not crash on building hits and ignores
 * drift. A static count of bulldozers on the road, raised in Init and lowered in BeingDeleted,
 * allows injection only when no bulldozer and no tram are present.
 */
using UnityEngine;

public class Bulldozer : Car
{
    public static int onTheRoad;

    public override void Init(RoadSegment segment, CarSpec data) {
        base.Init(segment, data);
        SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.bulldozer, 0.3f, 1f, true, true);
        onTheRoad++;
	}

	public override void Crash() {
        base.Crash();
        SolvaRaAudioManager.Stop(SolvaRaAudioManager.ins.bulldozer);
	}

	public override void BeingDeleted() {
        base.BeingDeleted();
        SolvaRaAudioManager.Stop(SolvaRaAudioManager.ins.bulldozer);
        onTheRoad--;
	}

	public override bool CanInject() {
		return onTheRoad == 0 && Tram.onTheRoad == 0;
	}

	public override bool CrashOnBuildingHit() {
		return false;
	}

    protected override void NotInExpectedPosition()
    {

    }

    public static void StaticInit()
    {
        onTheRoad = 0;
    }
}

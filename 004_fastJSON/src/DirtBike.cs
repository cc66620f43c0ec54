/*
 * Keeps a static count of dirt bikes on the road: raised in Init, lowered in BeingDeleted, reset
 * by StaticInit.
 */
using UnityEngine;

public class DirtBike : BaseVehicle {

    public static int onTheRoad;

    public override void Init(RoadSegment segment, CarSpec data)
    {
        base.Init(segment, data);
        onTheRoad++;
    }

    public override void BeingDeleted()
    {
        base.BeingDeleted();
        onTheRoad--;
    }

    public static void StaticInit()
    {
        onTheRoad = 0;
    }
}

/*
 * Counts the trams on the road in a shared static: Init adds one, BeingDeleted removes one,
 * StaticInit resets it.
 */
using UnityEngine;

public class Tram : BaseVehicle 
{
	public static int onTheRoad = 0;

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

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of a map's road prefab: holds every lane segment and the entrances where cars come in.
/// </summary>
public class RoadSystem : MonoBehaviour
{
	public static RoadSystem current;

	public bool drawDebugRoads = false;
	public List<RoadSegment> segments = new List<RoadSegment>();
	public List<RoadSegment> startingSegments = new List<RoadSegment>();

	void Awake()
	{
		current = this;

		if (segments.Count == 0)
			segments.AddRange(GetComponentsInChildren<RoadSegment>());

		// entrances are the segments no other segment leads to
		if (startingSegments.Count == 0)
			startingSegments = segments.FindAll(s => !segments.Exists(o => o.leadsTo(s)));
	}

	void OnDestroy()
	{
		if (current == this)
			current = null;
	}

	/// <summary>
	/// A random entrance that takes vehicles of this size, or null when none does.
	/// </summary>
	public RoadSegment FindRandomStartingForType(BodySize size)
	{
		List<RoadSegment> fits = startingSegments.FindAll(s => s.isVehicleAllowed(size));
		if (fits.Count == 0)
			return null;

		return fits[Random.Range(0, fits.Count)];
	}
}

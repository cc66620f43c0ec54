using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One lane piece of a road system: a straight line or a quadratic curve from startPoint to
/// endPoint, with the segments it leads to. Curves are sampled at 100 points per unit of length.
/// </summary>
public class RoadSegment : MonoBehaviour
{
	public enum CurveType {
		linear,
		Bezier
	}

	const float POINTS_PER_UNIT = 100f;

	public CurveType curveType = CurveType.linear;
	public Vector3 startPoint;
	public Vector3 endPoint;
	// a point the curve passes through, between start and end
	public Vector3 curvePoint;
	public Vector3 exitPoint;
	public Vector3 bubblePoint;
	public float bubbleAngle;
	public float zorder;
	public bool smallSensor = true;
	public bool specialCarAllowed = true;
	public BodySize allowedSizes = BodySize.Special;

	public List<RoadSegment> _leadsTo = new List<RoadSegment>();
	// segments going the other way beside this one
	public RoadSegment[] crossing;

	public GameObject roadSensor { get; set; }
	public TrafficLightData trafficLight { get; set; }

	float length = -1f;
	float[] xPoints;
	float[] yPoints;
	float[] angles;
	float[] cosPoints;
	float[] sinPoints;
	Quaternion[] quaternions;

	public CurveType GetCurveType()
	{
		return curveType;
	}

	public bool IsLastSegment()
	{
		return _leadsTo.Count == 0;
	}

	public bool leadsTo(RoadSegment other)
	{
		return _leadsTo.Contains(other);
	}

	/// <summary>
	/// Picks one of the following segments at random, leaving out those behind a red light unless
	/// all of them are.
	/// </summary>
	public RoadSegment GetNextSegment()
	{
		if (_leadsTo.Count == 0)
			return null;

		List<RoadSegment> open = _leadsTo.FindAll(s => s.trafficLight == null || s.trafficLight.state == TrafficLightData.State.Green);
		if (open.Count == 0)
			open = _leadsTo;

		return open[Random.Range(0, open.Count)];
	}

	public bool isVehicleAllowed(BodySize size)
	{
		return size <= allowedSizes;
	}

	/// <summary>
	/// The entrance stays closed from a car's spawn until that car passes the road sensor.
	/// </summary>
	public bool IsEntranceOpen()
	{
		return roadSensor == null || !roadSensor.activeSelf;
	}

	public void OnCarSpawned(BaseVehicle car)
	{
		if (roadSensor == null)
			return;

		roadSensor.SetActive(true);
		car.roadSensorToDeactivate = roadSensor;
	}

	#region geometry
	public float Length()
	{
		if (curveType == CurveType.linear)
			return MathUtil.distance(startPoint.x, startPoint.y, endPoint.x, endPoint.y);

		Sample();
		return length;
	}

	public float GetStartX()
	{
		return startPoint.x;
	}

	public float GetStartY()
	{
		return startPoint.y;
	}

	public float GetXAt(float d)
	{
		if (curveType == CurveType.linear)
			return startPoint.x + d * GetCosAt(0f);

		Sample();
		return xPoints[Index(d)];
	}

	public float GetYAt(float d)
	{
		if (curveType == CurveType.linear)
			return startPoint.y + d * GetSinAt(0f);

		Sample();
		return yPoints[Index(d)];
	}

	public float GetCosAt(float d)
	{
		if (curveType == CurveType.linear)
			return (endPoint.x - startPoint.x) / Length();

		Sample();
		return cosPoints[Index(d)];
	}

	public float GetSinAt(float d)
	{
		if (curveType == CurveType.linear)
			return (endPoint.y - startPoint.y) / Length();

		Sample();
		return sinPoints[Index(d)];
	}

	// degrees
	public float GetAngleAtStart()
	{
		if (curveType == CurveType.linear)
			return LinearAngle();

		Sample();
		return angles[0];
	}

	public float[] GetXArray()
	{
		Sample();
		return xPoints;
	}

	public float[] GetYArray()
	{
		Sample();
		return yPoints;
	}

	public float[] GetAngleArray()
	{
		Sample();
		return angles;
	}

	public Quaternion[] GetQuaternionArray()
	{
		Sample();
		return quaternions;
	}

	public int GetNbPointsInCurve()
	{
		Sample();
		return xPoints.Length;
	}

	float LinearAngle()
	{
		return Mathf.Atan2(endPoint.y - startPoint.y, endPoint.x - startPoint.x) * Mathf.Rad2Deg;
	}

	int Index(float d)
	{
		return Mathf.Clamp((int)(d * POINTS_PER_UNIT), 0, xPoints.Length - 1);
	}

	/// <summary>
	/// Measures the curve finely, then lays points at equal steps of 1/100 unit along it, so an
	/// index is a distance.
	/// </summary>
	void Sample()
	{
		if (xPoints != null)
			return;

		Vector3 control = curveType == CurveType.linear ? (startPoint + endPoint) / 2f : Bezier.Control(startPoint, endPoint, curvePoint);

		const int STEPS = 2000;
		Vector3[] fine = new Vector3[STEPS + 1];
		float[] dist = new float[STEPS + 1];
		for (int i = 0; i <= STEPS; i++)
		{
			fine[i] = Bezier.Curve(startPoint, control, endPoint, i / (float)STEPS);
			if (i > 0)
				dist[i] = dist[i - 1] + MathUtil.distance(fine[i - 1].x, fine[i - 1].y, fine[i].x, fine[i].y);
		}
		length = dist[STEPS];

		int nb = Mathf.FloorToInt(length * POINTS_PER_UNIT) + 1;
		xPoints = new float[nb];
		yPoints = new float[nb];
		angles = new float[nb];
		cosPoints = new float[nb];
		sinPoints = new float[nb];
		quaternions = new Quaternion[nb];

		int k = 0;
		for (int p = 0; p < nb; p++)
		{
			float target = p / POINTS_PER_UNIT;
			while (k < STEPS - 1 && dist[k + 1] < target)
				k++;

			float span = dist[k + 1] - dist[k];
			float t = span > 0f ? (target - dist[k]) / span : 0f;
			Vector3 pos = Vector3.Lerp(fine[k], fine[k + 1], t);
			Vector3 dir = fine[k + 1] - fine[k];
			float dirLength = MathUtil.distance(0f, 0f, dir.x, dir.y);

			xPoints[p] = pos.x;
			yPoints[p] = pos.y;
			angles[p] = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
			cosPoints[p] = dirLength > 0f ? dir.x / dirLength : 1f;
			sinPoints[p] = dirLength > 0f ? dir.y / dirLength : 0f;
			quaternions[p] = Quaternion.Euler(0f, 0f, angles[p]);
		}
	}
	#endregion
}

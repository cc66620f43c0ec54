/// <summary>
/// Plane distance helpers that skip the square root where they can.
/// </summary>
public static class MathUtil
{
	public static bool squaredDistanceLargerThan(float x1, float y1, float x2, float y2, float squaredDistance)
	{
		return (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2) > squaredDistance;
	}

	public static float distance(float x1, float y1, float x2, float y2)
	{
		return (float)System.Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
	}
}

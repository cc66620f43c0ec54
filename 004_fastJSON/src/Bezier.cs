/*
 * Quadratic Bezier helpers; the Vector3 Curve applies the scalar formula per axis, reusing the
 * copied from parameter as the result.
 */
using UnityEngine;

public static class Bezier {
	public static float Curve (float from, float control, float to, float t)
	{
		return from*(1-t)*(1-t)+control*2*(1-t)*t+to*t*t;
	}

	public static Vector3 Curve (Vector3 from, Vector3 control, Vector3 to, float t)
	{
		from.x = Curve (from.x, control.x, to.x, t);
		from.y = Curve (from.y, control.y, to.y, t);
		from.z = Curve (from.z, control.z, to.z, t);
		return from;
	}

	/// <summary>
	/// Pushes curve away from the from–to line to twice its perpendicular distance.
	/// </summary>
	public static Vector3 Control (Vector3 from, Vector3 to, Vector3 curve)
	{
		Vector3 normal = Vector3.Normalize (to-from);
		float dot = Vector3.Dot (normal, curve-from);
		Vector3 projVector = from + dot*normal; 
		return projVector + 2*(curve-projVector); 
	}
}

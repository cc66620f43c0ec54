/*
 * Samples one lazily created FractalNoise at a time-based coordinate to get values that drift
 * smoothly. GetVector3 passes a different second argument per axis so the three components differ.
 * Any component that comes back NaN or infinite is replaced with 0.
 */
using UnityEngine;

public class SmoothRandom
{
	static FractalNoise s_Noise;

	public static Vector3 GetVector3(float speed)
	{
		float t = Time.time * 0.01f * speed;
		const float magnitude = 0.58f;
		Vector3 result = new Vector3(
			    Get().HybridMultifractal(t, 15.73f        , magnitude), // x : -1 .. 1
			    Get().HybridMultifractal(t, 63.94f        , magnitude), // y : -1 .. 1
			    Get().HybridMultifractal(t, 00.2f         , magnitude)  // z : -1 .. 1
		    );
		if (float.IsNaN(result.x) || float.IsInfinity(result.x))
			result.x = 0;
		if (float.IsNaN(result.y) || float.IsInfinity(result.y))
			result.y = 0;
		if (float.IsNaN(result.z) || float.IsInfinity(result.z))
			result.z = 0;
		
		return result;
	}

	public static float Get(float speed)
	{
		float t = Time.time * 0.01f * speed;
		// t is scaled by 0.01 a second time here, so this input advances 100 times more slowly
		// than GetVector3's at the same speed.
		return Get().HybridMultifractal(t * 0.01f, 15.7f, 0.65f);
	}

	static FractalNoise Get()
	{
		if (s_Noise == null)
			s_Noise = new FractalNoise(1.27f, 2.04f, 8.36f);

		return s_Noise;
	}
}

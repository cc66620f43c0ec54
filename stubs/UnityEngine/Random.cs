// Stand-in for UnityEngine.Random: one seedable generator (Random.seed), deterministic per seed.
namespace UnityEngine
{
	public static class Random
	{
		static int _seed = 0;
		static System.Random rng = new System.Random(0);

		public static int seed
		{
			get { return _seed; }
			set { _seed = value; rng = new System.Random(value); }
		}

		// 0 to 1, both included.
		public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }

		// The top is excluded (an empty range gives min).
		public static int Range(int min, int max)
		{
			return max > min ? rng.Next(min, max) : min;
		}

		// The top is included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				float a = Range(0f, 2f * Mathf.PI);
				float r = Mathf.Sqrt(value);
				return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r);
			}
		}
	}
}

// Stand-in for the FractalNoise utility of Unity's procedural examples: 2-D Perlin gradient noise (a fixed seeded
// permutation) summed over octaves as a hybrid multifractal.
using System;

public class FractalNoise
{
	static readonly int[] perm = MakePermutation();

	float lacunarity;
	float octaves;
	float[] exponents;

	public FractalNoise(float h, float lacunarity, float octaves)
	{
		this.lacunarity = lacunarity;
		this.octaves = octaves;
		exponents = new float[(int)octaves + 1];
		float frequency = 1f;
		for (int i = 0; i < exponents.Length; i++)
		{
			exponents[i] = (float)Math.Pow(frequency, -h);
			frequency *= lacunarity;
		}
	}

	public float HybridMultifractal(float x, float y, float offset)
	{
		float result = (Noise(x, y) + offset) * exponents[0];
		float weight = result;
		x *= lacunarity;
		y *= lacunarity;
		int i;
		for (i = 1; i < (int)octaves; i++)
		{
			if (weight > 1f)
				weight = 1f;
			float signal = (Noise(x, y) + offset) * exponents[i];
			result += weight * signal;
			weight *= signal;
			x *= lacunarity;
			y *= lacunarity;
		}
		float remainder = octaves - (int)octaves;
		result += remainder * Noise(x, y) * exponents[i];
		return result;
	}

	static float Noise(float x, float y)
	{
		int xi = (int)Math.Floor(x);
		int yi = (int)Math.Floor(y);
		float xf = x - xi;
		float yf = y - yi;
		int a = perm[xi & 255] + (yi & 255);
		int b = perm[(xi & 255) + 1] + (yi & 255);
		float u = Fade(xf);
		float v = Fade(yf);
		return Lerp(v, Lerp(u, Grad(perm[a], xf, yf), Grad(perm[b], xf - 1f, yf)),
			Lerp(u, Grad(perm[a + 1], xf, yf - 1f), Grad(perm[b + 1], xf - 1f, yf - 1f)));
	}

	static float Fade(float t)
	{
		return t * t * t * (t * (t * 6f - 15f) + 10f);
	}

	static float Lerp(float t, float a, float b)
	{
		return a + t * (b - a);
	}

	static float Grad(int hash, float x, float y)
	{
		switch (hash & 3)
		{
			case 0: return x + y;
			case 1: return -x + y;
			case 2: return x - y;
			default: return -x - y;
		}
	}

	static int[] MakePermutation()
	{
		int[] p = new int[512];
		for (int i = 0; i < 256; i++)
			p[i] = i;
		Random random = new Random(0);
		for (int i = 255; i > 0; i--)
		{
			int j = random.Next(i + 1);
			int t = p[i];
			p[i] = p[j];
			p[j] = t;
		}
		for (int i = 0; i < 256; i++)
			p[256 + i] = p[i];
		return p;
	}
}

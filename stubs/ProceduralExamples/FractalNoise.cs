// Stands in for FractalNoise of Unity's Procedural Examples (Perlin.cs): a hybrid multifractal built on
// Mathf.PerlinNoise, since SmoothRandom computes with its values.
using UnityEngine;

public class FractalNoise
{
	float lacunarity, octaves;
	float[] exponents;

	public FractalNoise(float h, float lacunarity, float octaves)
	{
		this.lacunarity = lacunarity;
		this.octaves = octaves;
		exponents = new float[(int)octaves + 1];
		float frequency = 1f;
		for (int i = 0; i < exponents.Length; i++) {
			exponents[i] = Mathf.Pow(frequency, -h);
			frequency *= lacunarity;
		}
	}

	// Musgrave's hybrid multifractal: each octave is weighted by the signal of the octaves before it.
	public float HybridMultifractal(float x, float y, float offset)
	{
		float result = (Noise(x, y) + offset) * exponents[0];
		float weight = result;
		x *= lacunarity; y *= lacunarity;
		int i;
		for (i = 1; weight > 0.001f && i < (int)octaves; i++) {
			if (weight > 1f) weight = 1f;
			float signal = (Noise(x, y) + offset) * exponents[i];
			result += weight * signal;
			weight *= signal;
			x *= lacunarity; y *= lacunarity;
		}
		float remainder = octaves - (int)octaves;
		if (remainder != 0f) result += remainder * Noise(x, y) * exponents[i];
		return result;
	}

	// Perlin noise in -1..1.
	static float Noise(float x, float y) { return Mathf.PerlinNoise(x, y) * 2f - 1f; }
}

using System;

namespace BlueSkies
{
	// Seeded fractal Brownian motion over gradient noise: the same seed gives the same values.
	public class CFractal
	{
		int Dimensions;
		float Lacunarity;
		int[] Permutation = new int[512]; // a shuffled 0..255, twice
		float[] Gradients; // 256 random unit vectors
		float[] Exponents = new float[32]; // the weight of each octave

		/// <summary>
		/// Octave i is weighted lacunarity^(-i*H). For example, lacunarity 2 and H 1 give weights
		/// 1, 0.5, 0.25 and so on.
		/// </summary>
		public CFractal(int dimensions, uint seed, float H, float lacunarity)
		{
			Random random = new Random((int)seed);
			int i, d;

			Dimensions = dimensions;
			Lacunarity = lacunarity;

			for (i = 0; i < 256; i++)
				Permutation[i] = i;
			// A Fisher-Yates shuffle driven by the seeded Random, so each seed gives a fixed
			// order.
			for (i = 255; i > 0; i--)
			{
				int j = random.Next(i + 1);
				int t = Permutation[i];
				Permutation[i] = Permutation[j];
				Permutation[j] = t;
			}
			// The copy keeps hash + index up to 255 + 255 = 510 inside the array without a second
			// wrap.
			for (i = 0; i < 256; i++)
				Permutation[i + 256] = Permutation[i];

			Gradients = new float[256 * dimensions];
			for (i = 0; i < 256; i++)
			{
				float length = 0;
				for (d = 0; d < dimensions; d++)
				{
					Gradients[i * dimensions + d] = (float)random.NextDouble() * 2 - 1;
					length += Gradients[i * dimensions + d] * Gradients[i * dimensions + d];
				}
				length = (float)Math.Sqrt(length);
				for (d = 0; d < dimensions; d++)
					Gradients[i * dimensions + d] /= length;
			}

			// Only 32 weights exist, so fBm needs its whole octave count at most 32, or at most 31
			// when there is a fraction.
			for (i = 0; i < 32; i++)
				Exponents[i] = (float)Math.Pow(lacunarity, -i * H);
		}

		// gradient noise in -1..1: blends the corners' gradients dotted with the offset to each corner
		float Noise(float[] coords)
		{
			float value = 0;

			for (int corner = 0; corner < (1 << Dimensions); corner++)
			{
				int hash = 0;
				float weight = 1;
				float dot = 0;

				for (int d = 0; d < Dimensions; d++)
				{
					int bit = (corner >> d) & 1;
					int cell = (int)Math.Floor(coords[d]);
					float f = coords[d] - cell;
					// Smoothstep 3f² - 2f³ makes the corner blend smooth across cell edges.
					float s = f * f * (3 - 2 * f);

					hash = Permutation[hash + ((cell + bit) & 255)];
					weight *= bit == 1 ? s : 1 - s;
				}
				// the corner's whole hash picks one gradient for all its dimensions
				for (int d = 0; d < Dimensions; d++)
					dot += (coords[d] - (float)Math.Floor(coords[d]) - ((corner >> d) & 1)) * Gradients[hash * Dimensions + d];
				value += weight * dot;
			}
			// Scales by sqrt(4 / Dimensions), for example 1.41 in two dimensions.
			return value * (float)Math.Sqrt(4.0 / Dimensions);
		}

		// the sum of octaves of noise, each at lacunarity times the frequency of the last, clamped to -1..1
		public float fBm(float[] coords, float octaves)
		{
			// Works on a copy so the caller's coordinates are not scaled.
			float[] p = (float[])coords.Clone();
			float value = 0;
			int i;

			for (i = 0; i < (int)octaves; i++)
			{
				value += Noise(p) * Exponents[i];
				for (int d = 0; d < Dimensions; d++)
					p[d] *= Lacunarity;
			}

			// A fractional count adds part of one more octave: 4.5 adds half of the fifth.
			float remainder = octaves - (int)octaves;
			if (remainder > 0)
				value += remainder * Noise(p) * Exponents[i];

			return Math.Max(-1.0f, Math.Min(1.0f, value));
		}
	}
}

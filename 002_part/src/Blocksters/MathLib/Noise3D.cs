/*
 * Builds a shuffled, doubled permutation table from the Prng once. For each point, Noise hashes
 * the eight corners of its unit cell through that table, takes each corner's gradient dotted with
 * its offset (Grad), and blends the eight with Fade-weighted Lerps along x, then y, then z. The
 * field repeats every 256 units on each axis.
 */
using System;

namespace Blocksters.MathLib
{
	/// <summary>Gradient (Perlin) noise in three dimensions, its permutation drawn from a Prng. Results lie in about [-1, 1].</summary>
	public class Noise3D
	{
		/// <summary>
		/// Sized 512 so chained sums such as perm[perm[xi] + yi] + zi + 1, at most 511, index
		/// without a second mask.
		/// </summary>
		private readonly int[] perm = new int[512];

		public Noise3D(Prng prng)
		{
			int[] p = new int[256];
			for (int i = 0; i < 256; i++) {
				p[i] = i;
			}
			for (int i = 255; i > 0; i--) {
				int j = prng.Next(i + 1);
				int t = p[i];
				p[i] = p[j];
				p[j] = t;
			}
			for (int i = 0; i < 512; i++) {
				perm[i] = p[i & 255];
			}
		}

		public float Noise(float x, float y, float z)
		{
			int xi = (int)Math.Floor(x), yi = (int)Math.Floor(y), zi = (int)Math.Floor(z);
			float xf = x - xi, yf = y - yi, zf = z - zi;
			// Masks only after the fractions are taken, so negative coordinates still get
			// fractions in [0, 1).
			xi &= 255; yi &= 255; zi &= 255;
			float u = Fade(xf), v = Fade(yf), w = Fade(zf);
			int a = perm[xi] + yi, aa = perm[a] + zi, ab = perm[a + 1] + zi;
			int b = perm[xi + 1] + yi, ba = perm[b] + zi, bb = perm[b + 1] + zi;
			return Lerp(w,
				Lerp(v, Lerp(u, Grad(perm[aa], xf, yf, zf), Grad(perm[ba], xf - 1, yf, zf)),
					Lerp(u, Grad(perm[ab], xf, yf - 1, zf), Grad(perm[bb], xf - 1, yf - 1, zf))),
				Lerp(v, Lerp(u, Grad(perm[aa + 1], xf, yf, zf - 1), Grad(perm[ba + 1], xf - 1, yf, zf - 1)),
					Lerp(u, Grad(perm[ab + 1], xf, yf - 1, zf - 1), Grad(perm[bb + 1], xf - 1, yf - 1, zf - 1))));
		}

		private static float Fade(float t) { return t * t * t * (t * (t * 6 - 15) + 10); }

		private static float Lerp(float t, float a, float b) { return a + t * (b - a); }

		private static float Grad(int hash, float x, float y, float z)
		{
			int h = hash & 15;
			float u = h < 8 ? x : y;
			float v = h < 4 ? y : (h == 12 || h == 14 ? x : z);
			return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v);
		}
	}
}

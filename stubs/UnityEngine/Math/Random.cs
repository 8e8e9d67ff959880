// Stand-in of the Unity engine: Random.
using System;

namespace UnityEngine
{
	// Backed by one System.Random; setting seed starts it again from that seed.
	public static class Random
	{
		private static int s_Seed = Environment.TickCount;
		private static System.Random s_Rng = new System.Random(s_Seed);

		public static int seed
		{
			get { return s_Seed; }
			set { s_Seed = value; s_Rng = new System.Random(value); }
		}

		// 0..1, both ends included.
		public static float value
		{
			get { return (float)(s_Rng.Next(0, 0x1000001) / 16777216.0); }
		}

		// min included, max excluded; min when max is not above min.
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return s_Rng.Next(min, max);
		}

		// Both ends included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				while (true)
				{
					Vector2 v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f) return v;
				}
			}
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f) return v;
				}
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = insideUnitSphere;
					float sqr = v.sqrMagnitude;
					if (sqr > 1e-4f) return v / (float)Math.Sqrt(sqr);
				}
			}
		}

		// Uniformly distributed over all rotations.
		public static Quaternion rotation
		{
			get
			{
				double u1 = s_Rng.NextDouble(), u2 = s_Rng.NextDouble() * 2 * Math.PI, u3 = s_Rng.NextDouble() * 2 * Math.PI;
				double s1 = Math.Sqrt(1 - u1), s2 = Math.Sqrt(u1);
				return new Quaternion((float)(s1 * Math.Sin(u2)), (float)(s1 * Math.Cos(u2)), (float)(s2 * Math.Sin(u3)), (float)(s2 * Math.Cos(u3)));
			}
		}
	}
}

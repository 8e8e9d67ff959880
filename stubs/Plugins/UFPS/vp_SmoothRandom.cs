// Stand-in of UFPS's vp_SmoothRandom: smooth noise over game time, for camera and weapon shake.
using UnityEngine;

public static class vp_SmoothRandom
{
	/// <summary>A vector whose parts wander smoothly between -1 and 1, faster for a higher speed.</summary>
	public static Vector3 GetVector3Centered(float speed)
	{
		float t = Time.time * speed;
		return new Vector3(Noise(t, 0), Noise(t, 1), Noise(t, 2));
	}

	/// <summary>Value noise: random values at whole steps, joined by a smooth curve; the axis picks its own series.</summary>
	static float Noise(float t, int axis)
	{
		int i = Mathf.FloorToInt(t);
		float f = t - i;
		f = f * f * (3f - 2f * f);
		return Mathf.Lerp(Lattice(i, axis), Lattice(i + 1, axis), f);
	}

	static float Lattice(int i, int axis)
	{
		unchecked
		{
			uint h = (uint)i * 374761393u + (uint)axis * 668265263u;
			h = (h ^ (h >> 13)) * 1274126177u;
			h ^= h >> 16;
			return (h & 0xffff) / 32767.5f - 1f;
		}
	}
}

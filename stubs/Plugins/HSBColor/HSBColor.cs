// Stand-in of the HSBColor script (Unify wiki): a colour as hue, saturation, brightness and alpha, each 0 to 1.
using UnityEngine;

[System.Serializable]
public struct HSBColor
{
	public float h;
	public float s;
	public float b;
	public float a;

	public HSBColor(float h, float s, float b, float a)
	{
		this.h = h;
		this.s = s;
		this.b = b;
		this.a = a;
	}

	/// <summary>The same colour as red, green and blue.</summary>
	public Color ToColor()
	{
		float hue = Mathf.Repeat(h, 1f) * 6f;
		int sector = Mathf.FloorToInt(hue) % 6;
		float f = hue - Mathf.Floor(hue);
		float p = b * (1f - s);
		float q = b * (1f - s * f);
		float t = b * (1f - s * (1f - f));
		switch (sector)
		{
		case 0: return new Color(b, t, p, a);
		case 1: return new Color(q, b, p, a);
		case 2: return new Color(p, b, t, a);
		case 3: return new Color(p, q, b, a);
		case 4: return new Color(t, p, b, a);
		default: return new Color(b, p, q, a);
		}
	}
}

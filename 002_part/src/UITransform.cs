/*
 * Scale of the screen layout against the 4:3 screen the UI was laid out for.
 */
using UnityEngine;

public static class UITransform
{
	public static float Ratio
	{
		get { return ((float)Screen.width / Screen.height) / (4f / 3f); }
	}
}

/*
 * Shows a field in the inspector as a popup of the given values.
 */
using UnityEngine;

public class PopupAttribute : PropertyAttribute
{
	public readonly int[] values;

	public PopupAttribute(params int[] values)
	{
		this.values = values;
	}
}

// Stand-in of NGUI 2.x UITable, as modified by the project (centerX): lays out its active children in a column.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public Vector2 padding = Vector2.zero;
	public bool hideInactive = true;
	public bool repositionNow = false;
	/// <summary>The project's addition: centres each child horizontally on the table instead of aligning left edges.</summary>
	public bool centerX = false;

	void Start() { Reposition(); }

	void LateUpdate()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	/// <summary>Stacks the children top to bottom, each below the last by its height and twice the padding.</summary>
	public void Reposition()
	{
		var children = new List<Transform>();
		foreach (Transform child in transform)
			if (!hideInactive || child.gameObject.activeSelf) children.Add(child);
		float y = 0f;
		foreach (Transform t in children)
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);
			Vector3 min = Vector3.Scale(b.min, t.localScale), max = Vector3.Scale(b.max, t.localScale);
			Vector3 pos = t.localPosition;
			pos.x = centerX ? -(min.x + max.x) * 0.5f : padding.x - min.x;
			pos.y = -y - padding.y - max.y;
			t.localPosition = pos;
			y += max.y - min.y + padding.y * 2f;
		}
	}
}

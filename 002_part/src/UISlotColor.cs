/*
 * Tints a slot's background: selectedColor while the slot is the selected one, normalColor
 * otherwise. UIItemSlot calls OnPress with whether its slot is selected.
 */
using UnityEngine;

public class UISlotColor : MonoBehaviour
{
	public UIWidget background;
	public Color normalColor = Color.white;
	public Color selectedColor = Color.green;

	public void OnPress(bool selected)
	{
		if (background != null) background.color = selected ? selectedColor : normalColor;
	}
}

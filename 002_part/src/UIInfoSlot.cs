/*
 * A help slot that never holds an item and shows a description of whatever is clicked onto or
 * dropped on it.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIInfoSlot : UIItemSlot
{
	public RecipeItemDescription info;

	/// <summary>
	/// Always null, so the slot displays nothing.
	/// </summary>
	public override InvGameItem observedItem
	{
		get
		{
			return null;
		}
	}

	/// <summary>
	/// Returns the incoming item unchanged, so nothing is kept here.
	/// </summary>
	public override InvGameItem Replace(InvGameItem item)
	{
		return item;
	}

	/// <summary>
	/// With nothing dragged it shows the help text. Otherwise it describes the dragged item and
	/// cancels the drag on its origin.
	/// </summary>
	public override void OnClick()
	{
		if (UIItemSlot.mDraggedItem == null)
		{
			info.Initialize(T.UI("Help"), T.UI("Drag any item here to see it's description.\n\nTap and hold a stack to move all the items.\n\nTap and hold a stack with 1 finger, and tap an empty slot with another finger to split the stack."));
			return;
		}
		info.Initialize(UIItemSlot.mDraggedItem, UIItemSlot.mDraggedItem.color, null);
		if (UIItemSlot.dragOrigin != null)
		{
			UIItemSlot.dragOrigin.OnCancelDrag();
			base.ClearDrag();
			NGUITools.PlaySound(placeSound);
		}
	}

	public override void DropAll(UIItemSlot source)
	{
		if (UIItemSlot.mDraggedItem != null)
		{
			// Describes a fresh copy set to full durability (count = durability), not the dragged
			// item itself.
			InvGameItem copy = InvDatabase.CreateItem(UIItemSlot.mDraggedItem);
			copy.count = copy.durability;
			info.Initialize(copy, copy.color, null);
			if (source != null)
			{
				source.OnCancelDrag();
				ClearDrag();
				NGUITools.PlaySound(placeSound);
			}
		}
	}
}

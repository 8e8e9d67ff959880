/*
 * A storage slot whose drag hook does nothing; on Start it refreshes its display through
 * UpdateItem.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UICraftingSlot : UIStorageSlot
{
	public GameObject[] craftOutputSlots;

	protected override void ItemDragged(InvGameItem item)
	{
	}

	public override void Start()
	{
		base.Start();
		UpdateItem();
	}
}

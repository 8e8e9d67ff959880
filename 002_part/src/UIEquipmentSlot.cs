/*
 * Binds to the equipment slot of type SlotType and accepts only items made for that slot; a null
 * item is always allowed.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIStorageSlot
{
	public InvBaseItem.Slot SlotType;

	public InvEquipment equip;

	public override void Start()
	{
		base.Start();
		Bind(equip[SlotType]);
	}

	public override bool CanTake(InvGameItem item)
	{
		if (item == null)
		{
			return true;
		}
		// Items for another slot are refused before the base rules are checked.
		if (item.baseItem.slot != SlotType)
		{
			return false;
		}
		return base.CanTake(item);
	}

	public override bool CanAccept(InvGameItem item)
	{
		if (item == null)
		{
			return true;
		}
		return item.baseItem.slot == SlotType;
	}
}

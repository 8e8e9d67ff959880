/*
 * After the base handling of each item change, passes the slot's observed item on to
 * repair.repairItem.
 */
using UnityEngine;

public class RepairItemSlot : UIStorageSlot
{
	public RepairSlot repair;
	
	protected override void OnItemChanged(ItemSlot slot)
	{
		base.OnItemChanged(slot);
		repair.repairItem = observedItem;
	}
}

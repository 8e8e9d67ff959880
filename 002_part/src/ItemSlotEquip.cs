/*
 * Equipment slot that raises OnUnequip before and OnEquip after a change only when emptiness, base
 * item or data differs, so count changes or swapping in an identical item raise neither.
 */
using System;

public class ItemSlotEquip : ItemSlot{
	public event Action<InvGameItem> OnUnequip;
	public event Action<InvGameItem> OnEquip;
	
	protected override void ChangeItem(InvGameItem item){
		bool itemsNotEqual = (item == null && _item != null) || (item != null && _item == null) ||
			(item != null && _item != null && (item.baseItem != _item.baseItem || (item.baseItem == _item.baseItem && item.data != _item.data)));
		if(OnUnequip != null && _item != null && (item == null || itemsNotEqual)){
			OnUnequip(_item);
		}
		base.ChangeItem(item);
		if(OnEquip != null && item != null && itemsNotEqual){
			OnEquip(item);
		}
	}
}

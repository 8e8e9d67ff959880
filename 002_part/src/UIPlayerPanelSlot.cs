using UnityEngine;

/// <summary>
/// Equipment slot whose item is moved into the inventory when clicked.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIPlayerPanelSlot : UIEquipmentSlot
{
	public InventoryCollector inventory;

	public override void OnLeftClick()
	{
		InvGameItem item = observedItem;
		if (item != null && inventory.CanCollect(item.name, item.data, item.count))
		{
			inventory.Collect(item.name, item.data, item.count);
			Replace(null);
			UpdateCursor();
			return;
		}
	}
}

/*
 * Treats the generic storage as InventoryStorage and runs EnableUnlocking at Start and whenever
 * that storage raises OnInventoryChange.
 */
using UnityEngine;

public class UIInventoryItemStorage : UIItemStorage
{
	private InventoryStorage InvStorage
	{
		get
		{
			return (InventoryStorage)storage;
		}
	}

	private void EnableUnlocking()
	{
		int num = InvStorage.unlocked + maxColumns;
		if (num > maxItemCount)
		{
			num = maxItemCount;
		}
	}

	public void Start()
	{
		EnableUnlocking();
		InvStorage.OnInventoryChange += StorageUnlocked;
	}

	private void StorageUnlocked()
	{
		EnableUnlocking();
	}
}

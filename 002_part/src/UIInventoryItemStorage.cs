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
		int unlockable = InvStorage.unlocked + maxColumns;
		if (unlockable > maxItemCount)
		{
			unlockable = maxItemCount;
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

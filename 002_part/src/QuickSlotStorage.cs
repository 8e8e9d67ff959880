/*
 * Reports the unlocked field as its unlock count.
 */
using UnityEngine;

public class QuickSlotStorage : InventoryStorage
{			
	protected override int GetUnlockCount ()
	{
		return unlocked;
	}
}

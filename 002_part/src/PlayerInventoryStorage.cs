/*
 * Always locks the first four slots. With a newer install, an item sitting past the base unlock
 * count keeps every slot unlocked.
 */
using UnityEngine;

public class PlayerInventoryStorage : InventoryStorage
{
	protected override int GetUnlockCount()
	{
		for (int i = 0; i < 4; i++) {
			slots[i].Locked = true;
		}
		
		float version = InstallVersion.Get();
		
		if (version >= 9.1f) {
			// Account for items in locked slots
			int temp = base.GetUnlockCount();
			for (int i = temp; i < slots.Length; i++) {
				if (slots[i].item != null) {
					return size;
				}
			}
			return temp;
		}
		
		return size;
	}
}

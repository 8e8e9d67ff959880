/*
 * Shows or hides storage rows to match the storage's unlocked value, both when enabled and
 * whenever Refresh is called, as after a row purchase.
 */
using UnityEngine;

public class StorageLockedRows : MonoBehaviour
{
	public InventoryStorage storage;
	public Experience xp;
	public PetExperience petXp;
	
	public StorageRow[] storageRows;
	
	private void OnEnable()
	{
		Refresh();
	}
	
	public void Refresh()
	{
		foreach (StorageRow sr in storageRows)
		{
			//Check for size
			bool unlocked = storage.unlocked == sr.unlockSize;
			sr.row.SetActive(unlocked);
		}
	}
	
	[System.Serializable]
	public class StorageRow
	{
		public GameObject row; // one row
		public int unlockSize;
		
		public GameObject levelRow; // both rows
		public UILabel levelLabel; // last row
		public int unlockLevel;
	}
	
}

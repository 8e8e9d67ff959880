using UnityEngine;

/// <summary>
/// Storage slot bound to a fixed index of a storage.
/// </summary>

public class UIQuickStorageSlot : UIStorageSlot
{
	public int SlotIndex;
	public ItemStorage storage;

	public override void Start()
	{
		base.Start();
		Bind(storage[SlotIndex]);
	}
}

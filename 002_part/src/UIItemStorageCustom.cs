/*
 * Binds a list of slots assigned in the editor to consecutive entries of a storage when the
 * component wakes, and relays each slot's click through its own OnClick event.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Binds a hand-placed list of slots to a storage.
/// </summary>

public class UIItemStorageCustom : MonoBehaviour, IEnumerable<UIStorageSlot>
{
	public ItemStorage storage;

	public int slotIndex;

	[SerializeField]
	protected List<UIStorageSlot> slots;

	public event System.Action<UIItemSlot> OnClick;

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return slots.GetEnumerator();
	}

	/// <summary>
	/// Find the slot that shows the specified item.
	/// </summary>
	public UIStorageSlot find(InvGameItem item)
	{
		// Searches child components, not the slots list, and matches the item by reference.
		UIStorageSlot[] childSlots = GetComponentsInChildren<UIStorageSlot>();
		foreach (UIStorageSlot slot in childSlots)
		{
			if (slot.observedItem == item)
				return slot;
		}

		return null;
	}

	protected void OnClickedSlot(UIItemSlot slot)
	{
		if (OnClick != null)
			OnClick(slot);
	}

	public void Awake()
	{
		for (int index = 0; index < slots.Count; index++)
		{
			UIStorageSlot slot = slots[index];
			slot.OnClicked += OnClickedSlot;
			// Slot i binds storage[i + slotIndex], e.g. slotIndex 8 with three slots binds entries
			// 8, 9 and 10.
			slot.Bind(storage[index + slotIndex]);
		}
	}

	public UIStorageSlot this[int key]
	{
		get
		{
			return slots[key];
		}
	}

	public int Count
	{
		get
		{
			return slots.Count;
		}
	}

	public IEnumerator<UIStorageSlot> GetEnumerator()
	{
		return slots.GetEnumerator();
	}
}

/*
 * Links an item slot to InvEquipment so a click equips or unequips its item and an indicator shows
 * when it is held. Two frames after Start, LoadEquipment hooks the slot's item-change event and
 * subscribes to the matching hand event if the item is already held. OnItemEquipped keeps that
 * subscription in step as items are held or released. _OnItemChanged releases hands when an item
 * leaves the slot.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(UIItemSlot))]
public class UIEquip : MonoBehaviour
{
	private UIItemSlot slot;

	/// <summary>
	/// The item this slot last saw held; it decides which hand to release and which hand event to
	/// unsubscribe from.
	/// </summary>
	private InvGameItem lastEquipped;

	public InvEquipment equipment;

	public GameObject indicator;

	/// <summary>
	/// Empty and IsEquipped return false when the slot is not a UIStorageSlot.
	/// </summary>
	public bool Empty()
	{
		UIStorageSlot storageSlot = slot as UIStorageSlot;
		if (storageSlot != null)
		{
			return storageSlot.slot.item == null;
		}
		return false;
	}

	public bool IsEquipped()
	{
		UIStorageSlot storageSlot = slot as UIStorageSlot;
		if (storageSlot != null)
		{
			return equipment.IsEquipped(storageSlot.slot);
		}
		return false;
	}

	/// <summary>
	/// Toggles the item. An equipped slot is unequipped and counts as success; otherwise an item
	/// that is present is equipped, and an empty slot returns false.
	/// </summary>
	private bool EquipItem()
	{
		UIStorageSlot storageSlot = slot as UIStorageSlot;
		if (storageSlot != null)
		{
			ItemSlot itemSlot = storageSlot.slot;
			if (equipment.IsEquipped(itemSlot))
			{
				equipment.Unequip(itemSlot.item.baseItem.slot);
				return true;
			}
			if (itemSlot.item != null)
			{
				return equipment.Equip(itemSlot);
			}
		}
		return false;
	}

	/// <summary>
	/// A click that equips nothing, on an empty slot, releases the weapon hand.
	/// </summary>
	private void OnClicked(UIItemSlot slot)
	{
		if (EquipItem())
		{
			OnItemEquipped();
		}
		else if (slot.observedItem == null)
		{
			equipment.Unequip(InvBaseItem.Slot.Weapon);
		}
	}

	private void OnItemChanged(ItemSlot other)
	{
		if (base.gameObject.activeInHierarchy)
		{
			StartCoroutine(_OnItemChanged(other));
		}
	}

	/// <summary>
	/// Waits for the end of the frame so equipment changes from the same frame have settled. If the
	/// indicator still shows the item held but the slot is no longer equipped, it releases the last
	/// item's hand (both hands for a two-handed item) or the dragged item's slot.
	/// </summary>
	private IEnumerator _OnItemChanged(ItemSlot other)
	{
		yield return new WaitForEndOfFrame();
		bool isEquipped = equipment.IsEquipped(other);
		if (indicator.activeSelf && !isEquipped)
		{
			if (lastEquipped != null)
			{
				if (!lastEquipped.twoHanded)
				{
					equipment.Unequip(lastEquipped.slot);
				}
				else
				{
					equipment.Unequip(InvBaseItem.Slot.Weapon);
					equipment.Unequip(InvBaseItem.Slot.LeftHand);
				}
			}
			else if (UIItemSlot.draggedItem != null)
			{
				equipment.Unequip(UIItemSlot.draggedItem.baseItem.slot);
			}
		}
	}

	/// <summary>
	/// Subscribes to the matching hand event while the item is held, so later hand changes run this
	/// again. It unsubscribes when the item is released or the slot empties.
	/// </summary>
	private void OnItemEquipped()
	{
		UIStorageSlot storageSlot = slot as UIStorageSlot;
		bool holding = equipment.IsHolding(storageSlot.slot);
		if (indicator != null)
		{
			indicator.SetActive(holding);
		}
		InvGameItem item = storageSlot.slot.item;
		if (lastEquipped != null && item == null)
		{
			Debug.Log("UIEQUIP: Unequipping " + lastEquipped.name);
			switch (lastEquipped.baseItem.slot)
			{
			case InvBaseItem.Slot.Weapon:
				equipment.EquippedRightHand -= OnItemEquipped;
				break;
			case InvBaseItem.Slot.LeftHand:
				equipment.EquippedLeftHand -= OnItemEquipped;
				break;
			}
			lastEquipped = null;
			return;
		}
		if (item != null)
		{
			switch (item.baseItem.slot)
			{
			case InvBaseItem.Slot.Weapon:
				if (holding)
				{
					Debug.Log("UIEQUIP: Equipping " + item.name);
					equipment.EquippedRightHand += OnItemEquipped;
					lastEquipped = item;
				}
				else if (lastEquipped != null)
				{
					Debug.Log("UIEQUIP: Unequipping " + item.name);
					equipment.EquippedRightHand -= OnItemEquipped;
					lastEquipped = null;
				}
				break;
			case InvBaseItem.Slot.LeftHand:
				if (holding)
				{
					Debug.Log("UIEQUIP: Equipping " + item.name);
					equipment.EquippedLeftHand += OnItemEquipped;
					lastEquipped = item;
				}
				else if (lastEquipped != null)
				{
					Debug.Log("UIEQUIP: Unequipping " + item.name);
					equipment.EquippedLeftHand -= OnItemEquipped;
					lastEquipped = null;
				}
				break;
			}
		}
	}

	/// <summary>
	/// LoadEquipment is run as a coroutine on MasterDatabase.instance rather than on this
	/// component.
	/// </summary>
	private void Start()
	{
		slot = GetComponent<UIItemSlot>();
		if (equipment == null) equipment = GameObject.FindWithTag("Inventory").GetComponent<InvEquipment>();
		slot.OnClicked += OnClicked;
		MasterDatabase.instance.StartCoroutine(LoadEquipment());
	}

	private void OnDestroy()
	{
		if ((object)slot != null)
		{
			slot.OnClicked -= OnClicked;
			UIStorageSlot storageSlot = slot as UIStorageSlot;
			if ((object)storageSlot != null)
			{
				storageSlot.slot.OnItemChange -= OnItemChanged;
			}
		}
		if ((object)equipment != null)
		{
			equipment.EquippedRightHand -= OnItemEquipped;
			equipment.EquippedLeftHand -= OnItemEquipped;
		}
	}

	/// <summary>
	/// Waits two frames before reading equipment state. Without an indicator, neither the
	/// item-change listener nor a hand event is hooked.
	/// </summary>
	private IEnumerator LoadEquipment()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		if (this == null || indicator == null)
		{
			yield break;
		}
		UIStorageSlot itemSlot = slot as UIStorageSlot;
		itemSlot.slot.OnItemChange += OnItemChanged;
		bool equipped = equipment.IsHolding(itemSlot.slot);
		indicator.SetActive(equipped);
		if (equipped)
		{
			InvGameItem item = itemSlot.slot.item;
			InvBaseItem.Slot itemSlot2 = item.baseItem.slot;
			lastEquipped = item;
			Debug.Log("UIEQUIP: Equipping " + item.name);
			switch (itemSlot2)
			{
			case InvBaseItem.Slot.Weapon:
				equipment.EquippedRightHand += OnItemEquipped;
				break;
			case InvBaseItem.Slot.LeftHand:
				equipment.EquippedLeftHand += OnItemEquipped;
				break;
			}
		}
	}
}

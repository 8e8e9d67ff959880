/*
 * Keeps the player's worn gear and two hand slots in step with stats, visible models, saved hand
 * choices and the light. Every slot is created with OnEquip and OnUnequip handlers, which add or
 * remove the item's stats in the stats dictionary and in the attribute maxima. Equip places or
 * swaps an item and then calls ItemChanged. ItemChanged enforces the hand rules, saves hand
 * choices to CharPrefs, refreshes attachments, raises ItemEquipped and updates the light. Unequip
 * is Equip with a null slot, plus clearing the saved hand choice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;

/// <summary>
/// Script used to handle the equipment of the player.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equipment")]
public class InvEquipment : PlayerItemStorage
{
	/// <summary>
	/// What is currently shown for one equipment position.
	/// </summary>
	internal struct AttachmentPoint
	{
		internal GameObject		attachment;
		internal InvBaseItem	baseItem;
		internal byte			data;
	}
	
	public event Action<ItemSlot>	ItemEquipped;
	public event Action				EquippedRightHand;
	public event Action				EquippedLeftHand;
	
	public GameObject			handTool;
	public ItemSlotEquip		leftHand;
	public ItemSlotEquip		rightHand;
	public CharacterAttributeList	attributes;
	public PlayerLight			playerLight;
	
	/// <summary>
	/// Indexed by Slot values 1 to 10; entry 0 is never touched.
	/// </summary>
	private	AttachmentPoint[] attachments = new AttachmentPoint[11];
	
	/// <summary>
	/// Running totals of equipped item stats, keyed by the packed id and modifier byte. Keys of 128
	/// or more are percent stats.
	/// </summary>
	public Dictionary<byte, float> stats = new Dictionary<byte, float>();
	
	
	protected override void Init()
	{
		slots = new ItemSlotEquip[size];
		for (int i = 0; i < size; i++)
			slots[i] = CreateSlotEquip(i);
		// The hands live apart from slots, and both report index 0.
		leftHand = CreateSlotEquip(0);
		rightHand = CreateSlotEquip(0);
	}
	
	private ItemSlotEquip CreateSlotEquip(int index)
	{
		ItemSlotEquip slot = new ItemSlotEquip();
		slot.index = index;
		slot.baseKey = baseKey;
		slot.OnEquip += ActivateStatsItem;
		slot.OnUnequip += DeactivateStatsItem;
		return slot;
	}
	
	/// <summary>
	/// Waits two frames. If the weapon hand is still empty, it then equips nothing there, so the
	/// hand tool is shown and right-hand listeners fire.
	/// </summary>
	IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		if (rightHand.item == null)
		{
			Equip(null, InvBaseItem.Slot.Weapon);
		}
	}
	
	protected override void Load()
	{
	    base.Load();
	}
	
	public ItemSlot this[InvBaseItem.Slot type]
	{
		get
        {
			// Each hand maps to its own field, and None and Item have no slot. Any other Slot
			// value maps to base slot (int)type - 3.
			switch (type)
			{
				case InvBaseItem.Slot.None:		return null;
				case InvBaseItem.Slot.Item:		return null;
				case InvBaseItem.Slot.LeftHand: return leftHand;
				case InvBaseItem.Slot.Weapon:	return rightHand;
				default:
				int index = (int)type - 3;
				return base[index];
			}
		}
	}
	
	/// <summary>
	/// Runs in two passes. The first hides replaced attachments and records the new ones, and the
	/// second shows everything recorded. Showing in the first pass could let a later slot hide an
	/// object that an earlier slot still uses. Slot value 1 shows handTool when it is empty.
	/// </summary>
	void RefreshAttachments()
	{
		for (int i = 1; i < 11; ++i)
		{
			InvGameItem item	= GetItem((InvBaseItem.Slot)i);
			GameObject attach	= null;
			InvBaseItem baseItem= null;
			byte data			= 0;
			
			if (item != null)
            {
				attach		= item.baseItem.attachment;
				baseItem	= item.baseItem;
				data		= item.data;
			}
			
			// Append hand if not already
			if (i == 1 && item == null)
            {
				attach = handTool;
			}
			
			if (attachments[i].attachment != null && attach != attachments[i].attachment)
            {
                attachments[i].attachment.SetActive(false);
            }
            attachments[i].attachment = attach;
			attachments[i].baseItem = baseItem;
			attachments[i].data = data;
        }
		for (int i = 1; i < 11; ++i)
        {
            if (attachments[i].attachment != null)
            {
                attachments[i].attachment.SetActive(true);
            }
        }
	}

	/// <summary>
	/// Hand items skip the base handling. An item whose own slot doesn't match the hand holding it
	/// is unequipped and handling stops. That unequip runs ItemChanged again with a null slot,
	/// which still refreshes attachments.
	/// </summary>
	protected override void ItemChanged(ItemSlot slot)
	{
		if (slot != null)
		{
			if (slot.item != null)
			{
				if (slot.item != leftHand.item && slot.item != rightHand.item)
				{
					base.ItemChanged(slot);
				}
				InvBaseItem.Slot newSlot = slot.item.baseItem.slot;
				
				// Weapons must be equipped into the correct hands
				if (slot.item == leftHand.item)
                {
                    if (newSlot != InvBaseItem.Slot.LeftHand)
                    {
                        Unequip(InvBaseItem.Slot.LeftHand);
                        return;
                    }
                }
                if (slot.item == rightHand.item)
                {
                    if (newSlot != InvBaseItem.Slot.Weapon)
                    {
                        Unequip(InvBaseItem.Slot.Weapon);
                        return;
                    }
				}
				
				// Left hand has to be free if new item is in both hands
				if (slot.item.baseItem.twoHanded && leftHand.item != null)
                {
                    Unequip(InvBaseItem.Slot.LeftHand);
				}
				
				switch (newSlot)
				{
				case InvBaseItem.Slot.Weapon:
					// Saves the slot's BaseKey so the hand choice can be restored; Unequip writes
					// -1 here.
					CharPrefs.Current().SetInt("RightHand", slot.BaseKey);
				break;
				
				case InvBaseItem.Slot.LeftHand:
					// A new left-hand item also clears a two-handed weapon from the right hand.
					if (rightHand.item != null && rightHand.item.baseItem.twoHanded)
					{
						Unequip(InvBaseItem.Slot.Weapon);
					}
					CharPrefs.Current().SetInt("LeftHand", slot.BaseKey);
				break;
				}
			}
			else
	        {
				base.ItemChanged(slot);
			}
		}

		RefreshAttachments();
		if (ItemEquipped != null)
			ItemEquipped(slot);

		if (playerLight != null)
			playerLight.UpdateLight();
	}

	
	/// <summary>
	/// Unequip everything, i.e. move all equipped items into inventory, even if inventory is not open.
	/// </summary>
	public void UnequipAll()
	{
		// Matches the Slot range 1 to 10 used by attachments.
		int max = 11;
		for (int i = 1; i < max; ++i)
			Unequip((InvBaseItem.Slot)i);
	}
	
	public bool Equip(ItemSlot itemSlot)
	{
		if (itemSlot == null) return false;
		if (itemSlot.item == null) return false;
		return Equip(itemSlot, itemSlot.item.baseItem.slot);
	}

	/// <summary>
	/// Equip the specified item.
	/// </summary>
	public bool Equip(ItemSlot itemSlot, InvBaseItem.Slot slot)
	{
		
		// A null itemSlot clears the hand or slot. Only the hand slots return true; the other
		// paths return false, including when an item was placed.
		UnityEngine.Debug.Log("EQUIPMENT: Equipping on slot " + slot, gameObject);
		// Unequip() is a wrapper of Equip().
		switch (slot)
		{
			case InvBaseItem.Slot.None:
				return false;
			
			case InvBaseItem.Slot.LeftHand:
				leftHand.item = (itemSlot != null ? itemSlot.item : null);
				ItemChanged(itemSlot);
				if (EquippedLeftHand != null)
					EquippedLeftHand();
				return true;

			case InvBaseItem.Slot.Item:
				return false;
            
			case InvBaseItem.Slot.Weapon:
				rightHand.item = (itemSlot != null ? itemSlot.item : null);
				ItemChanged(itemSlot);
				if (EquippedRightHand != null)
					EquippedRightHand();
				return true;
				
			default:
				if (itemSlot != null)
				{
					// The target comes from the item's own base slot, not from the slot argument.
					// Items with the same base item and data merge their counts into the worn
					// stack and empty the source; otherwise the two slots swap items.
					ItemSlot equipItem = this[itemSlot.item.baseItem.slot];
					if (equipItem == null)
                    {
						return false;
                    }
					InvGameItem invItem1 = equipItem.item;
					InvGameItem invItem2 = itemSlot.item;

					// Same item? Increment count instead
					if (invItem1 != null && invItem2 != null &&
						invItem1.baseItem == invItem2.baseItem &&
						invItem1.data == invItem2.data)
                    {
						invItem1.count += invItem2.count;
						itemSlot.item = null;
					}
					else
                    {
						equipItem.item = invItem2;
						itemSlot.item = invItem1;
						ItemChanged(equipItem);
					}
				}
				else
                {
					// With no item, the worn item goes back into the inventory when it has room, then
					// the refresh work in ItemChanged runs.
					ItemSlot worn = this[slot];
					if (worn != null && worn.item != null && GetComponent<InventoryCollector>().Collect(worn.item))
					{
						worn.item = null;
					}
					ItemChanged(itemSlot);
                }
				return false;
		}
	}
	
	public void Unequip(ItemSlot itemSlot)
	{
		StartCoroutine(_Unequip(itemSlot));
	}
	
	IEnumerator _Unequip(ItemSlot itemSlot)
	{
		// Waits for the end of the frame, then clears whichever hand holds the slot's item or the
		// dragged item, checking the left hand first.
		yield return new WaitForEndOfFrame();
		if (itemSlot == null)
        {
			yield break;
        }
		
		if (leftHand.item != null && (leftHand.item == itemSlot.item || leftHand.item == UIItemSlot.draggedItem))
        {
            Unequip(InvBaseItem.Slot.LeftHand);
        }
        else if (rightHand.item == itemSlot.item || rightHand.item == UIItemSlot.draggedItem)
        {
            Unequip(InvBaseItem.Slot.Weapon);
        }
        else
        {
			UnityEngine.Debug.LogWarning("EQUIPMENT: Trying to unequip something that is not equipped");
        }
	}
	
	public void Unequip(InvBaseItem.Slot slot)
	{
		// Clears the slot through Equip, then writes -1 to the saved hand choice for the hand
		// slots.
		Equip(null, slot);

		if (slot == InvBaseItem.Slot.LeftHand)
        {
            CharPrefs.Current().SetInt("LeftHand", -1);
		}
		else if (slot == InvBaseItem.Slot.Weapon)
		{
            CharPrefs.Current().SetInt("RightHand", -1);
		}
	}

	public bool HasEquipped(InvGameItem item)
	{

		// An item with count 0 counts as no item, and asking about no item is true when the weapon
		// hand is empty. An item whose slot type has no equipment slot gives false.
		if (item != null && item.count == 0)
			item = null;
		
		if (item == null)
        {
			return GetItem(InvBaseItem.Slot.Weapon) == null;
        }
		
		ItemSlot itemSlot = this[item.baseItem.slot];
		if (itemSlot == null)
        {
			return item == null;
        }

		return itemSlot.item == item;
	}
	
	public bool HasEquipped(InvBaseItem.Slot slot)
	{
		// True only when the slot holds an item whose own base slot is that same slot, so a weapon
		// hand holding a non-weapon gives false.
		ItemSlot itemSlot = this[slot];
		if (itemSlot != null && itemSlot.item != null)
		{
			InvBaseItem baseItem = itemSlot.item.baseItem;
			return (baseItem != null && baseItem.slot == slot);
        }
		return false;
	}
	
	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		ItemSlot itemSlot = this[slot];
		return (itemSlot != null ? itemSlot.item : null);
	}
	
	public bool IsEquipped(ItemSlot slot)
	{
		if (slot != null && slot.item != null)
		{
			// Checks that the item is the one held in the equipment slot its base slot maps to.
			InvGameItem item = GetItem(slot.item.baseItem.slot);
			return item != null && item == slot.item;
		}
		return false;
	}
	
	public bool IsEquipped(InvGameItem item)
	{
		// Checks both hands and every worn slot. A null item matches any empty hand or slot.
		if (IsHolding(item)) return true;
		foreach (ItemSlot slot in slots)
		{
			if (slot.item == item)
				return true;
		}

		return false;
	}
	
	public bool IsHolding(ItemSlot slot)
	{
		if (IsEquipped(slot))
		{
			var slotType = slot.item.baseItem.slot;
			return slotType == InvBaseItem.Slot.Weapon || slotType == InvBaseItem.Slot.LeftHand;
		}
		return false;
	}
	
	public bool IsHolding(InvGameItem item)
	{
		return rightHand.item == item || leftHand.item == item;
	}
	
	void RefreshStat(byte key, float value)
	{
		// Keys of 128 or more are percent stats. Removing the top bit gives the attribute, and
		// maxValue grows by baseMaxValue * value, so 0.2 on a base of 100 adds 20. Lower keys add
		// value directly. A negative value reverses the change.
		if (key >= 128)
		{
			key -= (byte)128;
			var attr = attributes[(InvStat.Identifier)key];
			if (attr != null)
			{
				attr.maxValue += attr.baseMaxValue * value;
			}
		}
		else
		{
			var attr = attributes[(InvStat.Identifier)key];
			if (attr != null)
			{
				attr.maxValue += value;
			}
		}
	}
	
	/// <summary>
	/// Runs on OnEquip and adds each stat to both the running total and the attribute maximum.
	/// Equips and unequips must pair up to keep the two in balance.
	/// </summary>
	public void ActivateStatsItem(InvGameItem item)
	{
		if (item != null)
		{
			UnityEngine.Debug.Log("EQUIPMENT: Activate " + item.name);
			byte key;
			foreach(KeyValuePair<byte, float> i in item.stats)
			{
				key = i.Key;
				if (stats.ContainsKey(key))
                {
					stats[key] += i.Value;
				}
				else
                {
					stats[key] = i.Value;
				}
                RefreshStat(key, i.Value);
            }
		}
	}
	
	public void DeactivateStatsItem(InvGameItem item)
	{
		if (item != null)
		{
            UnityEngine.Debug.Log("EQUIPMENT: Deactivate " + item.name);
            byte key;
			foreach(KeyValuePair<byte, float> i in item.stats)
			{
				key = i.Key;
				// The total is reduced only for keys already present, but the attribute is always
				// adjusted.
				if (stats.ContainsKey(key))
					stats[key] -= i.Value;
				RefreshStat(key, -i.Value);
			}
		}
	}
	
	public float ApplyStats(InvStat.Identifier id, float baseValue)
	{
		// Adds the flat total and the percent total times baseValue: a base of 10 with +2 and 0.5
		// gives 10 + 2 + 5 = 17.
		float returnValue = baseValue;

		byte key = InvStat.GetKey(id, InvStat.Modifier.Added);
		if (stats.ContainsKey(key)) returnValue += stats[key];
		key = InvStat.GetKey(id, InvStat.Modifier.Percent);
		if (stats.ContainsKey(key)) returnValue += stats[key] * baseValue;

		return returnValue;
	}
}

/*
 * One stack of an item in a slot. count is the total in durability units: an item of durability
 * 100 with two full items and one used to 30 has count 230, stackCount 3 and topStack 30. Items of
 * durability 1 (blocks, food) count one unit per item. Everything else comes from the base item of
 * the database, found by baseItemID. Setting count raises OnCountChange, which the slot holding the
 * stack listens to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class InvGameItem
{
	public event Action<InvGameItem> OnCountChange;

	[SerializeField] int mBaseItemID = 0;
	[SerializeField] int mCount = 1;
	[SerializeField] byte mData = 0;

	InvBaseItem mBaseItem;
	Dictionary<byte, float> mStats;

	public InvGameItem(int baseItemID)
	{
		mBaseItemID = baseItemID;
	}

	public InvGameItem(int baseItemID, InvBaseItem baseItem)
	{
		mBaseItemID = baseItemID;
		mBaseItem = baseItem;
	}

	public int baseItemID { get { return mBaseItemID; } }

	public InvBaseItem baseItem
	{
		get
		{
			if (mBaseItem == null) mBaseItem = InvDatabase.FindByID(baseItemID);
			return mBaseItem;
		}
	}

	public string name { get { return baseItem != null ? baseItem.name : null; } }

	/// <summary>
	/// The name as the player reads it, from the ItemNames sheet.
	/// </summary>
	public string itemName { get { return T.ItemNames(name); } }

	/// <summary>
	/// The description, kept in the Items sheet under the item's name.
	/// </summary>
	public string itemDesc { get { return T.Items(name); } }

	public byte data
	{
		get { return mData; }
		set { mData = value; }
	}

	public int count
	{
		get { return mCount; }
		set
		{
			mCount = value;
			if (OnCountChange != null) OnCountChange(this);
		}
	}

	/// <summary>
	/// Units one item holds.
	/// </summary>
	public int durability { get { return baseItem != null ? Mathf.Max(1, baseItem.durability) : 1; } }

	/// <summary>
	/// Number of items in the stack, counting a used top item as one.
	/// </summary>
	public int stackCount { get { return count <= 0 ? 0 : (count - 1) / durability + 1; } }

	/// <summary>
	/// Units left in the top item.
	/// </summary>
	public int topStack { get { return count <= 0 ? 0 : (count - 1) % durability + 1; } }

	/// <summary>
	/// Units of half the full items below the top one, which stays in the slot.
	/// </summary>
	public int halfStack { get { return stackCount / 2 * durability; } }

	/// <summary>
	/// Units the top item is missing; a repair fills them.
	/// </summary>
	public int damage { get { return durability - topStack; } }

	public bool filledStack { get { return topStack == durability; } }

	public int price { get { return baseItem != null ? baseItem.price : 0; } }
	public Color color { get { return baseItem != null ? baseItem.color : Color.white; } }
	public UIAtlas iconAtlas { get { return baseItem != null ? baseItem.iconAtlas : null; } }
	public string iconName { get { return baseItem != null ? baseItem.iconName : string.Empty; } }
	public bool isRYB { get { return baseItem != null && baseItem.isRYB; } }
	public bool isRYBLight { get { return baseItem != null && baseItem.isRYBLight; } }
	public bool twoHanded { get { return baseItem != null && baseItem.twoHanded; } }
	public InvBaseItem.Slot slot { get { return baseItem != null ? baseItem.slot : InvBaseItem.Slot.None; } }

	/// <summary>
	/// The base item's stats keyed by InvStat.GetKey; equal keys add up.
	/// </summary>
	public Dictionary<byte, float> stats
	{
		get
		{
			if (mStats == null)
			{
				mStats = new Dictionary<byte, float>();
				if (baseItem != null && baseItem.stats != null)
				{
					foreach (InvStat stat in baseItem.stats)
					{
						byte key = InvStat.GetKey(stat.id, stat.modifier);
						float value;
						mStats.TryGetValue(key, out value);
						mStats[key] = value + stat.amount;
					}
				}
			}
			return mStats;
		}
	}
}

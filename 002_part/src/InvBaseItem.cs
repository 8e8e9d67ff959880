using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base inventory item.
/// </summary>

[System.Serializable]
public class InvBaseItem
{
	/// <summary>
	/// Possible equipment slots.
	/// </summary>

	public enum Slot
	{
		None,
		Weapon,
		LeftHand,
		Hat,
		Shirt,
		Pants,
		Neck,
		Ring,
		Vehicles,
		Item,
		Boots,
		_LastDoNotUse,
	}

	[System.Flags]
	public enum Option : byte
	{
		/// <summary>
		/// Is this item collectable.
		/// </summary>
        Collectable = 1 << 0,
		/// <summary>
		/// Is this item consumable.
		/// </summary>
        Consumable = 1 << 1,
		/// <summary>
		/// Two handed weapon/shield.
		/// </summary>
        TwoHanded = 1 << 2,
        NotCreative = 1 << 3,
        Spawner =  1 << 4,
        RYB = 1 << 5,
        RYBLight = 1 << 6,
        AlwaysCombine = 1 << 7,
	}

    static bool HasOption(Option param, Option flag)
    {
        return (byte)((byte)param & (byte)flag) == (byte)flag;
    }

    public bool collectable { get { return HasOption(options, Option.Collectable); } }
    public bool consumable { get { return HasOption(options, Option.Consumable); } }
    public bool twoHanded { get { return HasOption(options, Option.TwoHanded); } }
    public bool spawner { get { return HasOption(options, Option.Spawner); } }
    public bool isRYB { get { return HasOption(options, Option.RYB); } }
    public bool isRYBLight { get { return HasOption(options, Option.RYBLight); } }
    public bool hideFromCreative { get { return HasOption(options, Option.NotCreative); } }
    public bool alwaysCombine { get { return HasOption(options, Option.AlwaysCombine); } }
    
	public int id16;

	/// <summary>
	/// Name of the base item.
	/// </summary>

	public string name;

    public Option options = Option.Collectable;

	/// <summary>
	/// Equipment slot where the item will be picked up.
	/// </summary>

	public Slot slot;

	/// <summary>
	/// Minimum or bonus statistics that this item has.
	/// </summary>

	public List<InvStat> stats;

	/// <summary>
	/// Item effect.
	/// </summary>

	public List<InvEffect> effects;

	/// <summary>
	/// Attachment object for this item, such as a sword.
	/// </summary>

	public GameObject attachment;

	/// <summary>
	/// Object representing the item in the world.
	/// </summary>

	public GameObject loot;

	/// <summary>
	/// Sprite used to display this object in the UI.
	/// </summary>

	public UIAtlas iconAtlas;

	/// <summary>
	/// Name of the icon sprite used for this item. Set in the inventory editor.
	/// </summary>

	public string iconName = string.Empty;


    /// <summary>
	/// Item coloring.
	/// </summary>

    public Color color = Color.white;

    /// <summary>
    /// Number of items we can place in 1 slot
	/// </summary>
	/// 
	public int durability = 1;

	/// <summary>
	/// Energy that this item will have.
	/// </summary>

	public int energy
	{
		get
		{
			if (effects.Count == 0) return 0;
			foreach (InvEffect e in effects)
			{
				if (e.id == InvEffect.Identifier.Energy)
				{
					return (int)e.amount;
				}
			}
			return 0;
		}
	}

	public InvEffect FindEffect(byte key)
	{
		if (effects != null)
		{
			foreach (InvEffect u in effects)
			{
				if (InvEffect.GetKey(u.id, u.modifier) == key)
					return u;
			}
		}
		return null;
	}
	
	public void ApplyEffects(GameObject user, GameObject target)
	{
		if (effects != null)
		{
			foreach (InvEffect u in effects)
			{
                u.Apply(user, target, this);
			}
		}
	}

	public void ApplyEffects(GameObject user, GameObject target, Vector3 location)
	{
		if (effects != null)
		{
			foreach (InvEffect u in effects)
			{
                u.Apply(user, target, this, location);
			}
		}
	}

	/// <summary>
	/// How much the item sells for.
	/// </summary>

	public int price;
    
    public CreativeCategory category;

    public enum CreativeCategory
    {
        Blocks,
        Items,
        Weapons,
        Tools,
        Armor,
        Animals,
        Plants,
        Vehicles,
        Hide,
    }
}

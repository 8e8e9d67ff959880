/*
 * The item database. The scene holds one or more InvDatabase components whose items list is the
 * item table; a database that the scene left empty takes the table shipped in Resources/Items, and
 * with no database in the scene the static lookups read that table directly. Items are found by
 * name or by their id16, which is the baseItemID of every InvGameItem made from them.
 *
 * The table is tab-separated, one item a line, "#" starting a comment:
 * name, id16, options, slot, durability, price, category, icon, colour (hex), stats, effects.
 * Options are Option names joined by ",". Stats are "Identifier:Modifier:amount" and effects
 * "Identifier:Modifier:amount:duration", joined by ",". An empty field keeps the default.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class InvDatabase : MonoBehaviour
{
	/// <summary>
	/// An item as an inspector list gives it: gifts, store offers and prices.
	/// </summary>
	[Serializable]
	public class GameItem
	{
		public string name;
		public byte data;
		public int count = 1;

		public GameItem Clone()
		{
			return (GameItem)MemberwiseClone();
		}
	}

	public List<InvBaseItem> items;

	static List<InvDatabase> mList = new List<InvDatabase>();
	static List<InvBaseItem> mTable;

	void Awake()
	{
		if (items == null || items.Count == 0) items = table;
	}

	void OnEnable()
	{
		if (!mList.Contains(this)) mList.Add(this);
	}

	void OnDisable()
	{
		mList.Remove(this);
	}

	/// <summary>
	/// The item table shipped in Resources/Items.
	/// </summary>
	static List<InvBaseItem> table
	{
		get
		{
			if (mTable == null) mTable = Parse(Resources.Load("Items") as TextAsset);
			return mTable;
		}
	}

	static IEnumerable<InvBaseItem> all
	{
		get
		{
			mList.RemoveAll(db => db == null);
			if (mList.Count == 0)
			{
				foreach (InvBaseItem item in table) yield return item;
				yield break;
			}
			foreach (InvDatabase db in mList)
			{
				if (db.items == null) continue;
				foreach (InvBaseItem item in db.items) yield return item;
			}
		}
	}

	public static InvBaseItem FindByName(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (InvBaseItem item in all)
		{
			if (item != null && item.name == name) return item;
		}
		return null;
	}

	public static InvBaseItem FindByID(int id)
	{
		foreach (InvBaseItem item in all)
		{
			if (item != null && item.id16 == id) return item;
		}
		return null;
	}

	public static int FindItemID(InvBaseItem item)
	{
		return item != null ? item.id16 : -1;
	}

	/// <summary>
	/// A new stack of count units of the named item, or null when no item has that name.
	/// </summary>
	public static InvGameItem CreateItem(string name, byte data, int count)
	{
		return CreateItem(FindByName(name), data, count);
	}

	public static InvGameItem CreateItem(string name, byte data)
	{
		return CreateItem(name, data, 1);
	}

	public static InvGameItem CreateItem(InvBaseItem baseItem, byte data, int count)
	{
		if (baseItem == null) return null;
		InvGameItem item = new InvGameItem(FindItemID(baseItem), baseItem);
		item.data = data;
		item.count = count;
		return item;
	}

	public static InvGameItem CreateItem(InvGameItem item)
	{
		return item == null ? null : CreateItem(item.baseItem, item.data, item.count);
	}

	public static InvGameItem CreateItem(GameItem item)
	{
		return item == null ? null : CreateItem(item.name, item.data, item.count);
	}

	static List<InvBaseItem> Parse(TextAsset asset)
	{
		List<InvBaseItem> list = new List<InvBaseItem>();
		if (asset == null)
		{
			Debug.LogError("Item table Resources/Items not found");
			return list;
		}
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.TrimEnd('\r');
			if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
			string[] f = line.Split('\t');
			InvBaseItem item = new InvBaseItem();
			item.name = f[0];
			item.id16 = int.Parse(f[1]);
			item.stats = new List<InvStat>();
			item.effects = new List<InvEffect>();
			if (Has(f, 2)) item.options = (InvBaseItem.Option)Enum.Parse(typeof(InvBaseItem.Option), f[2]);
			if (Has(f, 3)) item.slot = (InvBaseItem.Slot)Enum.Parse(typeof(InvBaseItem.Slot), f[3]);
			if (Has(f, 4)) item.durability = int.Parse(f[4]);
			if (Has(f, 5)) item.price = int.Parse(f[5]);
			if (Has(f, 6)) item.category = (InvBaseItem.CreativeCategory)Enum.Parse(typeof(InvBaseItem.CreativeCategory), f[6]);
			item.iconName = Has(f, 7) ? f[7] : item.name;
			if (Has(f, 8)) item.color = Hex(f[8]);
			if (Has(f, 9))
			{
				foreach (string s in f[9].Split(','))
				{
					string[] p = s.Split(':');
					InvStat stat = new InvStat();
					stat.id = (InvStat.Identifier)Enum.Parse(typeof(InvStat.Identifier), p[0]);
					stat.modifier = (InvStat.Modifier)Enum.Parse(typeof(InvStat.Modifier), p[1]);
					stat.amount = float.Parse(p[2], CultureInfo.InvariantCulture);
					item.stats.Add(stat);
				}
			}
			if (Has(f, 10))
			{
				foreach (string s in f[10].Split(','))
				{
					string[] p = s.Split(':');
					InvEffect effect = new InvEffect();
					effect.id = (InvEffect.Identifier)Enum.Parse(typeof(InvEffect.Identifier), p[0]);
					effect.modifier = (InvEffect.Modifier)Enum.Parse(typeof(InvEffect.Modifier), p[1]);
					effect.amount = float.Parse(p[2], CultureInfo.InvariantCulture);
					if (p.Length > 3) effect.duration = float.Parse(p[3], CultureInfo.InvariantCulture);
					item.effects.Add(effect);
				}
			}
			list.Add(item);
		}
		return list;
	}

	static bool Has(string[] f, int i)
	{
		return f.Length > i && f[i].Trim().Length > 0;
	}

	static Color Hex(string hex)
	{
		int v = int.Parse(hex, NumberStyles.HexNumber);
		return new Color(((v >> 16) & 255) / 255f, ((v >> 8) & 255) / 255f, (v & 255) / 255f);
	}
}

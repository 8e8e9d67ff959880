/*
 * Maps the recipe XML for XmlSerializer. A recipe root has name and mana attributes, optional
 * locked, creative and timed elements, row elements holding item elements, and a result item.
 * Items default to data 0, count 1 and no inheritData. locked mixes quest and achieve entries,
 * read into LockedInfo subclasses.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("recipe")]
public class RecipeXml
{
	[XmlAttribute]
	public string name;

	[XmlAttribute]
	[System.ComponentModel.DefaultValue(0f)]
	public float mana;

	[XmlElement("locked", typeof(Locked))]
	public Locked locked;

	[XmlElement("creative", typeof(LockedInfo))]
	public LockedInfo creative;

	[XmlElement("row", typeof(Row))]
	public Row[] rows;

	[XmlElement("timed", typeof(Timed))]
	public Timed timed;

	[Serializable]
	public class Item
	{
		[XmlAttribute]
		public string name;

		[XmlAttribute]
		[System.ComponentModel.DefaultValue(0)]
		public int data;

		[XmlAttribute]
		[System.ComponentModel.DefaultValue(1)]
		public int count = 1;

		[XmlAttribute]
		[System.ComponentModel.DefaultValue(false)]
		public bool inheritData = false;
	}

	[Serializable]
	public class Row
	{

		[XmlElement("item", typeof(Item))]
		public Item[] items;
	}

	[Serializable]
	public class Timed
	{
		[XmlAttribute("minutes")]
		public double minutes;

		[XmlAttribute("cost")]
		public float cost;
	}

	[Serializable]
	public class LockedInfo
	{
	}

	[Serializable]
	public class Quest: LockedInfo
	{
		[XmlAttribute]
		public string npc;
	}

	[Serializable]
	public class Achieve: LockedInfo
	{
		[XmlAttribute]
		public string title;
	}

	[Serializable]
	public class Locked
	{
	    [XmlElement("quest", typeof(Quest))]
		[XmlElement("achieve", typeof(Achieve))]
		public LockedInfo[] info;
	}

	/// <summary>
	/// Maps to a child element named result. When it is absent it stays null, and parse rejects the
	/// recipe.
	/// </summary>
	public Item result;
}

/*
 * Maps the achievements XML onto serializable classes: the root holds achievement entries, and
 * each has one condition element, notify actions and reward entries. The element name picks which
 * subclass the serializer builds. Condition and action classes then act as factories, turning
 * their parsed attributes into the runtime objects bound to an Achievement.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
[XmlRoot("achievements")]
public class AchieveXml
{
	[XmlElement("achievement")]
	public Achievement[] achievements;
	
	[Serializable]
	public class Option
	{
		/// <summary>
		/// global:: is required because the nested AchieveXml.Achievement hides the top-level
		/// Achievement class inside this type.
		/// </summary>
		public virtual AchieveOption Create(global::Achievement achieve)
		{
			// Reached by any option kind that doesn't override Create; the exception propagates
			// out of the Achievement constructor.
			throw new Exception("Create unsupported");
		}
	}
	
	[Serializable]
	public class Player : Option
	{
		[XmlAttribute]
		public int level;
		
		public override AchieveOption Create(global::Achievement achieve)
		{
			// A level of 0 or less, including the default when the attribute is missing, returns
			// null, and the Achievement constructor logs that as an invalid option.
			if(level > 0)
				return new AchieveLevel(this, achieve);
			
			return null;
		}
	}
	
	[Serializable]
	public class Pet : Option
	{
		[XmlAttribute]
		public string name;
		[XmlAttribute]
		public int level;
	}
	
	[Serializable]
	public class Kill : Option
	{
		[XmlAttribute]
		public string enemy;
		[XmlAttribute]
		public string item;
		/// <summary>
		/// DefaultValue(1) makes the serializer omit count when writing a 1; the field initializer
		/// supplies 1 when the attribute is missing on read.
		/// </summary>
		[XmlAttribute]
		[System.ComponentModel.DefaultValueAttribute(1)]
		public int count = 1;
		
		public override AchieveOption Create(global::Achievement achieve)
		{
			// An empty item attribute and a missing one both pick AchieveKill.
			if(string.IsNullOrEmpty(item))
				return new AchieveKill(this, achieve);
			else
				return new AchieveKillItem(this, achieve);
		}
	}
	
	[Serializable]
	public class BreakBlock : Option
	{
		[XmlAttribute]
		public string tool;
		[System.ComponentModel.DefaultValueAttribute(1)]
		[XmlAttribute]
		public int count = 1;
		
		public override AchieveOption Create(global::Achievement achieve)
		{
			return new AchieveBreakBlock(this, achieve);
		}
	}
	
	[Serializable]
	public class Daily : Option
	{
		[XmlAttribute]
		[System.ComponentModel.DefaultValueAttribute(1)]
		public int count = 1;
		
		public override AchieveOption Create(global::Achievement achieve)
		{
			return new AchieveDaily(this, achieve);
		}
	}
	
	[Serializable]
	public class Action
	{
		public virtual AchieveAction Create()
		{
			throw new Exception("Invalid player achievement option");
		}
	}
	
	[Serializable]
	public class Notify : Action
	{
		[XmlText]
		public string text;
		
		public override AchieveAction Create()
		{
			return new AchieveNotify(this);
		}
	}
	
	[Serializable]
	public class Reward
	{
		[System.ComponentModel.DefaultValueAttribute((string)null)]
		[XmlAttribute] public string item;
		[XmlAttribute]
		[System.ComponentModel.DefaultValueAttribute(0)]
		public int data;
		[XmlAttribute]
		[System.ComponentModel.DefaultValueAttribute(0)]
		public int exp;
		[System.ComponentModel.DefaultValueAttribute((string)null)]
		[XmlAttribute] public string recipe;
		
		[XmlAttribute]
		[System.ComponentModel.DefaultValueAttribute(1)]
		public int count = 1;
		
		[XmlAttribute]
		[System.ComponentModel.DefaultValueAttribute("Table")]
		public string type = "Table";
		
		/// <summary>
		/// Uses the same precedence as AchieveReward.Create but returns null without logging; the
		/// Achievement constructor logs the warning instead.
		/// </summary>
		public AchieveReward Create()
		{
			if(!string.IsNullOrEmpty(recipe))
				return new AchieveRewardRecipe(this);
			if(!string.IsNullOrEmpty(item))
				return new AchieveRewardItem(this);
			if(exp > 0)
				return new AchieveRewardExp(this);
			
			return null;
		}
	}
	
	[Serializable]
	public class Achievement
	{
		[XmlAttribute]
		public string title;
		
		/// <summary>
		/// Each element name maps to its own Option subclass, so the tag alone decides which
		/// condition type fills this field.
		/// </summary>
		[XmlElement("breakblock", typeof(BreakBlock))]
		[XmlElement("kill", typeof(Kill))]
		[XmlElement("pet", typeof(Pet))]
		[XmlElement("daily", typeof(Daily))]
		[XmlElement("player", typeof(Player))]
		public Option option;
		
		/// <summary>
		/// Only notify elements are read as actions.
		/// </summary>
		[XmlElement("notify", typeof(Notify))]
		public Action[] actions;
		
		[XmlElement("reward")]
		public Reward[] rewards;
	}
}

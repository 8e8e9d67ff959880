/*
 * Tracks progress toward breaking a set number of blocks, optionally only with a specific tool
 * type equipped in the weapon slot. The count is kept per character in CharPrefs, so progress
 * survives restarts. Start reloads the saved count and subscribes to Digger's block-destroyed
 * event only while the goal is unmet. Each qualifying break saves the new count, and reaching the
 * goal unsubscribes and calls Activate.
 */
using UnityEngine;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;
public class AchieveBreakBlock : AchieveOption
{
	InvGameItem tool;
	int count;
	int broken;
	
	public AchieveBreakBlock( AchieveXml.BreakBlock breakblockXml, Achievement achieve )
		: base( achieve )
	{
		if (!string.IsNullOrEmpty( breakblockXml.tool ))
		{
			tool = InvDatabase.CreateItem( breakblockXml.tool, (byte)0, 1 );
		}
		count = breakblockXml.count;
	}
	
	/// <summary>
	/// The key joins the achievement title and the tool's base item ID, so each tool gets its own
	/// saved counter; with no tool the key ends in "break ".
	/// </summary>
	public string PrefsKey()
	{
		return "Achieve: "+achieve.title+" break "+(tool != null ? tool.baseItemID.ToString() : string.Empty);
	}
	
	public override string GetDesc()
	{
		if (tool != null)
		{
			return T.Achievements("Break {0} blocks with the {1}.", count.ToString(), T.ItemNames(tool.name));
		}
		return T.Achievements("Break {0} blocks.", count.ToString());
	}
	
	public override void SetBar( UIFilledSprite bar, UILabel count )
	{
		// With 25 broken of 100 this gives 0.25.
		bar.fillAmount = (float)broken/this.count;
		count.text = broken+"/"+this.count;
	}
	
	public override void Start()
	{
		broken = CharPrefs.Current().GetInt( PrefsKey(), 0 );

		// Removing the handler first keeps a repeated Start from adding it twice.
		Digger.OnDestroyBlock -= OnDestroyBlock;
		if (broken < count)
		{
			Digger.OnDestroyBlock += OnDestroyBlock;
		}
	}
	
	public override void OnDestroy()
	{
		Digger.OnDestroyBlock -= OnDestroyBlock;
	}
	
	void OnDestroyBlock( Block block, Vector3i pos )
	{
		AchievementManager manager = AchievementManager.instance;
		if (tool != null)
		{
			// make sure the we have the same tool type equipped
			InvGameItem weapon = manager.equipment.GetItem( InvBaseItem.Slot.Weapon );
			// Only the base item ID is compared, so any item of the same base type counts. Without
			// a tool, every destroyed block counts.
			if (weapon != null && broken < count && tool.baseItemID == weapon.baseItemID)
			{
				AddDestroyedBlock( manager );
			}
		}
		else
		{
			AddDestroyedBlock( manager );
		}
	}

	void AddDestroyedBlock( AchievementManager manager )
	{
		broken++;
		// The count is saved on every break, not just on completion.
		CharPrefs.Current().SetInt( PrefsKey(), broken );
		if (broken >= count)
		{
			// Unsubscribing before Activate stops more blocks being counted after the goal is met.
			// With count 50, the 50th break takes this branch.
			OnDestroy();
			Activate();
		}
	}
	
	public override bool Verify()
	{
		bool complete = broken >= count;
		if (complete)
		{
			OnDestroy();
		}
		return complete;
	}
}

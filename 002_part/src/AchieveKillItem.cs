/*
 * Restricts kill counting to kills made with a particular item, or with bare hands when that item
 * is named "Hand". It reuses the base class's fields and saved key, but attaches its own OnKilled
 * handler. This is needed because the base handler is private and not virtual.
 */
using UnityEngine;
public class AchieveKillItem : AchieveKill
{
	protected InvGameItem item;
	protected InvEquipment equipment;
	
	public AchieveKillItem( AchieveXml.Kill killXml, Achievement achieve )
		: base( killXml, achieve )
	{
		// The item is built only to read its name and display name.
		item = InvDatabase.CreateItem( killXml.item, (byte)255, 0 );
	}
	
	public override string GetDesc()
	{
		return string.Format( T.Achievements("Kill {0}{1} with the {2}."),
		                     (count > 1 ? count + " " : string.Empty),
		                     mobID == 255 ? T.Mobs("Enemy") : T.Mobs( ((Blocksters.Terrain.chunk.MOBTypes)mobID).ToString() ),
		                     item.itemName );
	}
	
	public override void Start()
	{
		killed = CharPrefs.Current().GetInt( PrefsKey(), 0 );
		MasterDatabase database = MasterDatabase.instance;
		database.OnKilledEvent -= OnKilled;
		if (killed < count)
		{
			database.OnKilledEvent += OnKilled;
		}
		equipment = GameObject.FindWithTag("Inventory").GetComponent<InvEquipment>();
	}
	
	public override void OnDestroy()
	{
		// This removes this class's handler, which is the one Start attached.
		MasterDatabase.instance.OnKilledEvent -= OnKilled;
	}
	
	void OnKilled( byte mob, InvBaseItem hitBy )
	{
		// A kill with no hitting item counts as bare hands. Any hitting item whose name contains
		// "Arrow" is treated as the "Bow", so arrow kills credit a bow target.
		string desiredItem = hitBy != null ? hitBy.name : "Hand";
		if (desiredItem.Contains("Arrow"))
		{
			desiredItem = "Bow";
		}

		if (killed < count)
		{
			if (mobID == 255 || mobID == mob)
			{
				if ((hitBy != null && item.name == desiredItem) ||
				    (hitBy == null && item.name == "Hand"))
				{
					killed++;
					CharPrefs.Current().SetInt( PrefsKey(), killed );
					if (killed >= count)
					{
						OnDestroy();
						Activate();
					}
				}
			}
		}
	}
}

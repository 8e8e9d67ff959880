/*
 * Counts kills of one mob type, or of any enemy, toward a target stored per character in
 * CharPrefs. Start reloads saved kills and listens to MasterDatabase's kill event only while the
 * target is unmet. Each matching kill is saved, and reaching the target unsubscribes and calls
 * Activate.
 */
using UnityEngine;
using Blocksters.Terrain.chunk;
public class AchieveKill : AchieveOption
{
	protected byte mobID;
	protected int count;
	protected int killed;

	public AchieveKill( AchieveXml.Kill killXml, Achievement achieve )
		: base( achieve )
	{
		// The value 255 stands for "Any" enemy. Other names are parsed as MOBTypes values.
		mobID = (byte)(killXml.enemy == "Any" ? 255 : (byte)Helper.ParseEnum<MOBTypes>( killXml.enemy ));
		count = killXml.count;
	}

	public string PrefsKey()
	{
		// Including mobID gives each mob type its own saved counter within the same achievement.
		return "Achieve: "+achieve.title+" kill "+mobID;
	}

	public override string GetDesc()
	{
		// The count is shown only when above one. For example, count 3 passes "3 " and the mob
		// name, while count 1 passes an empty prefix.
		return string.Format( T.Achievements("Kill {0}{1}."),
		                     (count > 1 ? count + " " : string.Empty),
		                     mobID == 255 ? T.Mobs("Enemy") : T.Mobs( ((MOBTypes)mobID).ToString() ) );
	}

	public override void SetBar( UIFilledSprite bar, UILabel count )
	{
		// Clamping keeps the bar at full even if more kills were saved than needed. For example,
		// 12 kills with count 10 shows 10/10.
		int cur = Mathf.Min( killed, this.count );
		bar.fillAmount = (float)cur/this.count;
		count.text = cur+"/"+this.count;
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
	}
	
	public override void OnDestroy()
	{
		MasterDatabase.instance.OnKilledEvent -= OnKilled;
	}
	
	public override bool Verify()
	{
		return killed >= count;
	}

	void OnKilled( byte mob, InvBaseItem hitBy )
	{
		if (killed < count)
		{
			if (mobID == 255 || mobID == mob)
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

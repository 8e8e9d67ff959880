/*
 * Tracks level and experience, loading them from and saving them to the current character prefs.
 * Gains pass through AddjustCurrentExperience, which rolls any overflow into level-ups. Each
 * level-up awards diamonds and skill points and raises OnLevelUp and LvlUpAction, the latter wired
 * to stats.CollectStats. LvlDown reverses one level, and when too few skill points remain it takes
 * the difference from randomly chosen stats.
 */
using Blocksters.Terrain.chunk;
using UnityEngine;
using System.Collections.Generic;

public class Experience : MonoBehaviour {
	public event System.Action<int> OnLevelUp;
	public int curLvl;
	public int curExp;
	
	private static int BASE_MAX_EXP = 40;
	
	public StatsCollector stats;
	
	public GameObject levelUpSoundSource;
	public AudioClip levelUpSound;

	public GameObject levelUpEffect;
	public float effectOffset;
	private GameObject effect;

	public event System.Action<int, int> OnExperience;
	public event System.Action LvlUpAction;
	
	public int maxExp { get; protected set; } 
	
	public int diamondAward;
	public int maxLvl = 199;
	
	void Awake () {
		curLvl = CharPrefs.Current().GetInt("Current Level", curLvl);
		curExp = CharPrefs.Current().GetInt("Current Experience", curExp);
		maxExp = CalculateMaxExp(curLvl);
		
		LvlUpAction += stats.CollectStats;
		if(OnLevelUp != null) {
			OnLevelUp(curLvl);
		}
		
		// A zero adjustment publishes the loaded values and processes any stored overflow without
		// saving.
		AddjustCurrentExperience(0);
	}
	
	/// <summary>
	/// The requirement grows 5% per level up to 10, then 10% per level up to 29, then 15% per level
	/// after that. Level 0 needs 40 and level 10 needs 65.
	/// </summary>
	private int CalculateMaxExp (int lvl) {
		float max = BASE_MAX_EXP;
		max *= Mathf.Pow(1.05f, lvl >= 10 ? 10 : lvl);
		max *= Mathf.Pow(1.1f, lvl >= 29 ? 19: Mathf.Max(0, lvl - 10));
		max *= Mathf.Pow(1.15f, Mathf.Max(0, lvl - 29));
		return Mathf.RoundToInt(max);
	}
	
	public void Save() {
		CharPrefs.Current().SetInt("Current Level", curLvl);
		CharPrefs.Current().SetInt("Current Experience", curExp);
	}
	
	public void AddjustCurrentExperience(int adj) {
		// In FLAT mode experience never changes and no event is raised.
		if(TerrainLoader.Mode == WorldMode.FLAT) {
			return;
		}
		curExp += adj;
		if(curExp < 0) {
			curExp = 0;
		}
		if(adj != 0) {
			Debug.Log("EXPERIENCE: Gained " + adj + " XP");			
		}
		
		if(curExp > maxExp && curLvl < maxLvl) {
			NGUITools.PlaySound(levelUpSound);
		}
		
		// Experience must strictly exceed maxExp to level up. For example, 45 at level 0 (max 40)
		// leaves 5 at level 1 with one skill point. The effect spawns once however many levels are
		// gained.
		bool createEffect = curExp > maxExp && curLvl < maxLvl;
		
		while(curExp > maxExp && curLvl < maxLvl) {
			curExp = curExp - maxExp;
			DiamondManager.Award(diamondAward);
			// Points depend on the level being left: 1 below 10, 2 below 29, 3 below maxLvl − 1,
			// and 20 for the final level.
			if(curLvl < 10) {
				stats.skillPoints++;
			} else if(curLvl < 29) {
				stats.skillPoints += 2;
			} else if(curLvl < maxLvl - 1) {
				stats.skillPoints += 3;
			} else if(curLvl < maxLvl) {
				stats.skillPoints += 20;
			}
			if(curLvl < maxLvl) {
				LvlUp();
			}
		}
		
		if(createEffect) {
			effect = (GameObject)Instantiate(levelUpEffect, 
			    new Vector3(transform.position.x, transform.position.y + effectOffset, transform.position.z), 
			    transform.rotation);
			effect.transform.parent = transform;
		}
		
		if(curLvl > maxLvl) {
			curLvl = maxLvl;
		}
		
		// At the level cap, experience is pinned full.
		if(curLvl == maxLvl) {
			curExp = maxExp;
		}

		if(OnExperience != null) {
			OnExperience(curExp, maxExp);
		}
		
		if(adj != 0) {
			Save();
			CharPrefs.Current().Save();
		}
	}
	
	public void LvlUp () {
		curLvl += 1;
		maxExp = CalculateMaxExp(curLvl);
		
		if(OnLevelUp != null) {
			OnLevelUp(curLvl);
		}
		
		if(LvlUpAction != null) {
			LvlUpAction();
		}
		Analytics.LogEvent("LvlUp", new string[] { "lvl:" + curLvl });
	}
	
	public void LostExp() {
		AddjustCurrentExperience((int)(-curExp * 0.5f));
	}
	
	/// <summary>
	/// The refund matches what the lost level awarded: level 10 or less removes 1, levels up to 29
	/// remove 2, higher levels remove 3, and maxLvl removes 20. Experience is reset to zero even at
	/// level 0.
	/// </summary>
	public void LvlDown () {
		if(curLvl > 0) {
			
			if(curLvl <= 10) {
				ReduceStat(1);
			} else if(curLvl <= 29) {
				ReduceStat(2);
			} else if(curLvl < maxLvl) {
				ReduceStat(3);
			} else {
				ReduceStat(20);
			}
			
			curLvl -= 1;
			maxExp = CalculateMaxExp(curLvl);
			
			if(OnLevelUp != null) {
				OnLevelUp(curLvl);
			}
			
			if(LvlUpAction != null) {
				LvlUpAction();
			}
		}
		curExp = 0;
		
		Save();
		CharPrefs.Current().Save();
	}
	
	/// <summary>
	/// Skill points are spent first. For example, removing 3 with 1 point left sets points to 0 and
	/// lowers two random stats.
	/// </summary>
	public void ReduceStat(int count) {
		int reduceCount = count - stats.skillPoints;
		if(reduceCount <= 0) {
			stats.skillPoints -= count;
			return;
		}
		stats.skillPoints = 0;
		List<InvStat.Identifier> idList = new List<InvStat.Identifier>();
		AddStatMax(ref idList, InvStat.Identifier.Health, 100);
		AddStatMax(ref idList, InvStat.Identifier.Mana, 100);
		AddStatMax(ref idList, InvStat.Identifier.Breath, 30);
		AddStatMax(ref idList, InvStat.Identifier.SwordDamage, 0);
		AddStatMax(ref idList, InvStat.Identifier.MagicDamage, 0);
		AddStatMax(ref idList, InvStat.Identifier.BowForce, 0);
		AddStatMax(ref idList, InvStat.Identifier.BowDamage, 0);
		AddStatMax(ref idList, InvStat.Identifier.GunDamage, 0);
		AddStatMax(ref idList, InvStat.Identifier.LootDistance, 0);
		AddStatMax(ref idList, InvStat.Identifier.Speed, 0);
		AddStatMax(ref idList, InvStat.Identifier.FlySpeed, 0);
		AddStatMin(ref idList, InvStat.Identifier.DigSpeed, 1);
		for(int i = 0; i < reduceCount; i++) {
			InvStat.Identifier id  = idList[UnityEngine.Random.Range(0, idList.Count)];
			Debug.Log("EXPERIENCE: Reducing skill " + id);
			switch(id) {
			case InvStat.Identifier.Health:
			case InvStat.Identifier.Mana:
				ReduceStatMax(ref idList, id, 10, 100);
				break;
			case InvStat.Identifier.Breath:
				ReduceStatMax(ref idList, id, 5, 30);
				break;
			case InvStat.Identifier.SwordDamage:
			case InvStat.Identifier.MagicDamage:
			case InvStat.Identifier.BowDamage:
			case InvStat.Identifier.GunDamage:
				ReduceStatMax(ref idList, id, 1, 0);
				break;
			case InvStat.Identifier.BowForce:
				ReduceStatMax(ref idList, id, 10, 0);
				break;
			case InvStat.Identifier.FlySpeed:
			case InvStat.Identifier.LootDistance:
				ReduceStatMax(ref idList, id, .1f, 0);
				break;
			case InvStat.Identifier.Speed:
				ReduceStatMax(ref idList, id, .05f, 0);
				break;
			case InvStat.Identifier.DigSpeed:
				ReduceStatMin(ref idList, id, .01f, 1);
				break;
			}
		}
		stats.Save();
	}
	
	/// <summary>
	/// Adds the stat as a candidate while its base maximum is above the floor. ReduceStatMax drops
	/// it once it reaches that floor.
	/// </summary>
	private void AddStatMax(ref List<InvStat.Identifier> list, InvStat.Identifier id, float value)
	{
		CharacterAttribute c = stats[id];
		if(c.baseMaxValue > value) {
			list.Add(id);
		}
	}
	
	private void ReduceStatMax(ref List<InvStat.Identifier> list, InvStat.Identifier id, float amount, float value)
	{
		CharacterAttribute c = stats[id];
		c.baseMaxValue -= amount;
		if(c.baseMaxValue <= value) {
			list.Remove(id);
		}
	}
	
	/// <summary>
	/// DigSpeed works the other way round: it is a candidate while below 1, and each reduction
	/// raises its base value by 0.01 until it reaches 1.
	/// </summary>
	private void AddStatMin(ref List<InvStat.Identifier> list, InvStat.Identifier id, float value)
	{
		CharacterAttribute c = stats[id];
		if(c.baseMaxValue < value) {
			list.Add(id);
		}
	}
	
	private void ReduceStatMin(ref List<InvStat.Identifier> list, InvStat.Identifier id, float amount, float value)
	{
		CharacterAttribute c = stats[id];
		c.baseMaxValue += amount;
		if(c.baseMaxValue >= value) {
			list.Remove(id);
		}
	}
}

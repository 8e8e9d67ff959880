/*
 * Loads, saves and applies talents: a root drives the attribute list and the trees, each tree
 * drives its tier chains, and each tier activates the one modifier matching its level before
 * passing on to its next tier once the level reaches nextLevel.
 */
using UnityEngine;

public class TalentRoot : MonoBehaviour {
	
	public CharacterAttributeList attributes;
	public TalentTree[] trees;
	public InvEquipment equipment;
	
	void Start() {
		Load ();
		Refresh ();
	}
	
	public void Load() {
		attributes.Load();
		foreach(TalentTree tw in trees) {
			tw.Load();
		}
	}
	
	public void Save() {
		attributes.Save();
		foreach(TalentTree tw in trees) {
			tw.Save();
		}
	}
	
	public void Refresh() {
		// Maxima are reset to base first, so activating the trees again does not stack on earlier
		// bonuses.
		attributes.Refresh();
		foreach (TalentTree tw in trees)
			tw.Activate();
	}
}

public class TalentTree : MonoBehaviour {
	
	public TalentTier[] talents;
	
	public void Load() {
		foreach (TalentTier talent in talents) {
			talent.Load();
		}
	}
	
	public void Save() {
		foreach (TalentTier talent in talents) {
			talent.Save();
		}
	}
	
	public void Activate() {
		foreach (TalentTier talent in talents)
			talent.Activate();
	}
}

public class TalentTier : MonoBehaviour {
	
	public CharacterAttributeModifierBase[] modifiers;
	
	[SerializeField]
	private int _level;
	public int level {
		get { return _level; }
		// This setter clamps to [0, modifiers.Length]; Load also sets the stored level through it.
		set { _level = Mathf.Clamp(value, 0, modifiers.Length); }
	}
	
	public TalentTier nextTalent;
	public int nextLevel;
	
	public void Load() {
		level = CharPrefs.Current().GetInt(gameObject.name, _level);
		
		if (nextTalent != null)
			nextTalent.Load();
	}
	
	public void Save() {
		CharPrefs.Current().SetInt(gameObject.name, _level);
		
		if (nextTalent != null)
			nextTalent.Save();
	}
	
	public void Activate() {
		// Levels are not cumulative: level 2 activates modifiers[1] only.
		if (_level > 0)
			modifiers[_level-1].Activate();
		
		if (nextTalent != null && _level >= nextLevel)
			nextTalent.Activate();
	}
}

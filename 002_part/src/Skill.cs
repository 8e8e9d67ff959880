/*
 * A levelled skill saved per character under its object name: Value compounds BaseValue by
 * ExpGrowth per level and adds LinearGrowth per level.
 */
using UnityEngine;

public class Skill : MonoBehaviour {
	
	public int MaxLevel = 10;
	
	public float BaseValue = 1.0f;
	
	public float ExpGrowth = 1.0f;
	
	public float LinearGrowth = 0.0f;
	
	public float MaxValue {
		get { return BaseValue * Mathf.Pow(ExpGrowth, MaxLevel) + LinearGrowth * MaxLevel; }
	}
	
	/// <summary>
	/// E.g. BaseValue 1, ExpGrowth 1.1, LinearGrowth 0.5: level 2 gives 1.21 + 1 = 2.21.
	/// </summary>
	public float Value {
		get { return BaseValue * Mathf.Pow(ExpGrowth, _level) + LinearGrowth * _level; }
	}
	
	public string Legacy1Name;
	public float Legacy1BaseValue = 1.0f;
	public float Legacy1Increment = 0.1f;
	
	public string Legacy2Name;
	public float Legacy2BaseValue = 1.0f;
	public float Legacy2Increment = 0.1f;
	
	public delegate void LevelChangeDelegate(int Level);
	
	public event LevelChangeDelegate OnLevelChange;
	
	
	private int _level = 0;
	
	public int Level {
		get { return _level; }
		set { 
			// Saves and notifies only on a real change; the setter does not clamp, and only
			// LevelUp stops at MaxLevel.
			if (_level != value) {
				_level = value; 
				CharPrefs.Current().SetInt(gameObject.name, _level);
				if (OnLevelChange != null) OnLevelChange(_level);
			}
		}
	}
	
	public void LevelUp() {
		if (_level < MaxLevel) Level = Level + 1;
	}

	void Start () {
		_level = CharPrefs.Current().GetInt(gameObject.name, 0);
		// A converted legacy level is saved at once; the event then fires so listeners get the
		// starting level.
		if (LoadLegacy()) Save();
		if (OnLevelChange != null) OnLevelChange(_level);
	}
	
	public void Save() {
		CharPrefs.Current().SetInt(gameObject.name, _level);
	}
	
	private bool LoadLegacy () {
		if (Legacy1Name != null && CharPrefs.Current().HasKey(Legacy1Name)) {
			// Turns an old stored stat into a level and deletes the key so it converts once:
			// stored 1.5, base 1.0, increment 0.1 gives level 5; the first key found wins.
			float value = CharPrefs.Current().GetFloat(Legacy1Name) - Legacy1BaseValue;
			CharPrefs.Current().DeleteKey(Legacy1Name);
			_level = Mathf.RoundToInt(value / Legacy1Increment);
			return true;
		}
		
		if (Legacy2Name != null && CharPrefs.Current().HasKey(Legacy2Name)) {
			float value = CharPrefs.Current().GetFloat(Legacy2Name) - Legacy2BaseValue;
			CharPrefs.Current().DeleteKey(Legacy2Name);
			_level = Mathf.RoundToInt(value / Legacy2Increment);
			return true;
		}		
		
		return false;
	}
}

/*
 * Keeps a stat's stored base maximum and a live maximum that modifiers shift, saved per character
 * under "Max <object name>".
 */
using UnityEngine;

public class CharacterAttribute : MonoBehaviour {
	
	[SerializeField]
	protected float _baseMaxValue;
	public float baseMaxValue {
		get { return _baseMaxValue; }
		set { 
			// Moves maxValue by the change in base so active modifiers stay applied: base 100, max
			// 120, new base 150 gives max 170.
			float old_max = value - _baseMaxValue;
			_baseMaxValue = value; 
			maxValue += old_max;
		}
	}
	
	protected float _maxValue;
	public float maxValue {
		get { return _maxValue; }
		set { 
			_maxValue = value;
			if (OnMaxValueChanged != null) {
				OnMaxValueChanged();
			}
		}
	}
	
	public virtual void Refresh() {
		_maxValue = baseMaxValue;
	}
	
	public event System.Action OnMaxValueChanged;
	
	public virtual void Load() {
		baseMaxValue = CharPrefs.Current().GetFloat("Max " + gameObject.name, baseMaxValue);
		Refresh();
	}
	
	public virtual void Save() {
		CharPrefs.Current().SetFloat("Max " + gameObject.name, baseMaxValue);
	}
}

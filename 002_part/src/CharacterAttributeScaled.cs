/*
 * Adds a current value held within [0, maxValue], saved as "Current <object name>" together with
 * its maximum.
 */
using UnityEngine;

public class CharacterAttributeScaled : CharacterAttribute {
	
	public event System.Action<float> OnValueChanged;
	
	public bool invincible = false;
	
	[SerializeField]
	protected float _value;
	public float value {
		get { return _value; }
		set { 
			// Listeners receive the requested change before clamping, not the previous value.
			float old_value = value - _value;
			// When invincible, any assignment restores the value to maxValue.
			_value = Mathf.Clamp((invincible) ? maxValue : value, 0, maxValue);
			if (OnValueChanged != null) {
				OnValueChanged(old_value);
			}
		}
	}
	
	public void Recover() {
		_value = _maxValue;
	}
	
	public override void Load() {
		// In Legacy world mode nothing is loaded or saved.
		if (TerrainLoader.Mode != Blocksters.Terrain.chunk.WorldMode.Legacy)
		{
			_value = CharPrefs.Current().GetFloat("Current " + gameObject.name, _value);
			base.Load();
		}
	}
	
	public override void Save() {
		if (TerrainLoader.Mode != Blocksters.Terrain.chunk.WorldMode.Legacy)
		{
			CharPrefs.Current().SetFloat("Current " + gameObject.name, _value);
			base.Save();
		}
	}
}

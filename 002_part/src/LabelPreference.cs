/*
 * Adds PlayerPrefs persistence to the input field. The value saved under playerPrefsField is
 * loaded when the component starts or is enabled, and mText is written back when it is disabled or
 * the application quits.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/Input (Saved)")]
public class LabelPreference : KeyboardInput
{
	public string playerPrefsField;
	
	void Start ()
	{
		Init();

		if (!string.IsNullOrEmpty(playerPrefsField) && PlayerPrefs.HasKey(playerPrefsField))
			text = PlayerPrefs.GetString(playerPrefsField);
	}
    
    void OnEnable()
    {
		Init();
		
		if (!string.IsNullOrEmpty(playerPrefsField) && PlayerPrefs.HasKey(playerPrefsField))
			text = PlayerPrefs.GetString(playerPrefsField);
    }
    
    /// <summary>
    /// Saving is skipped when no key is set.
    /// </summary>
    void OnApplicationQuit ()
    {
        if (!string.IsNullOrEmpty(playerPrefsField)) PlayerPrefs.SetString(playerPrefsField, mText);
    }

    void OnDisable()
    {
        if (!string.IsNullOrEmpty(playerPrefsField)) PlayerPrefs.SetString(playerPrefsField, mText);
    }
}

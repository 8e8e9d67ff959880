/*
 * On Start, reads a string preference with a fallback and sends it by name to this object's own
 * components.
 */
using UnityEngine;

public class LangLoader : MonoBehaviour
{
    public string Key;
    public string DefaultValue;
    public string functionName;
    
	// Use this for initialization
	void Start()
    {
        string lang = PlayerPrefs.GetString(Key, DefaultValue);
		gameObject.SendMessage(functionName, lang, SendMessageOptions.DontRequireReceiver);
	}
}

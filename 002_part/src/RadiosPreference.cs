using UnityEngine;
using System.Collections;

/// <summary>
/// Ties an NGUI radio group to a string preference. After a one-second delay it loads the saved
/// value, routes the group's change messages through OnListChange, and forwards each value to
/// eventReceiver by functionName.
/// </summary>
public class RadiosPreference : MonoBehaviour {

	public UIRadios list;
	public GameObject eventReceiver;
	public string functionName;
	
	public string Key;
	public string DefaultValue;
	
	IEnumerator Start ()
	{
		yield return new WaitForSeconds (1f);
		string v = PlayerPrefs.GetString(Key, DefaultValue);
		list.eventReceiver = gameObject;
		list.functionName = "OnListChange";
		if (eventReceiver != null)
		{
        	// The loaded value is forwarded before Set, in case Set itself fires OnListChange.
        	eventReceiver.SendMessage(functionName, v, SendMessageOptions.DontRequireReceiver);
		}
		Set(v);
	}
	
	public void OnListChange (string v)
	{
		// Every change is stored at once under Key; PlayerPrefs.Save is not called here.
		PlayerPrefs.SetString (Key, v);
        
		if (eventReceiver != null)
		{
        	eventReceiver.SendMessage(functionName, v, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void Set(string v)
	{
		list.selection = v;
	}
	
	public string Get ()
	{
		return list.selection;
	}
}

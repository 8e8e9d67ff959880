/*
 * Applies a language choice, stores it under "Language" and tells every GameObject to refresh
 * itself through OnCultureChange.
 */
using UnityEngine;

public class LangSwitcher : MonoBehaviour {

	void SetLanguage (string lang)
	{
		// "N" means use the system language; any other value is a language name turned into a
		// code.
		T.currentLanguage = lang == "N" ? T.GetSystemLanguage () : T.LanguageNameToCode (lang);
		PlayerPrefs.SetString ("Language", T.currentLanguage.ToString());
		PlayerPrefs.Save ();
		RefreshObjects ();
	}

	void RefreshObjects()
	{
		GameObject[] gameObjects = (GameObject[])FindObjectsOfType (typeof(GameObject));
		foreach (GameObject go in gameObjects) {
			go.SendMessage ("OnCultureChange", SendMessageOptions.DontRequireReceiver);
		}
	}
}

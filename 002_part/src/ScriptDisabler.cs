/*
 * Runs once in Awake: for each Mobile entry in platforms it disables every listed script,
 * Standalone and NotIAP entries do nothing, and the component then removes itself.
 */
using UnityEngine;

public class ScriptDisabler : MonoBehaviour {	
	public enum Platform { Standalone, Mobile, NotIAP }	
	public Platform[] platforms;
	public MonoBehaviour[] scripts;
	
	void Awake() {
		foreach (Platform platform in platforms)
			switch(platform)
			{
			case Platform.Standalone: break;
			case Platform.Mobile: DisableScripts(); break;
			case Platform.NotIAP: break;
			}
		Destroy(this);
	}
	
	void DisableScripts() {
		foreach(MonoBehaviour mb in scripts) {
			mb.enabled = false;
		}
	}
	
}

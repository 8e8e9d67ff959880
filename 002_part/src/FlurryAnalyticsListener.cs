/*
 * Keeps a single listener alive across scene loads and starts FlurryAnalytics; any later duplicate
 * destroys itself first.
 */
using UnityEngine;


public class FlurryAnalyticsListener : MonoBehaviour {

private static bool _instanceFound =  false;

	void Awake (){
		if(_instanceFound) {
			Destroy(gameObject);
			return;
		}
		_instanceFound = true;
		DontDestroyOnLoad(this);
		FlurryAnalytics.Instance();
	}
} /* FlurryAnalyticsListener */

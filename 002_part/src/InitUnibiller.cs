/*
 * Subscribes to the billing library's ready event before starting its initialisation, then logs
 * the result it reports.
 */
using UnityEngine;

public class InitUnibiller : MonoBehaviour {

	public InitUnibiller() {
	}

	public void Awake() {
		Unibiller.onBillerReady += onInitialised;
		Unibiller.Initialise(null);
	}

	void onInitialised(UnibillState result) {
		Debug.Log("Unibill initialized result " + result);
	}
}

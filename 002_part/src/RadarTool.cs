/*
 * Enabling this tool activates the radar object and sends it "Enable", disabling it sends
 * "Disable", and off-hand use broadcasts "OnClick" to the radar and its children.
 */
using UnityEngine;

public class RadarTool : MonoBehaviour {
	public GameObject radar;

	void OnEnable() {
		if (radar != null) {
			radar.SetActiveRecursively(true);
			radar.SendMessage("Enable", SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnDisable() {
		if (radar != null) {
			radar.SendMessage("Disable", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void UseOffhand () {
		radar.BroadcastMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
}

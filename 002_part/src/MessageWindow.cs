/*
 * Hides mainGUI while this window is enabled and shows it again on disable. A null mainGUI is
 * ignored.
 */
using UnityEngine;

public class MessageWindow : MonoBehaviour {
	public GameObject mainGUI;

	void OnEnable(){
		if(mainGUI != null)
			mainGUI.SetActive(false);
	}

	void OnDisable()
	{
		if(mainGUI != null)
			mainGUI.SetActive(true);
	}
}

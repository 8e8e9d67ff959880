/*
 * Fades the title and then its glow in from transparent with iTween when the scene starts.
 */
using UnityEngine;

[System.Serializable]
public class Logo : MonoBehaviour {
	public GameObject titleText;
	public GameObject titleTextGlow;
	public bool faster;

	public void Start () {
		if(faster==false){
			iTween.FadeFrom(titleTextGlow, iTween.Hash("alpha", 0, "time", 5f, "delay", 3f));
			iTween.FadeFrom(titleText, iTween.Hash("alpha", 0, "time", 2f, "delay", 1f));
		}else{
			// The title finishes at 2.5 seconds here, and the glow begins at 4.
			iTween.FadeFrom(titleTextGlow, iTween.Hash("alpha", 0, "time", 2f, "delay", 4f));
			iTween.FadeFrom(titleText, iTween.Hash("alpha", 0, "time", 1.5f, "delay", 1f));
		}
	}

	
}

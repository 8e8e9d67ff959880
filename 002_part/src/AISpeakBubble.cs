using System.Collections;
using UnityEngine;

public class AISpeakBubble : MonoBehaviour
{
	public UILabel lable; 

	//prikazuje text u speak bubble i unistava objekat posle vremena "time" kroz metodu DestroyTimed();
	public void OnSpeak(string text, float time, int typeSpeed) {
		TypewriterEffect typeEffect = lable.gameObject.AddComponent<TypewriterEffect>() as TypewriterEffect;
		typeEffect.charsPerSecond = typeSpeed;
		lable.text = text;
		StartCoroutine(DestroyTimed(time));
	}

	IEnumerator DestroyTimed(float time) {
		yield return StartCoroutine(Helper.WaitForSecondsWithPause(time));
		Destroy(gameObject);
	}

	private void OnDisable() {
		if (gameObject != null)
			Destroy(gameObject);
	}
	
}

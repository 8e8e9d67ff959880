using UnityEngine;

public class AISpeakBubbleControl : MonoBehaviour
{
	GameObject go;
	public GameObject speakBubble;
	public float speakBubbleOffset;

	//kontoler koji instancira Speak bubble prosledjuje joj text, vreme i tip brzine desavanja texta i offset od gameObjecta koji treba da stoi iznad njega
	public void Speak(string text, float time, int typeSpeed) {
		if (speakBubble != null && !string.IsNullOrEmpty(text)) {
			go = Instantiate(speakBubble, transform.position, transform.rotation) as GameObject;
			go.transform.parent = gameObject.transform;
			go.transform.localPosition = new Vector3(0, speakBubbleOffset, 0);
			go.transform.localScale = Vector3.one;
			AISpeakBubble script = go.GetComponent<AISpeakBubble>() as AISpeakBubble;
			script.OnSpeak(text, time, typeSpeed);
		}
	}
		
	//brise prethodni speak bubble i odmah prikazuje novi
	public void PrioritySpeak(string text, float time, int typeSpeed) {
		Destroy(go);
		Speak(text, time, typeSpeed);
	}
}

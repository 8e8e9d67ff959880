/*
 * Plays a randomly chosen dig clip while an assigned Digger or Hoe reports progress above 0.01,
 * and cross-fades to the idle clip otherwise.
 */
using UnityEngine;

public class DigAnimation : MonoBehaviour {

	public string[] digAnimationName;

	public string idleAnimationName;

	private Digger digger;

	private Hoe hoe;

	private string currentDigAnimation;

	void Start () {
		animation[idleAnimationName].layer = -1;
	}

	public void AssignDigger (GameObject obj) {
		digger = obj.GetComponent<Digger>();
		hoe = obj.GetComponent<Hoe>();
	}

	void Update () {
		if((digger != null && digger.percentage > 0.01f) || (hoe != null && hoe.percentage > 0.01f)) {
			if(currentDigAnimation == null) {
				// Integer Random.Range excludes its upper bound, so the index stays in range; the
				// chosen clip is kept until digging stops.
				currentDigAnimation = digAnimationName[(Random.Range(0, digAnimationName.Length))];
			}
			animation.CrossFade(currentDigAnimation, 0.1f);
		} else {
			currentDigAnimation = null;
			animation.CrossFade(idleAnimationName, 0.3f);
		}
	}
}

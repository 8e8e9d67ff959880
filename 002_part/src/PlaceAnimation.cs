/*
 * Drives a model's legacy Animation: a dig clip plays while the assigned Digger reports progress
 * above 0.01, otherwise idle plays, and PlaceAnim crossfades to a random placing clip.
 */
using UnityEngine;

public class PlaceAnimation : MonoBehaviour
{
	public string[] placeAnimationName;
	public string[] digAnimationName;
	public string idleAnimationName;
	
	public Digger digger;
	
	private string currentDigAnimation;
	
	private void Start()
	{
		animation[idleAnimationName].layer = -1;
	}

	public void AssignDigger(GameObject obj)
	{
		digger = obj.GetComponent<Digger>();
	}
	
	private void PlaceAnim()
	{
		animation.CrossFade(placeAnimationName[Random.Range(0, placeAnimationName.Length)], 0.1f);
	}
	
	private void Update()
	{
		if (digger != null && digger.percentage > 0.01f)
		{
			// The dig clip is picked once per dig and kept until progress drops, when it is
			// cleared so the next dig picks again; the arrays must be non-empty, since
			// Random.Range(0, 0) yields index 0.
			if (currentDigAnimation == null)
			{
				currentDigAnimation = digAnimationName[Random.Range(0, digAnimationName.Length)];
			}
			animation.CrossFade(currentDigAnimation, 0.1f);
		}
		else
		{
			currentDigAnimation = null;
			animation.CrossFade(idleAnimationName, 0.3f);
		}
	}
}

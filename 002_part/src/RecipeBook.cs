/*
 * A recipe book page: LoadRecipes replaces its children with one card (template, a DisplayRecipe)
 * per recipe of the chosen category, shown against the collector's counts, and lays them out again
 * once the old cards are gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RecipeBook : MonoBehaviour {

	public GameObject template;
	public InventoryCollector collector;

	public void LoadRecipes(List<Recipe> recipes) {
		Helper.DestroyChildren(gameObject, true);
		foreach (Recipe recipe in recipes) {
			GameObject g = (GameObject)Instantiate(template);
			g.transform.parent = transform;
			g.transform.localScale = Vector3.one;
			g.GetComponent<DisplayRecipe>().ShowRecipe(recipe, collector);
		}
		StartCoroutine(Reposition());
	}

	IEnumerator Reposition() {
		yield return new WaitForEndOfFrame();
		SendMessage("Reposition", SendMessageOptions.DontRequireReceiver);
	}
}

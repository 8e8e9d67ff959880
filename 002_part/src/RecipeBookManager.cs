/*
 * Switches between recipe panels, each a Storage that pairs a category list with a table. Set
 * shows the chosen pair and hides the one shown before; repeating the current index does nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RecipeBookManager : MonoBehaviour {

	[Serializable]
	public class Storage {
		public GameObject categories;
		public GameObject table;
		public void SetActive(bool isActive) {
			table.SetActive(isActive);
			categories.SetActive(isActive);
		}
	}


	public List<Storage> storage;
	private Storage lastStore;

	public void Set(RecipieBookRecipe.eRecipeType type) { Set((int)type); }

	public void Set(int index) {
		Storage s = storage[index];

		if (lastStore != s) {
			if (lastStore != null) {
				lastStore.SetActive(false);
			}
			lastStore = s;
			lastStore.SetActive(true);
		}
	}
}

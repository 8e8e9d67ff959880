/*
 * Builds the recipe book's category buttons each time it is enabled and destroys them when it is
 * disabled, so every activation starts from an empty list. Buttons follow
 * recipeManager.Categories() minus Hide and are laid out in a grid like the creative list. The
 * first child starts checked, becomes the default key target and the cursor position, and its
 * category is loaded at once. Clicks arrive at OnRadio, which loads the chosen category's recipes
 * into recipeBook.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecipeBookList : MonoBehaviour {
	
	public RecipeManager recipeManager;
	public GameObject prefab;
	public RecipeBook recipeBook;
	public int padding = 30;
	public int cpacing = 30;
	public int colums = 1;
	private GameObject first;

	private string lastRadio;

	public UIAutoButtonKey upTarget;
	public UIAutoButtonKey downTarget;
	public UIAutoButtonKey rightTarget;
	public UIAutoButtonKey leftTarget;
	
	public void ClearList() {
		Helper.DestroyChildren(gameObject, true);
	}
	
	void OnEnable() {
		Debug.Log("Initializing book");
		int length = 0;
		int posX = 0;
		int j = 1;
		List<UIAutoButtonKey> keys = new List<UIAutoButtonKey>();
		var categories = recipeManager.Categories();
		foreach(InvBaseItem.CreativeCategory category in categories) {
			if (category == InvBaseItem.CreativeCategory.Hide) {
				// Just continue
			} else {
				GameObject go = (GameObject)Instantiate(prefab);
				go.transform.parent = transform;
				go.transform.localPosition = new Vector3(posX, -length);
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				if (colums > j) {
					posX += cpacing;
					
				} else if (colums == j) {
					posX = 0;
					length += padding;
					j = 0;
				}
				
				UILabel l = go.GetComponentInChildren<UILabel>();
				l.text = category.ToString();
				
				UIRadioEvent c = go.GetComponentInChildren<UIRadioEvent>();
				c.eventReceiver = gameObject;
				c.functionName = "OnRadio";
				c.value = category.ToString();
				
				UICheckbox box = go.GetComponentInChildren<UICheckbox>();
				box.radioButtonRoot = this.transform;
				
				UIAutoButtonKey key = go.GetComponent<UIAutoButtonKey>();
				if (key != null) {
					keys.Add(key);
				}
				j++;
			}
		}
		
		// At least one button must have been built, or GetChild(0) throws.
		first = transform.GetChild(0).gameObject;
		first.GetComponentInChildren<UICheckbox>().startsChecked = true;
		first.GetComponent<UIAutoButtonKey>().defaultSelected = true;
		lastRadio = first.GetComponentInChildren<UIRadioEvent>().value;
		
		if (first != null) {
			UIAutoButtonKey.currentDefault = first.GetComponent<UIAutoButtonKey>();
			UICustomCursor.SetPosition(first);
		}
		OnRadio(lastRadio);
		
		// Keys form a ring. With buttons A, B and C, A goes up and left to C and down and right to
		// B, and C goes down to A; a single button points at itself. A target set on this
		// component replaces the ring link in that direction.
		for (int i = 0; i < keys.Count; i++) {

			UIAutoButtonKey key = keys[i];
			if (i > 0) {
				UIAutoButtonKey beforeKey = keys[i-1];
				UIAutoButtonKey afterKey = i < keys.Count - 1 ? keys[i + 1] : keys[0];
				key.upTarget = upTarget != null ? upTarget : beforeKey;
				key.downTarget = downTarget != null ? downTarget : afterKey;
				key.rightTarget = rightTarget != null ? rightTarget : afterKey;
				key.leftTarget = leftTarget != null ? leftTarget : beforeKey;
			} else {
				UIAutoButtonKey afterKey = keys.Count > 1 ? keys[i + 1] : key;
				UIAutoButtonKey lastKey = keys[keys.Count - 1];
				key.upTarget = upTarget != null ? upTarget : lastKey;
				key.downTarget = downTarget != null ? downTarget : afterKey;
				key.rightTarget = rightTarget != null ? rightTarget : afterKey;
				key.leftTarget = leftTarget != null ? leftTarget : lastKey;
			}
		}
			
		
	}
	
	void OnDisable() {
		ClearList();
	}
	
	
	void OnRadio(string value) {
		// This runs both from OnEnable, after the cursor has been placed, and from button clicks;
		// first is re-read from the cursor's selection each time.
		first = UICustomCursor.selection;
		lastRadio = value;
		
		InvBaseItem.CreativeCategory category = Helper.ParseEnum<InvBaseItem.CreativeCategory>(lastRadio);

		this.recipeBook.LoadRecipes(recipeManager.categorized[category]);

	}
}

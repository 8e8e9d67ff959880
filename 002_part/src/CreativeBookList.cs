/*
 * Builds one radio button per creative category, except Hide and Armor, in a grid of colums
 * columns, and drives the creative catalogue from it. The first button built starts checked and
 * selected and loads its category at once. Later clicks reach OnRadio, which reloads the catalogue
 * for the clicked category.
 */
using UnityEngine;
using System;

public class CreativeBookList : MonoBehaviour {
	

	public CreativeBook creativeBook;
	public GameObject prefab;
	public string value;
	public GameObject eventReceiver;
	public string functionName;
	public int padding = 30;
	public int cpacing = 30;
	public int colums = 1;
	
	private int checkedItem;
	
	private GameObject first;
	
	public void ClearChildren(){
		Helper.DestroyChildren(gameObject, false);
	}
	
	void Start () {
		Init();
	}
	
	void Init() {
		ClearChildren();
		int length = 0;
		int posX = 0;
		int j = 1;
		foreach (InvBaseItem.CreativeCategory foo in Enum.GetValues(typeof(InvBaseItem.CreativeCategory))) {
			if (foo.ToString() != "Hide" && foo.ToString() != "Armor") {
				GameObject go = (GameObject)Instantiate(prefab);
				go.transform.parent = transform;
				go.transform.localPosition = new Vector3(posX, -length);
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				
				// j is the button's column, counting from 1. With colums 3 and cpacing 30, buttons
				// land at x 0, 30 and 60; the third then resets x to 0 and moves the next row down
				// by padding.
				if (colums > j) {
					posX += cpacing;
					
				} else if (colums == j) {
					posX = 0;
					length += padding;
					j = 0;
				}
				
				UILabel l = go.GetComponentInChildren<UILabel>();
				l.text = foo.ToString();
				
				UICheckbox c = go.GetComponentInChildren<UICheckbox>();
				c.radioButtonRoot = this.transform;
								
				if (checkedItem == 0) {
					c.startsChecked = true;
					UIAutoButtonKey key = go.GetComponent<UIAutoButtonKey>();
					key.defaultSelected = true;
					first = go;
					this.creativeBook.LoadItems(foo.ToString());
				}
				
				UIRadioEvent r = go.GetComponentInChildren<UIRadioEvent>();
				r.eventReceiver = gameObject;
				r.functionName = "OnRadio";
				r.value = foo.ToString();
				j++;				
				checkedItem++;
			}
		}
		
		UICamera.selectedObject = first;
	}
	
	void OnEnable() {
		// On the first activation OnEnable runs before Start, when first is still null; later
		// activations restore the selection.
		if (first != null) {
			UICamera.selectedObject = first;
		}
	}
	
	void OnRadio(string value) {
		creativeBook.LoadItems(value);
	}
}

/*
 * Fills this object with one slot per creative-mode item for a chosen category. Awake gathers
 * every item of the assigned databases into items. LoadItems then destroys the current children
 * and instantiates template for each matching database item and each matching extraItems entry. It
 * passes the built item through the ShowItem message, and one frame later asks this object to lay
 * its children out again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CreativeBook : MonoBehaviour {
	
	[Serializable]
	public class CategoryItems {
		public string name;
		public InvBaseItem.CreativeCategory category;
		public int data;
	}
	
	public CategoryItems[] extraItems;
	
	public GameObject template;
	public InvDatabase[] databases;
	
	public List<InvBaseItem> items;
	
	public void ClearList() {
		Transform t = transform;
		for (int i = 0; i < t.childCount; i++) {
			Destroy(t.GetChild(i).gameObject);
		}
	}
	
	public void LoadItems(string category) {
		Debug.Log("Loading creative list");
		ClearList();
		foreach (InvBaseItem b in items) {
			if (b.spawner) {
				continue;
			}
			if (b.category.ToString() == category && b.category.ToString() != "Hide" && !b.hideFromCreative) {
				GameObject g = (GameObject)Instantiate(template);
				g.transform.parent = transform;
				g.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
				InvGameItem item = null;
				// The named dye entries are shown as the single "Dye" item with a data value, not
				// under their own names.
				if (b.name == "Blue Dye") {
					item = InvDatabase.CreateItem("Dye", 1, 0);
				} else if (b.name == "Yellow Dye") {
					item = InvDatabase.CreateItem("Dye", 4, 0);
				} else if (b.name == "Red Dye") {
					item = InvDatabase.CreateItem("Dye", 16, 0);
				} else {
					item = InvDatabase.CreateItem(b.name, 0, 0);
				}				
				g.SendMessage("ShowItem", item);
			}
			
		}
		foreach (CategoryItems c in extraItems) {
			if (c.category.ToString() == category && c.category.ToString() != "Hide") {
				GameObject g = (GameObject)Instantiate(template);
				g.transform.parent = transform;
				g.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
				InvGameItem item = new InvGameItem(InvDatabase.FindItemID(InvDatabase.FindByName(c.name)));
				// The cast keeps only the low eight bits, so a data of 300 becomes 44.
				item.data = (byte)c.data;
				g.SendMessage("ShowItem", item);
			}
		}
		
		StartCoroutine("Reposition");
	}
	
	IEnumerator Reposition() {
		// Destroyed children linger until the frame's update ends, so the layout waits until they
		// are gone.
		yield return new WaitForEndOfFrame();
		SendMessage("Reposition");
		StopAllCoroutines();
	}
	

	// Use this for initialization
	void Awake () {
		foreach (InvDatabase database in databases) {
			foreach (InvBaseItem b in database.items) {
				items.Add(b);				
			}
		}
	}
}

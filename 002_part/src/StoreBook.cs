/*
 * Fills the store page with one template instance per item sold in a chosen creative category.
 * LoadItems parses the category name and clears existing children. For each entry it sends
 * count-per-click, diamond price and the item to the new instance by message. A coroutine then
 * sends Reposition to this object after the frame ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoreBook : MonoBehaviour
{	

	[Serializable]
	public class CategoryItems{
		public InvGameItem item;
		/// <summary>
		/// Both values reach each spawned entry through the SetCountByClick and SetDiamondPrice
		/// messages.
		/// </summary>
		public int countByClick = 1;
		public int diamonds = 1;

		public CategoryItems(){
		}
		
		public CategoryItems(InvGameItem _item){
			this.item = _item;
		}
	}
	
	public List<CategoryItems> soldBlocks;
	public List<CategoryItems> soldItems;
	public List<CategoryItems> soldWeapons;
	public List<CategoryItems> soldTools;
	public List<CategoryItems> soldArmor;
	public List<CategoryItems> soldAnimals;
	public List<CategoryItems> soldPlants;
	public List<CategoryItems> soldVehicles;

	/// <summary>
	/// Any category without a case here returns null.
	/// </summary>
	public List<CategoryItems> GetItems(InvBaseItem.CreativeCategory category)
	{
		switch (category)
		{
		case InvBaseItem.CreativeCategory.Blocks:
			return soldBlocks;
		case InvBaseItem.CreativeCategory.Items:
			return soldItems;
		case InvBaseItem.CreativeCategory.Weapons:
			return soldWeapons;
		case InvBaseItem.CreativeCategory.Tools:
			return soldTools;
		case InvBaseItem.CreativeCategory.Armor:
			return soldArmor;
		case InvBaseItem.CreativeCategory.Animals:
			return soldAnimals;
		case InvBaseItem.CreativeCategory.Plants:
			return soldPlants;
		case InvBaseItem.CreativeCategory.Vehicles:
			return soldVehicles;
		default:
			return null;
		}
	}	


	public GameObject template;

	public void ClearList()
	{
		Helper.DestroyChildren(gameObject, false);
	}

	public void LoadItems(string category)
	{
		Debug.Log("Loading store list");
		ClearList();
		List<CategoryItems> itemsList = GetItems(Helper.ParseEnum<InvBaseItem.CreativeCategory>(category));
		foreach (var item in itemsList) {
			
			GameObject storableItem  = Instantiate(template) as GameObject;
			storableItem.transform.parent = this.transform;
			// The scale is set after parenting, so the 1.6 factor is relative to this object.
			storableItem.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
			storableItem.SendMessage("SetCountByClick", item.countByClick);
			storableItem.SendMessage("SetDiamondPrice", item.diamonds);
			storableItem.SendMessage("ShowItem", item.item);
		 }
		 // Waiting until the end of the frame lets the deferred destruction of the old children
		 // finish before Reposition is sent. StopAllCoroutines then ends every coroutine on this
		 // component.
		 StartCoroutine("Reposition");
	}

	IEnumerator Reposition()
	{
		yield return new WaitForEndOfFrame();
		SendMessage("Reposition");
		StopAllCoroutines();
	}

}

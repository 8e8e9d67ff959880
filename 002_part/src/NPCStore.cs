using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds an NPC's store item list and scales each asking price when the list is set.
/// </summary>
public class NPCStore : MonoBehaviour {
	
	List<StoreInventory.Item> items;
	
	public void SetItems (List<StoreInventory.Item> _items, float costModifier)
	{
		items = _items;
		foreach (StoreInventory.Item item in items)
		{
			// The list's items are changed in place: a count of 3 with modifier 1.5 rounds 4.5 to
			// 4, and the result is never below 1.
			item.ask.count = Mathf.Max(Mathf.RoundToInt(item.ask.count * costModifier), 1);
		}
	}
	
	public List<StoreInventory.Item> GetItems ()
	{
		return items;
	}
}

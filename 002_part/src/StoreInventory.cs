/*
 * Holds a pool of possible store entries, draws a shuffled subset of copies and writes chosen
 * entries into the store item components.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreInventory : MonoBehaviour
{
	public List<Item> possibleItems;
	public List<StoreItem> storeItems;
	
	public List<Item> GetRandomItems(int count)
	{
		Helper.Shuffle(possibleItems, count);
		
		List<Item> items = new List<Item>();
		// count must not exceed possibleItems.Count, or the indexing throws.
		for (int i=0; i<count; i++)
			items.Add(new Item(possibleItems[i]));
		
		return items;
	}
	
	public void SetStoreItems(List<Item> items)
	{
		// items needs at least as many entries as storeItems.
		for (int i = 0; i < storeItems.Count; i++)
			SetStoreItem(storeItems[i], items[i]);
	}
	
	private void SetStoreItem(StoreItem store, StoreInventory.Item item)
	{
		store._offerItem = item.offer;
		store._askItem = item.ask;
	}
	
	[System.Serializable]
	public class Item
	{
		public InvDatabase.GameItem offer;
		public InvDatabase.GameItem ask;
		
		public Item() {}
		
		public Item(Item item)
		{
			// The copy shares the offer but clones the ask, while the two-argument constructor
			// clones both.
			offer = item.offer;
			ask = item.ask.Clone();
		}
		
		public Item(InvDatabase.GameItem _offer, InvDatabase.GameItem _ask)
		{
			offer = _offer.Clone();
			ask = _ask.Clone();
		}
		
		public Item Clone()
		{
			return new Item(this);
		}
	}
}

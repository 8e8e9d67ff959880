/*
 * Persists each slot in CharPrefs under storageName plus _name_, _data_ or _count_ and the slot
 * index, restoring them a frame after Load (items of earlier versions are converted and saved then). Once restored, items left in locked slots are moved
 * into the InventoryCollector. The move is retried on every ItemSlot.OnAnyItemChange with a null
 * item until no locked item remains, and then the handler detaches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerItemStorage : ItemStorage 
{
	public string storageName;
		
	/// <summary>
	/// Stays false until restoring finishes, so ItemChanged does not write prefs for slots being
	/// filled during load.
	/// </summary>
	private bool hasLoaded = false;
	
	private InventoryCollector collector;
	private List<ItemSlot> lockedSlots = new List<ItemSlot>();
	private bool attempting;
	
	protected override void Load()
	{
		StartCoroutine(_Load());
	}
	
	private System.Collections.IEnumerator _Load()
	{		
		yield return new WaitForEndOfFrame();
		
		Debug.Log(
			"Loading storage " +storageName+ " in mode " +TerrainLoader.Mode, 
			gameObject
		);
				
		for (int i = 0; i < this.slots.Length; i++)
		{
			var item_name = CharPrefs.Current().GetString(storageName + "_name_" + i);
			var data = CharPrefs.Current().GetInt(storageName + "_data_" + i, 0);
			var count = CharPrefs.Current().GetInt(storageName + "_count_" + i, 0);
			
			// Slots with no name or a zero count stay empty.
			if (!string.IsNullOrEmpty (item_name) && count > 0) {
				Debug.Log("Loading item slot["+i+"] = "+ count+ "x " +item_name);
				this[i].item = InvDatabase.CreateItem(item_name, (byte)data, count);
			}
		}
		
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		foreach (var slot in slots) {
			if (slot.Locked && slot.item != null) {
				lockedSlots.Add (slot);
			}
		}
		
		// A null list marks that nothing needs moving; NullCollect sets the same state later.
		if (lockedSlots.Count == 0) {
			lockedSlots = null;
		} else {
			collector = GetComponent<InventoryCollector>();
			if (collector != null) {
				AttemptCollect(null);
				
				// Subscribed only when a collector exists, since _AttemptCollect uses it directly.
				ItemSlot.OnAnyItemChange += AttemptCollect;
			}
		}
		
		hasLoaded = true;
		ConvertItems();
	}
	
	protected void OnDestroy ()
	{
		ItemSlot.OnAnyItemChange -= AttemptCollect;
	}
	
	protected override void ItemChanged(ItemSlot slot)
	{		
		var item = slot.item;
		var key = slot.Key;
		
		if (hasLoaded) {
			// Every change writes all three keys and saves immediately; an empty slot is stored as
			// an empty name with count 0 and data 0.
			CharPrefs.Current().SetString(storageName + "_name_" + key, (item == null ? string.Empty : item.baseItem.name));
			CharPrefs.Current().SetInt(storageName + "_count_" + key, (item == null ? 0 : item.count));
			CharPrefs.Current().SetInt(storageName + "_data_" + key, (item == null ? 0 : (int)item.data));
			CharPrefs.Current().Save();
		}
	}
	
	private void AttemptCollect(InvGameItem item)
	{
		// Only notifications with a null item start a retry, and attempting keeps two retries from
		// running at once.
		if (!attempting && item == null) {
			StartCoroutine(_AttemptCollect());
		}
	}
	
	IEnumerator _AttemptCollect()
	{
		attempting = true;
		
		yield return new WaitForEndOfFrame();
		
		// Waits until no item is being dragged, so a slot is not emptied under an ongoing drag.
		while (UIItemSlot.draggedItem != null) {
			yield return new WaitForEndOfFrame();
		}
				
		ItemSlot slot = null;
		
		if (lockedSlots.Count > 0) {
			slot = lockedSlots[0];
		} else {
			NullCollect();
			yield break;
		}
		
		// Moves locked items one at a time, in the order found, until the collector refuses one.
		while (collector.CanCollect(slot.item)) {			
			if (collector.Collect(slot.item)) {
				// Success
				lockedSlots.Remove(slot);
				slot.item = null;
				
				if (lockedSlots.Count > 0) {
					slot = lockedSlots[0];
				} else {
					NullCollect();
					yield break;
				}
			} else {
				attempting = false;
				yield break;
			}
		}
		
		attempting = false;
	}
	
	/// <summary>
	/// Clears the collector, list and subscription together once every locked item has moved.
	/// </summary>
	private void NullCollect()
	{
		collector = null;
		lockedSlots = null;
		ItemSlot.OnAnyItemChange -= AttemptCollect;
	}
}

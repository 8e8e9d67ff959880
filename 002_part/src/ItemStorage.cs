/*
 * Abstract fixed-size store of item slots that subclasses load and save; Awake builds size slots
 * tagged with index and baseKey, lets the subclass load, then routes every slot change to
 * ItemChanged and converts outdated items. Enumeration and the indexer both read the slot array
 * directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class ItemStorage : MonoBehaviour, IEnumerable<ItemSlot> {
	public byte baseKey = 0;
	
	public int size=43;
	
	protected ItemSlot[]  slots;

	protected abstract void Load();
	
	protected abstract void ItemChanged(ItemSlot slot);

	System.Collections.IEnumerator IEnumerable.GetEnumerator() {
		foreach(ItemSlot slot in slots){
			yield return slot;
		}
	}
	
	protected virtual void Init() {
		slots = new ItemSlot[size];
		for(int i = 0; i < size; i++){
			slots[i] = new ItemSlot();
			slots[i].index = i;
			slots[i].baseKey = baseKey;
		}
	}
	
	protected void Awake(){
		Init();
		Load();
		// Hooking after Load means items that Load sets directly do not reach ItemChanged, while
		// the conversions that follow do.
		SaveOnChange();
		ConvertItems();
	}
	
	/// <summary>
	/// Items of earlier versions become what they are now. A storage that loads its items later runs this again then.
	/// </summary>
	protected void ConvertItems() {
		Convert("Blue Dye", -1, "Dye", 1);
		Convert("Yellow Dye", -1, "Dye", 4);
		Convert("Red Dye", -1, "Dye", 16);

		Convert("Fire", -1, "Coal Ore", 0);
		if (IfPremium.Enabled()) {
			Convert("Ticket", -1, "Diamond", 0); // Premium packs auto convert tickets to diamonds
		}
	}
	
	public void Convert(string fromName, int fromData, string toName, int toData) {
		foreach (ItemSlot slot in slots) {
			InvGameItem item = slot.item;
			if (item != null && item.name == fromName) {
				if (fromData == -1 || item.data == (byte)fromData) {
					if (toName != "Diamond") {
						// A toData of -1 becomes data 0; the stack count carries over to the new
						// item.
						slot.item = InvDatabase.CreateItem(toName, (byte)(toData == -1 ? 0 : toData), item.count);
					} else {
						// Diamond targets are paid out through DiamondManager and the slot is
						// emptied rather than holding a diamond item.
						DiamondManager.Award(item.count);
						slot.item = null;
					}
				}
			}
		}
	}
	
	protected virtual void SaveOnChange() {
		foreach (ItemSlot slot in slots) {
			slot.OnItemChange += ItemChanged;
		}
	}

	public virtual bool isLocked(int key){
		return false;
	}
	public virtual int UnlockCost(int key) {
		return 0;
	}
	
	public ItemSlot this [int key]{
		get {
			return slots[key];
		}
	}

	#region IEnumerator
	public IEnumerator<ItemSlot> GetEnumerator(){
		foreach(ItemSlot slot in slots){
			yield return slot;
		}
	}
	#endregion
}

/*
 * Runs storage loading a frame late in a coroutine, then locks every slot from the saved unlocked
 * count onward and re-equips the saved right- and left-hand slots. Each later lock change on a
 * watched slot raises the count and fires OnInventoryChange, and Unlock stores the count in
 * character prefs.
 */
using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;

public class InventoryStorage : PlayerItemStorage {
	public int unlocked = 9;

	public delegate void OnInventoryChangeDelegate();
	public event OnInventoryChangeDelegate OnInventoryChange;

	protected override void Load(){
		StartCoroutine(_Load());
	}

	IEnumerator _Load(){
		yield return new WaitForEndOfFrame();	
		base.Load();
		//Wait till the storage is completely loaded
		yield return new WaitForEndOfFrame();	
		yield return new WaitForEndOfFrame();	//If second frame is not waited for equipment loads null sometimes
		LoadUnlock();
		InvEquipment equipment = GetComponent<InvEquipment>();
		if(equipment != null){
			int rh =  CharPrefs.Current().GetInt("RightHand",-1);
			int itemCount = slots.Length + baseKey;
			// Saved hands are keys offset by baseKey; with baseKey 10 and 43 slots, 12 maps to
			// slots[2], while -1 or keys outside 10..52 are ignored.
			if(rh != -1 && rh < itemCount && rh >= baseKey){
                equipment.Equip(slots[rh - baseKey]);
            }
            int lh = CharPrefs.Current().GetInt("LeftHand", -1);
            if (lh != -1 && lh < itemCount && lh >= baseKey) {
                equipment.Equip(slots[lh - baseKey]);
            }
		}
	}

	virtual protected int GetUnlockCount(){
		if(string.IsNullOrEmpty(storageName)){
			storageName = gameObject.name;
		}
		return CharPrefs.Current().GetInt(storageName + "Unlocked", unlocked);
	}

	void LoadUnlock(){
		unlocked = GetUnlockCount();
		for(int i = unlocked; i < size; i++) {
			ItemSlot item = this[i];
			item.Locked = true;
			item.OnUnlock += HandleOnUnlock;
		}
	}

	void HandleOnUnlock(ItemSlot slot){
		unlocked++;
		if(OnInventoryChange != null){
			OnInventoryChange();
		}
	}

	public void Unlock(int count){
		for(int i = 0; i < count; i++){
			// Each pass relies on HandleOnUnlock raising unlocked, so the next pass reaches the
			// following slot.
			this[unlocked].Locked = false;
		}
		CharPrefs.Current().SetInt(storageName + "Unlocked", unlocked);
		CharPrefs.Current().Save();
	}
}

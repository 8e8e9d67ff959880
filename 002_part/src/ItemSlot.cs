/*
 * Holds one inventory item with a lock flag and raises change events; it follows the held item's
 * count changes so every stack change reaches both this slot's listeners and the static all-slots
 * event.
 */
using System;

public class ItemSlot {
	public event Action<ItemSlot> OnItemChange;
	public event Action<ItemSlot> OnUnlock;
	public static event Action<InvGameItem> OnAnyItemChange;
	
	protected InvGameItem _item;
	protected bool _Locked;
	
	internal int index;
	internal byte baseKey = 0;
	
	protected void OnCountChanged(InvGameItem item){
		if(OnItemChange != null){
			OnItemChange(this);
		}
		// A stack that grows or shrinks is a change of item too.
		if(OnAnyItemChange != null){
			OnAnyItemChange(item);
		}
	}
	
	public int Key {
		get {
			return index;
		}
	}
	
	public byte BaseKeyValue {
		get {
			return baseKey;
		}
	}
	
	public int BaseKey {
		get {
			// BaseKey adds the storage offset to the index, e.g. index 2 with baseKey 10 gives 12.
			return index + baseKey;
		}
	}

	public bool Locked {
		get {
			return _Locked;
		}
		set {
			if(_Locked != value){
				_Locked = value;
				if(OnItemChange != null){
					OnItemChange(this);
				}
				if(OnUnlock != null){
					OnUnlock(this);
				}
			}
		}
	}

	public InvGameItem item {
		get {
			// An emptied stack reads as null while still being held and watched until replaced.
			if(_item != null && _item.count <= 0){
				return null;
			}
			return _item;
		}
		set {
			ChangeItem(value);
		}
	}

	protected virtual void ChangeItem(InvGameItem item) {
		if(_item != null){
			_item.OnCountChange -= OnCountChanged;
		}
		_item = item;
		if(_item != null){
			_item.OnCountChange += OnCountChanged;
		}
		OnCountChanged(_item);
	}
}

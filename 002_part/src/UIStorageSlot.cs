using UnityEngine;

/// <summary>
/// Slot that shows the item of a storage slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public ItemSlot slot;

	public UISprite LockedSprite;
	public UISprite UnlockedSprite;
    
	/// <summary>
	/// Item held by the bound storage slot.
	/// </summary>

	public override InvGameItem observedItem
	{
		get
		{
            var ret = slot == null ? null : slot.item;
            if (ret != null && ret.count <= 0) return null;

			return ret;
		}
	}

	/// <summary>
	/// Put a new item into the slot. The item that was there before is returned.
	/// </summary>

	public override InvGameItem Replace (InvGameItem item)
	{
		if( item != null && item.count <= 0 ) item = null;
		if (slot != null)
		{
			InvGameItem prev = slot.item;
			slot.item = item;
			return prev;
		}
		return item;
	}

	protected virtual void OnItemChanged(ItemSlot slot)
	{
		UpdateItem();
	}

	public void Bind(ItemSlot slot)
	{
        if (this.slot != null) this.slot.OnItemChange -= OnItemChanged;

		this.slot = slot;
        if (slot != null) slot.OnItemChange += OnItemChanged;
		UpdateItem();
	}

	public override bool CanTake(InvGameItem item)
	{
        if (slot.Locked) return false;
		return base.CanTake(item);
	}

	/// <summary>
	/// Check to see if this slot can accept the specified item.
	/// </summary>

	public override bool CanAccept(InvGameItem item)
	{
        if (slot.Locked) return false;
		return base.CanAccept(item);
	}

	/// <summary>
	/// Refresh the item information.
	/// </summary>

	public override void UpdateItem()
	{
		if (slot == null)
		{
			base.UpdateItem();
			return;
		}

        if(LockedSprite != null)
            LockedSprite.gameObject.SetActive(slot.Locked);

        if (UnlockedSprite != null)
            UnlockedSprite.gameObject.SetActive(!slot.Locked);

        if (icon != null)
        {
            icon.enabled = !slot.Locked;
            if (slot.item != null) { 
                icon.color = slot.item.color;
			}
        }

		if(countLabel != null) countLabel.gameObject.SetActive(!slot.Locked);
       
		collider.enabled = !slot.Locked;
		var btn = GetComponent<UIAutoButtonKey>();
		if(btn != null) btn.enabled = !slot.Locked;

        if (!slot.Locked)
        {
			base.UpdateItem();
        }
		else {
			durabilityBar.SetActive(false);
		}
	}

    public void DisableUnlockedSprite()
    {
        LockedSprite.gameObject.SetActive(false);
    }
}

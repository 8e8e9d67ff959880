/*
 * Base for inventory UI slots that lets the player pick up, split, move, merge, swap and drop
 * items by mouse, touch or controller. Subclasses supply the slot's item through observedItem and
 * Replace, and every other method works through those two. One held item is shared by all slots
 * through the static fields mDraggedItem, dragOrigin and dragTouch, which the pick-up methods set
 * together and ClearDrag resets together along with the cursor. OnPress, OnClick, OnDrag and
 * OnDrop choose between whole, half and single-unit moves, CanTake and TakeItem decide merges, and
 * UpdateItem redraws the slot.
 */
using System.Collections;
using UnityEngine;

public abstract class UIItemSlot : MonoBehaviour
{
	public UISprite icon;
	public UISlotColor slotColor;
	public UILabel label;
	public UILabel countLabel;
	public AudioClip grabSound;
	public AudioClip placeSound;
	public AudioClip errorSound;
	public MOBManagement mobList;
	public GameObject durabilityBar;
	public UIFilledSprite filledBar;
	public bool longHoldEnabled = false;

	string mText = string.Empty;

	bool _selected = false;

	public abstract InvGameItem observedItem { get; }

	public bool selected
	{
		get
		{
			return _selected;
		}
		set
		{
			// Only a real change updates state; when selected, this slot also becomes UICamera's
			// selected object, and it redraws either way.
			if (_selected != value)
			{
				_selected = value;
				if (value)
					UICamera.selectedObject = gameObject;
				UpdateItem();
			}
		}
	}

	public static InvGameItem draggedItem { get { return mDraggedItem; } }

	protected static InvGameItem mDraggedItem = null;
	/// <summary>
	/// Touch that picked up the held item, compared with the current touch to tell a second finger
	/// apart from the dragging one.
	/// </summary>
	protected static UICamera.MouseOrTouch dragTouch;
	protected static UIItemSlot dragOrigin;

	public event System.Action<UIItemSlot>  OnClicked;
	/// <summary>
	/// If an item is still held when this slot is disabled, DiscardAll hands it off through the
	/// fall-through object.
	/// </summary>
	private void OnDisable()
	{
		if (mDraggedItem != null)
		{
			DiscardAll();
		}
	}

	/// <summary>
	/// Sum of squared drag deltas since the last release; OnDrag ignores movement until it reaches
	/// 200, e.g. two moves of 10 units give 100 + 100 = 200.
	/// </summary>
	protected float totalDrag = 0;

	public abstract InvGameItem Replace(InvGameItem item);

	protected virtual void ItemDragged(InvGameItem item) {}

	public virtual void Start() {}

	static public InvGameItem GetDraggedItem ()
	{
		return mDraggedItem;
	}

	protected IEnumerator LongHold()
	{
		longHoldEnabled = true;
		// Copies the touch now, because the static dragTouch can change during the one-second
		// wait.
		var newDragTouch = dragTouch;
		yield return new WaitForSeconds(1.0f);
		// After one second, grab the whole stack only if the touch is still pressed, nothing is
		// held, the slot still has an item and no drag has cleared longHoldEnabled.
		if( UICamera.currentTouchID> -100 && longHoldEnabled && observedItem != null && mDraggedItem == null
		   && newDragTouch.pressed != null)
		{
			GrabAll();
		}
	}
	
	/// <summary>
	/// Handle mouse/touch events.
	/// </summary>

	public virtual void OnPress (bool pressed)
	{
		if (!enabled) return;
		if (!pressed) totalDrag = 0;

		InvGameItem item = observedItem;
		
		if(ControllerCheck.hasController ) {
			UICustomCursor.SetPosition(gameObject);
		}

		// A press on a filled slot with nothing held records this slot and touch as the drag
		// origin and starts the long-hold timer; any other press or release stops it.
		if (pressed && mDraggedItem == null && item != null)
		{
			dragTouch = UICamera.currentTouch;
			dragOrigin = this;
			StartCoroutine("LongHold");
		}
		else
		{
			StopCoroutine("LongHold");
		}

		// A second touch pressing an empty slot while an item is held drops half of the held stack
		// here.
		if (pressed && mDraggedItem != null && item == null && mDraggedItem.count > 0 && dragTouch != UICamera.currentTouch && UICamera.currentTouchID >= 0)
		{
			DropHalf();
		}
		// A second touch pressing an empty slot while the first touch is still down on a filled
		// origin slot splits half of that slot's stack into this one.
		if (pressed && mDraggedItem == null && item == null && dragTouch != UICamera.currentTouch && dragOrigin != null && dragTouch != null && dragTouch.pressed)
		{
			SplitHalf(dragOrigin);
		}

		if (!pressed && dragTouch == UICamera.currentTouch) dragTouch = null;
	}

	void DropOne()
	{
		if (mDraggedItem == null) return;
		// When the held count is at most the base durability, everything goes here; otherwise an
		// item of mDraggedItem.durability count is placed and subtracted from the held stack.
		if(mDraggedItem.count <= mDraggedItem.baseItem.durability){
			DropAll();
			return;
		}
		else {
			var item = InvDatabase.CreateItem(mDraggedItem.baseItem, mDraggedItem.data, mDraggedItem.durability);
			if (TakeItem(item)) 
			{	
				mDraggedItem.count -= item.count;
				if (mDraggedItem.count == 0) ClearDrag();
				UpdateCursor(); 
			}
		}
	}

	protected virtual void SplitHalf(UIItemSlot itemOrigin)
	{
		InvGameItem draggedItem = itemOrigin.observedItem;
		if(draggedItem == null) return;
		// Half rounds down but never below one, e.g. count 5 moves 2 and leaves 3, while count 1
		// moves 1 and empties the origin, which is then cleared with Replace(null).
		int half = (draggedItem).count/2;
		if(half < 1 && draggedItem.count > 0) half = 1;
		InvGameItem item = InvDatabase.CreateItem(draggedItem.baseItem, draggedItem.data, half);
		if(TakeItem(item)) {
			draggedItem.count -= half;
			if(draggedItem.count == 0)
				itemOrigin.Replace(null);
		}
	}

	void DropHalf()
	{
		if (mDraggedItem == null) return;
		// Moves halfStack units from the held item; the held item is released once its count
		// reaches zero.
		var item = InvDatabase.CreateItem(mDraggedItem.baseItem, mDraggedItem.data, mDraggedItem.halfStack);

		if (TakeItem(item))
		{
			mDraggedItem.count -= item.count;
			if (mDraggedItem.count == 0) ClearDrag();
			UpdateCursor();
		}
	}

	/// <summary>
	/// Handle mouse/touch events.
	/// </summary>

	public virtual void OnClick ()
	{

		if(!enabled || !Inventory.allowInput ) return;

		var clickedTouch = UICamera.currentTouch;
		if(UICamera.currentTouchID < 0) Debug.Log("clicked button " + UICamera.currentTouchID);

		// Clicks from a second touch on a held stack are left to OnPress. The remaining branches
		// pick an action from the touch ID, then from held Shift or Ctrl, and otherwise drop one
		// unit when holding or call OnLeftClick when not.
		if (mDraggedItem != null && dragTouch != null && (dragTouch != clickedTouch) && mDraggedItem.count > 1 && 
		    UICamera.currentTouchID >= 0)
		{
		}
		else if (mDraggedItem == null && UICamera.currentTouchID == -105)
			OnLeftClick();
		else if (mDraggedItem != null && UICamera.currentTouchID == -105)
			DropAll();
		else if (mDraggedItem == null &&
		         (UICamera.currentTouchID == -104 ||
		         UICamera.currentTouchID == -106 ||
		         UICamera.currentTouchID == -2)) GrabAll();
		else if (mDraggedItem != null && 
		         (UICamera.currentTouchID == -104 ||
		          UICamera.currentTouchID == -2 )) DropAll();
		else if (mDraggedItem == null &&
		         (UICamera.currentTouchID == -103 ||
		         UICamera.currentTouchID == -3)) DragHalf();
		else if (mDraggedItem != null &&
		         (UICamera.currentTouchID == -103 ||
		          UICamera.currentTouchID == -3) ) DropHalf();
		else if (mDraggedItem == null && UICamera.currentTouchID == -101) DragOne();
		else if (mDraggedItem != null && UICamera.currentTouchID == -101) DropOne();
		else if (mDraggedItem == null && UICamera.currentTouchID == -102) { }
		else if (mDraggedItem != null && UICamera.currentTouchID == -102) { StartCoroutine(_DiscardAll()); }
		else if (mDraggedItem != null && Input.GetKey(KeyCode.LeftShift)) DropHalf();
		else if (mDraggedItem == null && Input.GetKey(KeyCode.LeftShift)) DragHalf();
		else if (mDraggedItem != null && Input.GetKey(KeyCode.LeftControl)) DropAll();
		else if (mDraggedItem == null && Input.GetKey(KeyCode.LeftControl)) GrabAll();
		else if (mDraggedItem != null) DropOne();
		else OnLeftClick();
	}

	System.Collections.IEnumerator _DiscardAll ()
	{
		yield return new WaitForEndOfFrame();
		DiscardAll();
	}

	protected void DiscardAll ()
	{
		UICamera.fallThrough.SendMessage("OnDrop", gameObject);
	}
	public virtual void OnLeftClick()
	{
		if(OnClicked != null)
		{
			OnClicked(this);
		}

		NGUITools.PlaySound(placeSound);
	}

	/// <summary>
	/// Drop the current item on the desktop.
	/// </summary>

	public void DropOnDesktop ()
	{
		// Destroy the dragged item
		ClearDrag();
	}

	/// <summary>
	/// Return the dragged item to this slot, or drop it into the world if it doesn't fit.
	/// </summary>

	public virtual void OnCancelDrag ()
	{

		if (mDraggedItem == null)
			return;

		// The held item goes back into this slot when it fits, otherwise into the world; the drag
		// is cleared in both cases.
		if(TakeItem(mDraggedItem)) {

		}
		else { 
			DropItem(mDraggedItem);
		}
		ClearDrag();
	}
	
	void DropItem(InvGameItem item)
	{
		Debug.LogWarning("Dropping item " + item.name);
		// Expects an object tagged Inventory with an InventoryCollector; the loot drops at the
		// position of that object's parent.
		var inv = GameObject.FindWithTag("Inventory");
		InventoryCollector ic = inv.GetComponent<InventoryCollector>();
		ic.DropLoot(inv.transform.parent.position, item, false);
	}

	/// <summary>
	/// The current item has been dropped somewhere other than a UI item slot.
	/// Clear the cursor.
	/// </summary>
	void OnDropOther (GameObject other) { OnCancelDrag(); }

	/// <summary>
	/// Fill the slot with an item and set the cursor for the dragged item.
	/// </summary>

	public virtual void GrabAll ()
	{

	    InvGameItem item = observedItem;
        
        if (item != null && item != null)
            NGUITools.PlaySound(placeSound);

		if (mDraggedItem != null)
			return;

		if (item != null)
		{
			mDraggedItem = Replace(null);
			dragOrigin = this;
			dragTouch = UICamera.currentTouch;
			NGUITools.PlaySound(grabSound);
			UpdateCursor();
		}
	}
	
	public virtual void OnDrag (Vector2 delta)
	{
		if(!enabled) return;
		totalDrag += delta.sqrMagnitude;
		// Movement under the threshold is ignored, so small jitter during a press or long hold
		// does not start a drag.
		if(totalDrag < 200) return;

		longHoldEnabled = false;

	    InvGameItem item = observedItem;
		
		if (mDraggedItem != null)
			return;

		if (item != null)
		{
			// Create a new item
			InvGameItem dragItem = null;
			// A drag lifts topStack units off the slot's item and leaves the rest in place.
			dragItem = InvDatabase.CreateItem(item.baseItem, item.data, item.topStack);
			
			// Reduce the existing item's count
			item.count -= dragItem.count;
			
			// Set the dragged object to be the new item, drag origin is this item
			mDraggedItem = dragItem;
			dragOrigin = this;
			dragTouch = UICamera.currentTouch;
			NGUITools.PlaySound(grabSound);
			UpdateCursor();
		}
	}
	
	/// <summary>
	/// Drag half of this item.
	/// </summary>
	
	public virtual void DragHalf ()
	{

		InvGameItem item = observedItem;

		if (item != null)
		{
			if(item.stackCount == 1) { 
				DragOne();
				return;
			}
			// Create a new item
			InvGameItem dragItem = InvDatabase.CreateItem(item.baseItem, item.data, item.halfStack);
			
			// Reduce the existing item's count
			item.count -= dragItem.count;
			
			// Set the dragged object to be the new item, drag origin is this item
			mDraggedItem = dragItem;
			dragOrigin = this;
			dragTouch = UICamera.currentTouch;
			NGUITools.PlaySound(grabSound);
			UpdateCursor();
		}
	}

	public virtual void DragOne ()
	{

		InvGameItem item = observedItem;
		
		if (item != null)
		{
			// Create a new item
			InvGameItem dragItem = InvDatabase.CreateItem(item.baseItem, item.data, item.topStack);
			
			// Reduce the existing item's count
			item.count -= dragItem.count;
			
			// Set the dragged object to be the new item, drag origin is this item
			mDraggedItem = dragItem;
			dragOrigin = this;
			dragTouch = UICamera.currentTouch;
			NGUITools.PlaySound(grabSound);
			UpdateCursor();
		}
	}

	/// <summary>
	/// Convenience function that allows us to drop the held item into the slot.
	/// </summary>

	public void DropAll () 
	{
		DropAll(dragOrigin);
	}

	/// <summary>
	/// Event called by UICamera.OnDrop event.
	/// </summary>

	public virtual void OnDrop (GameObject go)
	{
		if (go != null)
		{
			// The target is the slot component on the dropped-on object; if it has none, this runs
			// like a drop with no source.
			DropAll(go.GetComponent<UIItemSlot>());
		}
		else
		{
			// No valid object at the cursor -- cancel the drag
			DropAll(null);
		}
	}

	public bool IsEmpty()
	{
        
		return observedItem == null || observedItem.count == 0;
	}

	public virtual bool CanAccept (InvGameItem item)
	{
		if (observedItem != null) {
                
            InvGameItem oItem = observedItem;
            // An occupied slot accepts only when one of the two counts is a whole number of
            // durability units or the drag origin is empty, e.g. with durability 4, counts 6 and 3
            // are refused.
            if (item.count % item.durability == 0 || oItem.count % oItem.durability == 0 || dragOrigin.observedItem == null)
            {
                return true;
            }
			return false;
		}
		return true;
	}

	public virtual bool CanTake (InvGameItem item)
	{
		if (IsEmpty()) return true;
		if (item == null) return false;

		InvGameItem oItem = observedItem;
		// An occupied slot takes only the same base item with the same data.
		return oItem.baseItemID == item.baseItemID && oItem.data == item.data;
	}

    public bool TakeItem(InvGameItem item)
	{
		if (!CanTake(item)) return false;

		if (IsEmpty())
		{
			Replace(item);
			return true;
		}

		InvGameItem oItem = observedItem;
        
		if (oItem.baseItemID == item.baseItemID && oItem.data == item.data){

            // Counts merge only when one side is a whole number of durability units, so two partly
            // used stacks are not combined; the incoming item's own count is left unchanged here.
            if( oItem.count%oItem.durability == 0 || item.count % item.durability == 0){
				oItem.count += item.count;
				return true;
            }
		}
		return false;
	}

	/// <summary>
	/// A convenience function that destroys the object that's being dragged.
	/// </summary>

	protected void ClearDrag ()
	{
		mDraggedItem = null;
		dragTouch = null;
		dragOrigin = null;
		UpdateCursor();
	}

	public virtual void DropAll (UIItemSlot source)
	{
		if (mDraggedItem == null)
			return;

		// A refused drop returns the item to its source; with no source, nothing changes and the
		// item stays held.
		if (!CanAccept(mDraggedItem))
		{
			// We can't accept this item -- cancel the drag
			if (source != null)
			{
				source.OnCancelDrag();
				ClearDrag();
				NGUITools.PlaySound(placeSound);
			}
			return;
		}

		InvGameItem oItem = observedItem;

        if (TakeItem(mDraggedItem))
        {
			ClearDrag();
			NGUITools.PlaySound(placeSound);
        }
        else if (source != null && source.CanTake(oItem))
        {
			// Swap: the held item fills this slot and the previous item goes to the source slot.
			Replace(mDraggedItem);

			source.TakeItem(oItem);
			ClearDrag();
			NGUITools.PlaySound(placeSound);
        }
        else if(source != null){
				source.OnCancelDrag();
				ClearDrag();
				NGUITools.PlaySound(placeSound);
		}
		else {
			NGUITools.PlaySound(errorSound);
		}
	}

	/// <summary>
	/// Update the cursor as it hovers over this widget.
	/// Here for convenience -- can be overwritten.
	/// </summary>

	protected void UpdateCursor ()
	{
		if (mDraggedItem != null && mDraggedItem.baseItem != null)
		{
			UICursor.Set(mDraggedItem.baseItem.iconAtlas, mDraggedItem.baseItem.iconName, getItemName(mDraggedItem), mDraggedItem.color);
		}
		else
		{
			UICursor.Clear();
		}
	}

	/// <summary>
	/// Subscribe to notifications of item count change.
	/// </summary>

	protected void Subscribe (InvGameItem item)
	{
		if (item != null) item.OnCountChange += OnItemCountChange;
	}

	/// <summary>
	/// Unsubscribe from notifications of item count change.
	/// </summary>

	protected void UnSubscribe (InvGameItem item)
	{
		if (item != null) item.OnCountChange -= OnItemCountChange;
	}

	/// <summary>
	/// Notification sent when the inventory item's count changes.
	/// </summary>

	void OnItemCountChange (InvGameItem item)
	{
		UpdateItem();
	}

	string getItemName(InvGameItem i)
	{
		if (i == null) return null;
		return i.itemName;
	}

	/// <summary>
	/// Update the visible elements, reflecting the most recent changes to the items.
	/// </summary>
    public virtual void UpdateItem()
	{
        InvGameItem item = observedItem;
				
        // An item with no count left is removed from the slot instead of drawn.
        if (item != null && item.count <= 0){
			Replace(null);
			return;
		}
		
		InvBaseItem baseItem = item != null ? item.baseItem : null;

		if (label != null)
		{
			string itemName = getItemName(item);
			// The label's design-time text is stored once and used as the fallback when the slot
			// shows no item.
			if (string.IsNullOrEmpty(mText)) mText = label.text;
			label.text = itemName != null ? itemName : T.ItemNames(mText);
		}

		if (icon != null)
		{
			if (baseItem == null || baseItem.iconAtlas == null)
			{
				icon.enabled = false;
			}
			else
			{
				icon.atlas = baseItem.iconAtlas;
				icon.spriteName = baseItem.iconName;
                // RYB items take their icon tint from the item's data instead of its color.
                if (item.baseItem.isRYB) { 
                    icon.color = Blocksters.Terrain.renderer.RYBUtil.ToColor  (item.data);
				}
                else {
					icon.color = item.color;
				}
				icon.enabled = true;
			}
		}

		if (slotColor != null)
		{
			slotColor.OnPress(selected);
		}
		
		// Update durability bar
		if (durabilityBar != null)
		{
			if(item != null) {
				int durability = item.baseItem.durability;
				if(durability > 1) {
					// Shows wear of the top unit: with durability 4, count 6 gives (5 % 4) + 1 =
					// 2, 50% and yellow, while count 8 gives 4, a full unit, and hides the bar.
					int count = (item.count-1)%durability + 1;
					float pct = (float)count/durability;
					durabilityBar.SetActive(count < durability);
					filledBar.fillAmount = pct;
					if(pct > 0.6f) filledBar.color = Color.green;
					else if(pct > 0.3f) filledBar.color = Color.yellow;
					else filledBar.color = Color.red;
				}
				else {
					durabilityBar.SetActive(false);
				}
			}
			else {
				durabilityBar.SetActive(false);
				if (countLabel != null)
				{
					countLabel.gameObject.SetActive(false);
				}
			}
		}
		
		if (countLabel != null)
		{
			if (item != null)
			{
				int count = item.stackCount;
				
				if (count > 1)
				{
					countLabel.text = count.ToString();
					countLabel.gameObject.SetActive(true);
				}
				else
				{
					if( count <= 0) {
						Debug.LogWarning("ITEM SLOT: Count = " + count);

					}
					countLabel.text = string.Empty;
					countLabel.gameObject.SetActive(false);
				}
			}
			else
			{
				countLabel.gameObject.SetActive(false);
			}
		}

	}
}

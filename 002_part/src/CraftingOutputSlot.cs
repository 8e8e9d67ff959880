/*
 * Shows and produces the result of a crafting grid. Grid items are read from craftSlots into a
 * maxRow×maxCol array, optionally swapped for Energy, wrapped in a Recipe and matched by
 * recipeManager. observedItem shows the match's result and refreshes whenever a grid slot changes.
 * A click crafts once into the inventory through inventoryCollector, holding repeats with growing
 * batches, and dragging crafts one batch onto the cursor. The slot never accepts or gives up items
 * through ordinary slot transfers.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("NGUI/Examples/Crafting Output Slot")]
public class CraftingOutputSlot : UIItemSlot
{
    public bool debug = false;

    public ItemStorage craftSlots;
	public int maxRow = 2;
	public int maxCol = 2;
    public RecipeManager recipeManager;
    public InventoryCollector inventoryCollector;

    public UICamera.MouseOrTouch pressTouch;

	public bool requireEnergy;

	/// <summary>
	/// Slots are read row by row. With 2×2, indexes 0 and 1 fill row 0 and indexes 2 and 3 fill row
	/// 1, so craftSlots needs at least maxRow*maxCol slots. Stacks with a count of zero or less are
	/// treated as empty.
	/// </summary>
	protected InvGameItem[,] GetItemArray(){
		InvGameItem[,] t;
		t = new InvGameItem[maxRow, maxCol];
		int index = 0;
		for (int row = 0; row < maxRow; row++)
		{
			for (int col = 0; col < maxCol; col++)
			{
				t[row,col] = craftSlots[index++].item;
                if(t[row,col] != null && t[row,col].count <= 0)
                    t[row, col] = null;
			}
		}
		return t;
	}
    public override void OnPress(bool pressed)
    {
        base.OnPress(pressed);
        // The touch is stored so AutoCraft can check that the press is still held on this slot.
        pressTouch = UICamera.currentTouch;
        if (pressed)
            StartCoroutine(AutoCraft());
    }
    /// <summary>
    /// After a 1-second hold, crafts every 0.3 seconds while the press lasts. Every 7 crafts the
    /// batch doubles: seven crafts of 1, then seven of 2, then of 4, and so on. The loop stops at
    /// the first failed craft.
    /// </summary>
    IEnumerator AutoCraft()
    {
        yield return new WaitForSeconds(1f);
        int craftCount = 1;
        int loopCount = 7;
        while (pressTouch.current == this.gameObject && pressTouch.pressed)
        {
            if (!DoCraft(craftCount))
                yield break;

            loopCount--;
            if (loopCount == 0)
            {
                loopCount = 7;
                craftCount <<= 1;
            }

            yield return new WaitForSeconds(0.3f);
        }
    }
    public override void OnClick()
    {
        DoCraft(1);
    }
	/// <summary>
	/// An item still in hand when the drag is cancelled is sent to the object tagged "Tools"
	/// through OnDrop, and the drag is then cleared.
	/// </summary>
	public override void OnCancelDrag() {
		if (mDraggedItem == null) return;
		GameObject.FindGameObjectWithTag("Tools").SendMessage("OnDrop", this.gameObject);
		ClearDrag();
	}
	/// <summary>
	/// Matches the grid, consumes ingredients through the recipe and returns a new stack of
	/// result.count times the number Consume returns. For example, a count of 4 with a return of 1
	/// gives a stack of 4. Returns null when no recipe matches.
	/// </summary>
	protected virtual InvGameItem Craft(int count)
	{
		InvGameItem[,] l;
		l = GetItemArray ();
		ConvertToEnergy (l);
		Recipe r;
		r = new Recipe (l);
        if (debug)
        {
            if (r != null && r.result != null)
                Debug.Log("The input recipe is " + r.result.name);
            else
                Debug.Log("The input recipe is null");
        }
        IRecipe br = recipeManager.search(r);
        if (br == null)
            return null;

        InvGameItem result = br.result;
        // Unlike DoCraft, the count here is not clamped by MaxCraft, and inventory room is not
        // checked.
        int maxCraftable = br.Consume(r, count);

        InvGameItem produced;
        produced = InvDatabase.CreateItem(result.name, result.data, result.count * maxCraftable);
        Analytics.LogEvent("Craft", "item:" + result.name, "custom:" + r.custom);
        return produced;
	}

    /// <summary>
    /// Craft item and update inventory
    /// </summary>
    public bool DoCraft(int count)
    {
        // Returns false, consuming nothing, when no recipe matches, when MaxCraft allows zero, or
        // when the collector cannot take one result stack. Otherwise count is clamped first. For
        // example, a request of 8 with a MaxCraft of 5 consumes for 5, and the collected amount is
        // result.count times Consume's return.
        InvGameItem[,] craftItems;
        craftItems = GetItemArray();
        ConvertToEnergy(craftItems);
        Recipe r;
        r = new Recipe(craftItems);
        if (debug)
        {
            Debug.Log("The input recipe is " + r.ToString());
        }
        IRecipe recipe = recipeManager.search(r);
        if (recipe == null)
            return false;

        InvGameItem result = recipe.result;
        int maxCraftable = recipe.MaxCraft(r);
        count = Mathf.Min(maxCraftable, count);
        // The room check uses a single result stack's count.
        if (count > 0 && inventoryCollector.CanCollect(result.name, result.data, result.count))
            inventoryCollector.Collect(result.name, result.data, result.count * recipe.Consume(r, count));
        else
            return false;

        Analytics.LogEvent("Craft", "item:" + result.name, "custom:" + r.custom);
        return true;
    }

	/// <summary>
	/// With requireEnergy set, any item whose base item has energy above zero is replaced by a
	/// single Energy item, so recipes match Energy instead of the specific item. The array is
	/// changed in place.
	/// </summary>
	protected void ConvertToEnergy(InvGameItem[,] craftItems){
		if( requireEnergy){
			for(int i=0;i<craftItems.GetLength(0);i++){
				for(int j=0;j<craftItems.GetLength(1);j++){
					InvGameItem item = craftItems[i,j];
					if(item != null && item.baseItem.energy>0){
						craftItems[i,j] = InvDatabase.CreateItem("Energy",0,1);
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs the same grid-to-recipe steps as Craft and DoCraft but consumes nothing. Returns null
	/// when nothing matches.
	/// </summary>
	public virtual IRecipe getRecipe(){
		InvGameItem[,] craftItems = GetItemArray();
		ConvertToEnergy (craftItems);
		Recipe r = new Recipe(craftItems);
        if (debug)
        {
            string input = "CRAFTING: items = ";
            foreach (InvGameItem item in craftItems)
            {
                if (item != null)
                    input += item.name + " ; ";
            }
            Debug.Log(input);
            Debug.Log(r.ToString());
        }
        return recipeManager.search(r);
	}
    /// <summary>
    /// Starting a drag crafts one batch immediately and puts it on the cursor as the dragged item.
    /// When no recipe matches, the dragged item is null. The method does nothing if a drag is
    /// already in progress.
    /// </summary>
    public override void OnDrag(Vector2 delta)
    {
		if (mDraggedItem != null) return;
		InvGameItem item = Craft(1);
        longHoldEnabled = false;
        mDraggedItem = item;
        dragOrigin = this;
        dragTouch = UICamera.currentTouch;

        NGUITools.PlaySound(grabSound);
        UpdateCursor();
    }
	/// <summary>
	/// The empty bodies of DragHalf and DropAll keep the base behaviour from running for this slot.
	/// </summary>
	public override void DragHalf() {
	}

	/// <summary>
	/// Recomputed from the grid on every read, so the slot always reflects the current layout, or
	/// null when nothing matches.
	/// </summary>
	public override InvGameItem observedItem {
		get {
            IRecipe recipe = getRecipe();
            if (debug)
            {
                Debug.Log("Matched recipe " + (recipe == null ? "null" : recipe.name));
            }
            return recipe == null ? null : recipe.result;
        }
	}

	/// <summary>
	/// Returns the offered item unchanged and keeps nothing.
	/// </summary>
	public override InvGameItem Replace (InvGameItem item){
		return item;
	}

	public override void DropAll (UIItemSlot go){

	}
    /// <summary>
    /// Subscribes to every grid slot's OnItemChange so the shown result follows any input change,
    /// then draws the initial state.
    /// </summary>
    public override void Start()
    {
        base.Start();

        for (int i = 0; i < craftSlots.size; i++)
        {
            craftSlots[i].OnItemChange += OnTableChanged;
        }
        UpdateItem();
    }

    public void OnTableChanged(ItemSlot slot)
    {
        InvGameItem i = slot.item;
        if (debug)
        {
            Debug.Log("Item changed " + (i == null ? string.Empty : i.baseItem.name));
        }
        UpdateItem();
    }
	/// <summary>
	/// With both CanAccept and CanTake false, items leave only by clicking, holding or dragging to
	/// craft.
	/// </summary>
	public override bool CanAccept(InvGameItem item) {
		return false;
	}

	public override bool CanTake(InvGameItem item) {
		return false;
	}

    /// <summary>
    /// Refreshes so the shown result matches the grid whenever the slot is enabled again.
    /// </summary>
    public void OnEnable()
    {
        UpdateItem();
    }
}

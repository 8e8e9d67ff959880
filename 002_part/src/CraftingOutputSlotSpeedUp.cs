/*
 * Crafts a grid's product over real time. Each batch takes the recipe's minutes, and finished
 * batches pile up in the slot. Buying a speed-up completes every craft the ingredients and fuel
 * allow. OnEnable restores the pending item and start time from storage for the static location
 * and catches up on batches that ended while the slot was closed. getRecipe starts, keeps or stops
 * the timer when the grid changes, and OnComplete crafts each batch as it ends. While a batch
 * runs, its count is already in available, so every pick-up path subtracts recipeCount and leaves
 * that batch behind.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Blocksters.MathLib;
using Blocksters.Terrain;

public class CraftingOutputSlotSpeedUp : CraftingOutputSlot {
	public PurchaseSpeedUp	speedUp;		// Speed Up button underneath the slot
	public FurnaceItemStorage	storage;	// Storage for start time, output item (and level data)
	public UITimedFill		timedFill;
	public UICraftingSlotTimed	timedSlot;
			DateTime	startTime;		// Time that crafting was started (reset to now on picking up product)
			DateTime	finalTime;		// Time that 1 crafted recipe will be complete
			DateTime	maxCraftTime;	// Max time that crafting can generate, or the current time when speed up is complete
			int 		maxCraftAmount;	// Maximum amount of crafted product that can be produced, given available ingredients (may be less if not enough fuel, etc.)
			/// <summary>
			/// Grid recipe as last found by getRecipe; it is null when the grid cannot craft even
			/// once.
			/// </summary>
			Recipe		currentRecipe;
			int 		recipeCount;	// The amount of product produced by a single recipe craft
			InvGameItem		available;		// What the next item is that can be picked up
			/// <summary>
			/// True when finished product beyond the running batch exists; every pick-up handler
			/// checks it.
			/// </summary>
			bool			canPickUp;
			/// <summary>
			/// False while OnEnable rebuilds state, so getRecipe returns early and OnComplete does
			/// not lower maxCraftAmount.
			/// </summary>
			bool			didInit;

	/// <summary>
	/// Static, so all slots share it as the key for storage, notifications and map entries.
	/// </summary>
	public static Vector3i	location;
	/// <summary>
	/// OnEnable binds these to the furnace or cauldron versions by matching this slot against
	/// MasterDatabase's output slots; being static, they follow the last slot enabled.
	/// </summary>
	private static Action<Vector3i,Notify.DelayedMessage>	AddLocation;
	private static Action<Vector3i>	RemoveLocation;
	private static Action	AddCraftTime;
	private static Action	RemoveCraftTime;

	/// <summary>
	/// Loads this location through OnEnable. With a fuel slot, the last loot list entry loses one
	/// from its count and storage is saved. When something is pending, this location's notification
	/// is removed and storage gets a copy of the item without the running batch, together with its
	/// start time.
	/// </summary>
	public void CalculateDrop() {
		OnEnable();
		if (timedSlot != null) {
			LootItem last = new LootItem();
			int ind = storage.lootList.Count - 1;
			if(ind >= 0) {
				LootItem lastLootItem = storage.lootList[ind];
				last.name  = lastLootItem.name;
				last.data  = lastLootItem.data;
				last.count = lastLootItem.count - 1;
				
				storage.lootList[ind] = last;
				storage.Save();
			}
		}
		
		if(available != null) {
			CalculateMaxCraftTime();
			RemoveCraftTime();
			var item = InvDatabase.CreateItem(available);
			if(speedUp.enabled) {
				item.count -= recipeCount;
			}
			storage.output = item;
			storage.start  = startTime;
		}
	}
	
	/// <summary>
	/// Reloads the location through OnEnable and, if anything is pending, schedules its
	/// notification again.
	/// </summary>
	public void CalculateNotification() {
		OnEnable();
		if(available != null) {
			PostNotification();
		}
	}
	
	/// <summary>
	/// Rebuilds slot state for the current location. If the grid recipe still makes the stored
	/// item, the stored start time is kept and the batch ends that many recipe minutes later.
	/// </summary>
	public void OnEnable()
	{
		storage.LoadData(location);
		Notify.location = location;
		if(this == MasterDatabase.instance.furnaceOutput) {
			AddLocation = MasterDatabase.instance.AddFurnace;
			RemoveLocation = MasterDatabase.instance.RemoveFurnace;
			AddCraftTime = AddCraftTimeFurnace;
			RemoveCraftTime = RemoveCraftTimeFurnace;			
		} else if(this == MasterDatabase.instance.cauldronOutput) {
			AddLocation = MasterDatabase.instance.AddCauldron;
			RemoveLocation = MasterDatabase.instance.RemoveCauldron;
			AddCraftTime = AddCraftTimeCauldron;
			RemoveCraftTime = RemoveCraftTimeCauldron;
		}
		maxCraftTime = DateTime.Now;
		maxCraftAmount = 0;
		didInit = false;
		// CalculateDrop and CalculateNotification run this too: a handler is added once, however often.
		speedUp.OnPurchase -= OnPurchase;
		speedUp.OnPurchase += OnPurchase;
		timedFill.OnComplete -= OnComplete;
		timedFill.OnComplete += OnComplete;
		available = storage.output;
		currentRecipe = base.getRecipe() as Recipe;
		if(currentRecipe != null && available != null && currentRecipe.result.baseItemID == available.baseItemID) {
			recipeCount = currentRecipe.result.count;
			startTime = storage.start;
			finalTime = storage.start.AddMinutes(currentRecipe.minutes);
			timedFill.startTime = startTime;
			timedFill.finalTime = finalTime;
			CalculateMaxCraftTime();
			speedUp.displayTime.finalTime = maxCraftTime;
			Debug.Log ("CRAFTING: Start = " + startTime + " ; Final = " + finalTime + " ; Now = " + DateTime.Now+ " ; Count = " + recipeCount);
			// Example: a 5 minute recipe started 12 minutes ago ended 7 minutes ago. If the grid
			// still allows it, OnComplete crafts two batches and leaves a third running until 3
			// minutes from now.
			if (finalTime < DateTime.Now) {
				if (!speedUp.enabled) {
					speedUp.enabled = true;
				}
				OnComplete ();
			} else if(!speedUp.enabled) {
				speedUp.enabled = true;
			}
		}
		if(available != null) {
			// Example: count 6 with recipeCount 2 holds finished product, so pickup opens; with no
			// batch running, pickup opens for any count.
			if(available.count > recipeCount || !speedUp.enabled) {
				Debug.Log ("CRAFTING: Enabling pickup");
				canPickUp = true;
			}
		}
		didInit = true;
		UpdateItem();
	}

	/// <summary>
	/// Hands the pending item and start time back to storage and detaches the handlers that
	/// OnEnable added.
	/// </summary>
	void OnDisable() {
		canPickUp = false;
		speedUp.OnPurchase -= OnPurchase;
		timedFill.OnComplete -= OnComplete;
		storage.output = available;
		storage.start = startTime;
	}
	
	/// <summary>
	/// Counts how many more crafts the grid allows and when they end. With a fuel slot, burn time
	/// divided by recipe minutes caps it, and so does each non-Energy cell's count divided by what
	/// the recipe needs, all floored. Example: 10 burn minutes and a 3 minute recipe give 3, and a
	/// cell holding 5 where 2 are needed gives 2, so maxCraftTime is startTime plus 6 minutes. The
	/// end counts from the running batch's start, not from now.
	/// </summary>
	void CalculateMaxCraftTime() {
		var items = GetItemArray();
		ConvertToEnergy(items);
		Recipe recipe = new Recipe(items);
		IRecipe irecipe = recipeManager.search(recipe);

		if(irecipe != null) { // a recipe was found
			double calcTime;
			if(timedSlot != null) {
				calcTime = timedSlot.TotalBurnTime;
				if(calcTime > 0.0) {
					var rec = irecipe as Recipe;
					int maxAmount = (int) (calcTime / rec.minutes);
					maxCraftAmount = maxAmount;
					if(maxAmount > 0) {
						for(int i=0; i<rec.ingredients.GetLength(0); i++) {
							for(int j=0; j<rec.ingredients.GetLength(1); j++) {
								// recItem comes from the grid and myItem from the matched recipe.
								InvGameItem recItem = recipe.ingredients[i,j];
								InvGameItem myItem  =    rec.ingredients[i,j];
								if(myItem != null && myItem.name != "Energy") {
									int ratio = recItem.count / myItem.count;
									maxCraftAmount = Mathf.Min(maxCraftAmount, ratio);
									Debug.Log ("CRAFTING: maxCraftAmount = " + ratio);
								}
							}
						}
					}
				}
			} else {
				maxCraftAmount = irecipe.MaxCraft(recipe);
			}
			calcTime = (irecipe as Recipe).minutes * maxCraftAmount;
			if(maxCraftAmount > 0) {
				maxCraftTime = startTime.AddMinutes(calcTime);
			} else {
				maxCraftTime = DateTime.Now;
			}
			Debug.Log("CRAFTING: maxAmount = " + maxCraftAmount + " ; minutes = " + calcTime);
			speedUp.displayTime.finalTime = maxCraftTime;
		} else {
			maxCraftTime = DateTime.Now;
		}
	}
	
	/// <summary>
	/// Drops this location's old notification first, then schedules one for maxCraftTime announcing
	/// maxCraftAmount times recipeCount items and stores the latest end time for the world. When
	/// nothing is left to craft, the location is removed instead.
	/// </summary>
	void PostNotification() {
		RemoveCraftTime();
		CalculateMaxCraftTime();
		if(maxCraftTime > DateTime.Now) {
			Notify.DelayedMessage this_message = 
				Notify.DelayedNotification(maxCraftTime, "Finished crafting...\n"+(maxCraftAmount*recipeCount)+"x "+available.name+"\nLocation: "+Notify.location.ToString(), Color.green, 5);
			AddLocation(location, this_message);
			AddCraftTime();
		} else {
			RemoveLocation(location);
		}
	}
	
	/// <summary>
	/// Returns the latest Notify.message key whose value is among the given messages. Messages not
	/// found there are skipped, and DateTime.MinValue comes back when none match.
	/// </summary>
	DateTime FindFinalTime(Dictionary<Vector3i,Notify.DelayedMessage>.ValueCollection messages) {
		DateTime result = DateTime.MinValue;
		int idx;
		foreach(Notify.DelayedMessage msg in messages) {
			idx = Notify.message.IndexOfValue(msg);
			if(idx >= 0 && idx < Notify.message.Count) {
				var item = Notify.message.ElementAt(Notify.message.IndexOfValue(msg));
				if(item.Key > result) {
					result = item.Key;
				}
			}
		}
		return result;
	}
	
	/// <summary>
	/// Runs in PostNotification right after AddLocation, so the stored time takes the new message
	/// into account.
	/// </summary>
	void AddCraftTimeFurnace() {
		DateTime time = FindFinalTime(MasterDatabase.furnaceLocation.Values);
		Debug.Log ("CRAFTING: Notification; "+WorldManager.loadedWorldName+" Furnace; Final = " + time);
		PlayerPrefs.SetString(WorldManager.loadedWorldName+"Furnace", time.ToString());
	}
	
	/// <summary>
	/// Removes this location's furnace notification and entry, then stores the latest remaining end
	/// time for the world, or deletes the key when no furnace entry is left.
	/// </summary>
	void RemoveCraftTimeFurnace() {
		Notify.DelayedMessage this_message;
		if(MasterDatabase.furnaceLocation.TryGetValue(location, out this_message)) {
			Notify.RemoveDelayedNotification(this_message);
			MasterDatabase.furnaceLocation.Remove(location);
		}
		if(MasterDatabase.furnaceLocation.Count > 0) {
			DateTime time = FindFinalTime(MasterDatabase.furnaceLocation.Values);
			Debug.Log ("CRAFTING: Notification; "+WorldManager.loadedWorldName+" Furnace; Final = " + time);
			PlayerPrefs.SetString(WorldManager.loadedWorldName+"Furnace", time.ToString());
		} else {
			PlayerPrefs.DeleteKey(WorldManager.loadedWorldName+"Furnace");
		}
	}
	
	void AddCraftTimeCauldron() {
		DateTime time = FindFinalTime(MasterDatabase.cauldronLocation.Values);
		Debug.Log ("CRAFTING: Notification; "+WorldManager.loadedWorldName+" Cauldron; Final = " + time);
		PlayerPrefs.SetString(WorldManager.loadedWorldName+"Cauldron", time.ToString());
	}
	
	/// <summary>
	/// Cauldron counterpart of RemoveCraftTimeFurnace, using cauldronLocation and the Cauldron key.
	/// </summary>
	void RemoveCraftTimeCauldron() {
		Notify.DelayedMessage this_message;
		if(MasterDatabase.cauldronLocation.TryGetValue(location, out this_message)) {
			Notify.RemoveDelayedNotification(this_message);
			MasterDatabase.cauldronLocation.Remove(location);
		}
		if(MasterDatabase.cauldronLocation.Count > 0) {
			DateTime time = FindFinalTime(MasterDatabase.cauldronLocation.Values);
			Debug.Log ("CRAFTING: Notification; "+WorldManager.loadedWorldName+" Cauldron; Final = " + time);
			PlayerPrefs.SetString(WorldManager.loadedWorldName+"Cauldron", time.ToString());
		} else {
			PlayerPrefs.DeleteKey(WorldManager.loadedWorldName+"Cauldron");
		}
	}
	
	public override InvGameItem observedItem
	{
		get
		{
			return available;
		}
	}
	
	public override void UpdateItem()
	{
		getRecipe();
		base.UpdateItem();
	}
	
	/// <summary>
	/// Keeps the timer and pending item in step with the grid. A recipe that cannot craft even once
	/// counts as none. For the same product, a running batch only refreshes its notification;
	/// otherwise the next batch is counted ahead and timing starts now. For a different product, a
	/// running batch is taken back and UpdateItem re-enters with the timer stopped, and the new
	/// recipe waits until finished product is collected. With no recipe, the running batch is taken
	/// back, or the item is cleared when that batch was all it held.
	/// </summary>
	public override IRecipe getRecipe()
	{
		currentRecipe = base.getRecipe() as Recipe;
		if(currentRecipe != null) {
			(recipeManager as RecipeExperimentManager).recipeVariant.TryGetValue(currentRecipe, out speedUp.variant);
		}
		if(!didInit) {
			return currentRecipe;
		}
		if(currentRecipe != null) {
			CalculateMaxCraftTime();
			if(maxCraftAmount <= 0) {
				currentRecipe = null;
			}
		}
		if(currentRecipe != null) {  // a recipe was found
			if(available != null) {
				if(currentRecipe.result.baseItemID == available.baseItemID) { // same type of item as final
					if(speedUp.enabled) {
						PostNotification();
						return currentRecipe;
					} else {
						available.count += recipeCount;
					}
				} else { // recipe differs from currently available result
					Debug.Log ("CRAFTING: Recipe differs from currently available item");
					if(speedUp.enabled) {
						available.count -= recipeCount;
						if(available.count == 0) {
							available = null;
						}
						speedUp.enabled = false;
						timedFill.enabled = false;
						RemoveLocation(location);
						UpdateItem();
						return currentRecipe;
					} else {
						return currentRecipe;
					}
				}
			} else {
				// Example: with nothing pending and a recipe making 4 in 5 minutes, the pending
				// count becomes 4 and the batch ends 5 minutes from now.
				available = currentRecipe.result;
			}
			if(!speedUp.enabled) {
				recipeCount = currentRecipe.result.count;
				speedUp.costPerMinute = currentRecipe.cost;
				DateTime now = DateTime.Now;
				startTime = now;
				finalTime = now.AddMinutes(currentRecipe.minutes);
				timedFill.startTime = startTime;
				timedFill.finalTime = finalTime;
				Debug.Log ("CRAFTING: Creating "+currentRecipe.result.name+" x" +currentRecipe.result.count+" ; Timed = "+currentRecipe.minutes+" ; Cost = " + currentRecipe.cost + " ; Start = " + startTime + " ; Final = "+finalTime);
				speedUp.enabled = true;
				timedFill.enabled = true;
				PostNotification();
			}
		} else {  // recipe not found
			if(speedUp.enabled && available != null) {
				if(!canPickUp) {
					Debug.Log ("CRAFTING: Setting item to (null)");
					available = null;
				} else {
					Debug.Log ("CRAFTING: Stop building");
					available.count -= recipeCount;
				}
			}
			speedUp.enabled = false;
			timedFill.enabled = false;
			PostNotification();
		}
		
		return currentRecipe;
	}
	
	/// <summary>
	/// Lifts half the finished product. Example: with count 9 and a running batch of 2, 7 are
	/// finished, the shift halves that to 3, and 6 stay. A single finished item is taken whole.
	/// </summary>
	public override void DragHalf()
	{
		InvGameItem item = InvDatabase.CreateItem(available);
		int count = available.count;
		if(speedUp.enabled) {
			count -= recipeCount;
		}
		if (count > 1) count >>= 1;
		item.count = count;
		longHoldEnabled = false;
		UIItemSlot.mDraggedItem = item;
		UIItemSlot.dragOrigin = this;
		UIItemSlot.dragTouch = UICamera.currentTouch;
		NGUITools.PlaySound(grabSound);
		UpdateCursor();
		available.count -= count;
		if(available.count == 0) {
			available = null;
		}
		// Once only the running batch remains, pickups stay blocked until OnComplete finishes it.
		if(available != null && available.count <= recipeCount && speedUp.enabled) {
			canPickUp = false;
		}
		UpdateItem();
	}

	public override void DragOne()
	{
		if(!canPickUp) {
			return;
		}
		Debug.Log ("CRAFTING: Pickup One");
		longHoldEnabled = false;
		UIItemSlot.mDraggedItem = InvDatabase.CreateItem(available.baseItem, available.data, 1);
		UIItemSlot.dragOrigin = this;
		UIItemSlot.dragTouch = UICamera.currentTouch;
		NGUITools.PlaySound(grabSound);
		UpdateCursor();
		available.count--;
		if(available.count == 0) {
			available = null;
		}
		if(available != null && available.count <= recipeCount && speedUp.enabled) {
			canPickUp = false;
		}
		UpdateItem();
	}
	
	/// <summary>
	/// Lifts every finished item. Example: 8 pending with a batch of 2 running puts 6 on the
	/// cursor.
	/// </summary>
	public override void GrabAll()
	{
		if(canPickUp) {
			NGUITools.PlaySound(placeSound);
			if(UIItemSlot.mDraggedItem != null) return;
			int count = available.count;
			if(speedUp.enabled) {
				count -= recipeCount;
			}
			longHoldEnabled = false;
			UIItemSlot.mDraggedItem = InvDatabase.CreateItem(available.baseItem, available.data, count);
			UIItemSlot.dragOrigin = this;
			UIItemSlot.dragTouch = UICamera.currentTouch;
			NGUITools.PlaySound(grabSound);
			UpdateCursor();
			available.count -= count;
			if(available.count == 0) {
				available = null;
			}
			canPickUp = false;
			UpdateItem();
		}
	}
	
	/// <summary>
	/// A press on a non-empty slot while nothing is dragged starts LongHold; any other press or
	/// release stops it, and a release also resets the drag total used by OnDrag.
	/// </summary>
	public override void OnPress (bool pressed)
	{
		if (!pressed)
		{
			totalDrag = 0f;
		}
		
		if (ControllerCheck.hasController)
		{
			UICustomCursor.SetPosition(gameObject);
		}

		if (pressed && (UIItemSlot.mDraggedItem == null && available != null))
		{
			UIItemSlot.dragTouch = UICamera.currentTouch;
			UIItemSlot.dragOrigin = this;
			StartCoroutine("LongHold");
		}
		else
		{
			StopCoroutine("LongHold");
		}
		
		if (!pressed && UIItemSlot.dragTouch == UICamera.currentTouch)
		{
			UIItemSlot.dragTouch = null;
		}
	}
	
	/// <summary>
	/// Acts only while pickup is open and nothing is dragged. Each listed negative touch ID maps to
	/// one pick-up action. Any other ID falls back to modifier keys: left Shift takes half, left
	/// Control takes all, and otherwise the product goes to the inventory.
	/// </summary>
	public override void OnClick()
	{
		if(canPickUp) {
			if (UIItemSlot.mDraggedItem != null) return;
			if (UICamera.currentTouchID < 0) Debug.Log("clicked button " + UICamera.currentTouchID);
			if (UICamera.currentTouchID == -105) OnLeftClick();
			else if (UICamera.currentTouchID == -104 || UICamera.currentTouchID == -106 || UICamera.currentTouchID == -2) GrabAll();
			else if (UICamera.currentTouchID == -103 || UICamera.currentTouchID == -3) DragHalf();
			else if (UICamera.currentTouchID == -101) DragOne();
			else if (UICamera.currentTouchID == -102) {}	// middle button click on a PC - do nothing
			else
			{
				if(Input.GetKey(KeyCode.LeftShift))
				{
					DragHalf();
				}
				else if(Input.GetKey(KeyCode.LeftControl))
				{
					GrabAll();
				}
				else
				{
					OnLeftClick();
				}
			}
		}
	}
	
	/// <summary>
	/// Moves all finished product into the inventory; if the collector cannot take that amount,
	/// nothing changes.
	/// </summary>
	public override void OnLeftClick()
	{
		if(available != null) {
			int count = available.count;
			if(speedUp.enabled) {
				count -= recipeCount;
			}
			if(inventoryCollector.CanCollect(available.name, available.data, count)) {
				inventoryCollector.Collect(available.name, available.data, count);
				available.count -= count;
				if(available.count == 0) {
					available = null;
				}
				canPickUp = false;
				UpdateItem();
			}
		}
	}
	
	
	/// <summary>
	/// A drag acts once squared movement adds up to 200. It then lifts one finished item, and does
	/// nothing while only the running batch exists.
	/// </summary>
	public override void OnDrag (Vector2 delta)
	{
		if(canPickUp) {
			totalDrag += delta.sqrMagnitude;
			if(totalDrag < 200f) return;
			if (UIItemSlot.mDraggedItem != null) return;
			int count = available.count;
			if(speedUp.enabled) {
				count -= recipeCount;
			}
			if(count <= 0) return;
			count = 1;
			longHoldEnabled = false;
			UIItemSlot.mDraggedItem = InvDatabase.CreateItem(available.baseItem, available.data, count);
			UIItemSlot.dragOrigin = this;
			UIItemSlot.dragTouch = UICamera.currentTouch;
			NGUITools.PlaySound(grabSound);
			UpdateCursor();
			available.count -= count;
			if(available.count == 0) {
				available = null;
			}
			if(available != null && available.count <= recipeCount && speedUp.enabled) {
				canPickUp = false;
			}
			UpdateItem();
		}
	}

	/// <summary>
	/// Finishes each batch whose end has passed while the grid still yields the same product. Each
	/// turn consumes one craft, counts the next batch ahead and starts it at the previous end
	/// rather than now, so time spent away still counts. When no further craft is possible, the
	/// timers stop and the location is removed.
	/// </summary>
	void OnComplete()
	{
		if(available == null || maxCraftAmount <= 0) {
			return;
		}

		IRecipe nextRecipe = base.getRecipe();
		if(nextRecipe == null || nextRecipe.result.baseItemID != currentRecipe.result.baseItemID) { // if there is no next recipe, or the next recipe will create a different item, don't process
			return;
		}

			while(nextRecipe != null && finalTime < DateTime.Now) {
				Debug.Log ("CRAFTING: Completed " + available.name);
				canPickUp = true;
				Craft(1);
				if(didInit) {
					maxCraftAmount--;
				}
				available.count += recipeCount;
				nextRecipe = base.getRecipe();
				if(nextRecipe != null) {
					Debug.Log ("CRAFTING: Creating another " + available.name);
					Recipe myRecipe = nextRecipe as Recipe;
					speedUp.costPerMinute = myRecipe.cost;
					startTime = finalTime;
					finalTime = startTime.AddMinutes(myRecipe.minutes);
					timedFill.startTime = startTime;
					timedFill.finalTime = finalTime;
				} else {
					Debug.Log ("CRAFTING: Cannot create another");
					// The batch counted ahead above is not made: the grid's change took it away again (getRecipe), except
					// before didInit (OnEnable, after the player was away), when getRecipe returns first.
					if(!didInit) available.count -= recipeCount;
					speedUp.enabled = false;
					timedFill.enabled = false;
					RemoveLocation(location);
				}
			}
			UpdateItem();
	}
	
	/// <summary>
	/// Completes all remaining crafts at once. Example: recipeCount 2 and maxCraftAmount 3 consume
	/// three crafts and add 6. UpdateItem then has getRecipe recompute what the grid can still
	/// make.
	/// </summary>
	void OnPurchase()
	{
		RemoveCraftTime ();
		timedFill.enabled = false;
		
		int recipeCnt = this.recipeCount*this.maxCraftAmount;
		Debug.Log("CRAFTING: Purchased " + recipeCnt + "x " + available.name);
		canPickUp = true;
		Craft (maxCraftAmount);
		available.count += recipeCnt;
		maxCraftAmount = 0;
		UpdateItem();
	}
	
	/// <summary>
	/// Consumes count crafts of the grid's recipe, plus count times its minutes of fuel when there
	/// is a fuel slot. Returns the pending item itself, or null when the grid holds no recipe.
	/// </summary>
	protected override InvGameItem Craft(int count)
	{
		var items = GetItemArray();
		ConvertToEnergy(items);
		Recipe recipe = new Recipe(items);
		IRecipe irecipe = recipeManager.search (recipe);
		if(irecipe == null) {
			return null;
		}
		if(timedSlot != null) {
			timedSlot.ConsumeEnergy(count * (irecipe as Recipe).minutes);
		}
		irecipe.Consume(recipe, count);
		return available;
	}
}

// The PlayingMobile scene's bag window and quick slots: the hub's inventory window (inventoryGameObject) holds its panels,
// so that each shows only while the window is open; the bag (invInventory) shows the player's bag slots, the chest panel
// (invChest) a chest's, the tool panel (invPlayerTool) the info slot and the description it gives, the tabs
// (invPlayerTabs) switch between the equipment slots (invPlayerSlots) and the player's crafting grid (invCraftPlayer).
// The jobs of other windows fill their own panel (invCrafting, invCraftPlayer, invCraftTable, invFurnace, invCauldron,
// invAnvil, invColoringBlock, invPetInventory, invPetStorage, invItemStore). The quick slots choose the item in hand, as
// do the HUD's three bag slots (Quick Slot 5/6/7), and the cursor shows what a tap picked up.
using System.Collections.Generic;
using UnityEngine;

public static partial class PlayScene
{
	static void BuildBag(Inventory hub, InventoryCollector collector, ChestStorage chest)
	{
		GameObject gui = hub.gameObject;
		foreach (GameObject panel in new[] { hub.invPlayerSlots, hub.invPlayerTabs, hub.invInventory, hub.invPlayerTool, hub.invCrafting,
			hub.invCraftPlayer, hub.invCraftTable, hub.invFurnace, hub.invCauldron, hub.invAnvil, hub.invColoringBlock, hub.invChest,
			hub.invPetInventory, hub.invPetStorage, hub.invItemStore })
			panel.transform.parent = hub.inventoryGameObject.transform;
		MenuScene.Button(hub.hud, "Inventory", "Inventory", gui, "ShowInventory");
		var cursor = MenuScene.Child(gui, "Cursor").AddComponent<UICursor>();
		MenuScene.Child(cursor.gameObject, "Icon").AddComponent<UISprite>();
		MenuScene.Child(cursor.gameObject, "Name").AddComponent<UILabel>();

		// The tabs: the equipment or the crafting grid beside the bag.
		hub.invPlayerSlots.SetActive(true);
		hub.invTabs = new GameObject[2];
		string[] tabs = { "Equipment", "Crafting" };
		GameObject[] targets = { hub.invPlayerSlots, hub.invCraftPlayer };
		for (int i = 0; i < tabs.Length; i++)
		{
			GameObject tab = MenuScene.Child(hub.invPlayerTabs, tabs[i]);
			MenuScene.Label(tab, "Label", tabs[i]);
			tab.AddComponent<BoxCollider>();
			var check = tab.AddComponent<UICheckbox>();
			check.radioButtonRoot = hub.invPlayerTabs.transform;
			check.startsChecked = i == 0;
			tab.AddComponent<UICheckboxControlledObject>().target = targets[i];
			hub.invTabs[i] = tab;
		}

		// The bag: the storage's slots after the four old quick slots; the chest's window: the chest's slots.
		ItemStorage bag = collector.storage[1];
		Slots(hub.invInventory, bag, 4);
		Slots(hub.invChest, chest, 0);
		// The bag's locked rows of five: the row that unlocks next shows (its purchase is the store's to add).
		hub.playerLockedRows = hub.invInventory.AddComponent<StorageLockedRows>();
		hub.playerLockedRows.storage = (InventoryStorage)bag;
		hub.playerLockedRows.storageRows = new StorageLockedRows.StorageRow[4];
		for (int i = 0; i < 4; i++)
			hub.playerLockedRows.storageRows[i] = new StorageLockedRows.StorageRow { row = MenuScene.Child(hub.invInventory, "Unlock Row " + (i + 2)), unlockSize = 9 + 5 * i };

		// The equipment: what is worn changes the player's attributes while worn; a tap puts it back in the bag.
		var worn = new List<UIPlayerPanelSlot>();
		foreach (InvBaseItem.Slot type in new[] { InvBaseItem.Slot.Hat, InvBaseItem.Slot.Shirt, InvBaseItem.Slot.Pants,
			InvBaseItem.Slot.Boots, InvBaseItem.Slot.Neck, InvBaseItem.Slot.Ring })
		{
			var slot = Slot<UIPlayerPanelSlot>(hub.invPlayerSlots, type.ToString(), type.ToString());
			slot.SlotType = type;
			slot.equip = collector.equipment;
			slot.inventory = collector;
			worn.Add(slot);
		}
		collector.playerPanelSlots = worn.ToArray();

		// The info slot: an item dropped or tapped on it is described.
		var info = Slot<UIInfoSlot>(hub.invPlayerTool, "Info", "Info");
		GameObject description = MenuScene.Child(hub.invPlayerTool, "Description");
		info.info = description.AddComponent<RecipeItemDescription>();
		info.info.collector = collector;
		info.info.panel = description;
		info.info.itemIcon = MenuScene.Child(description, "Icon").AddComponent<UISlicedSprite>();
		info.info.itemName = MenuScene.Label(description, "Name", "");
		info.info.itemDescription = MenuScene.Label(description, "Text", "");
		info.info.itemCost = MenuScene.Label(description, "Cost", "");
		info.info.purchaseButton = MenuScene.Child(description, "Buy");
		description.SetActive(false);
		// What falls through the windows (NGUI's fallThrough): a slot that keeps nothing, to which a slot closing with an item
		// picked up drops it (UIItemSlot.DiscardAll); it describes the item and puts it in that slot, or on the ground.
		var drop = MenuScene.Child(gui, "Drop").AddComponent<UIInfoSlot>();
		drop.info = info.info;
		UICamera.fallThrough = drop.gameObject;

		// The quick slots, on a bar as wide as the modifier's box (all ten fit): a tap, the Quick Slot Prev/Next keys or
		// the mouse wheel takes up a slot's item (UIEquip) and marks the slot.
		hub.quickSlotModifier.AddComponent<BoxCollider>().size = new Vector3(1000f, 100f, 1f);
		hub.quickslotTable = hub.quickSlotBar.AddComponent<UITable>();
		hub.quickSlots = new List<GameObject>();
		var selector = hub.quickSlotBar.AddComponent<UISlotSelector>();
		selector.inventory = hub;
		selector.slots = new UIItemSlot[10];
		for (int i = 0; i < 10; i++)
		{
			var slot = Slot<UIQuickStorageSlot>(hub.quickSlotBar, "Slot " + i);
			slot.transform.localPosition = new Vector3(45f * i - 200f, 0f, 0f);
			slot.GetComponent<BoxCollider>().size = new Vector3(40f, 40f, 1f);
			slot.storage = hub.quickSlotStorage;
			slot.SlotIndex = i;
			Equip(slot, collector.equipment);
			hub.quickSlots.Add(slot.gameObject);
			selector.slots[i] = slot;
		}

		// The HUD's bag slots: the bag's first three, which the Quick Slot 5, 6 and 7 keys take up.
		var hudBag = MenuScene.Child(hub.hud, "Bag").AddComponent<UIBagSlotStorage>();
		hudBag.storage = bag;
		hudBag.slotIndex = 4;
		hudBag.maxItemCount = hudBag.maxColumns = 3;
		hudBag.maxRows = 1;
		hudBag.template = EngineLoop.Asset(() => Equip(Slot<UIStorageSlot>(null, "Slot"), collector.equipment).gameObject);
	}

	/// <summary>A window's slots (UIItemStorageCustom), named Slot 0 and on, showing the storage's slots from the first.</summary>
	static void Slots(GameObject window, ItemStorage storage, int first)
	{
		var slots = new UIStorageSlot[storage.size - first];
		for (int i = 0; i < slots.Length; i++)
			slots[i] = Slot<UIStorageSlot>(window, "Slot " + i);
		Bind(window, storage, slots).slotIndex = first;
	}

	/// <summary>A slot: a box to tap, the item's icon, name (the text shown while empty, as its label says) and count, and a
	/// tool's durability bar.</summary>
	static T Slot<T>(GameObject parent, string name, string text = "Empty") where T : UIItemSlot
	{
		GameObject go = parent == null ? new GameObject(name) : MenuScene.Child(parent, name);
		go.AddComponent<BoxCollider>();
		T slot = go.AddComponent<T>();
		slot.icon = MenuScene.Child(go, "Icon").AddComponent<UISprite>();
		slot.label = MenuScene.Label(go, "Name", text);
		slot.countLabel = MenuScene.Child(go, "Count").AddComponent<UILabel>();
		slot.durabilityBar = MenuScene.Child(go, "Durability");
		slot.filledBar = slot.durabilityBar.AddComponent<UIFilledSprite>();
		return slot;
	}

	/// <summary>A tap on the slot takes its item in hand (or puts it away); the mark shows while it is held.</summary>
	static T Equip<T>(T slot, InvEquipment equipment) where T : UIItemSlot
	{
		var equip = slot.gameObject.AddComponent<UIEquip>();
		equip.equipment = equipment;
		equip.indicator = MenuScene.Child(slot.gameObject, "Held");
		equip.indicator.AddComponent<UISprite>();
		equip.indicator.SetActive(false);
		return slot;
	}
}

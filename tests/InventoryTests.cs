/*
 * Exercises the player's bag inside the play scene: collecting and stacking items, the mouse
 * buttons on slots, the quick slots and the tool in hand, worn equipment and its attributes,
 * converting and unlocking saved bags, and loot on the ground. Items are added through the
 * collector. Slots are read back from the labels that the host prints, whose paths name the
 * window, the slot and the field.
 */
using Blocksters.Terrain.chunk;
using UnityEngine;
using Xunit;

public class InventoryTests : PlayTest
{
	[Fact]
	public void TheBagShowsItsItemsAndTapsPickUpSplitDropStackSwapAndDescribe()
	{
		Play();
		Collector.Collect("Dirt", 0, 5);
		Collector.Collect("Pickaxe", 0, 60);
		Collector.Collect("Sand", 0, 4);
		Do("click GUI/hud/Inventory");
		// Dirt went to quick slot 0 and the pickaxe to slot 1, in the order collected; 60 of 100
		// units shows as a fill of 0.6.
		Assert.Contains("GUI/quickSlotBar/Slot 0/Count: 5", Labels());
		Assert.Equal(0.6f, GameObject.Find("GUI/quickSlotBar/Slot 1").GetComponent<UIItemSlot>().filledBar.fillAmount);
		const string bag = "GUI/inventoryGameObject/invInventory/";

		// The right button picks up a stack and puts it down, the middle one takes half, the left one puts one down.
		Do("click right GUI/quickSlotBar/Dirt", "click right " + bag + "Slot 3", "click middle " + bag + "Slot 3");
		Assert.Contains("GUI/Cursor/Name: Dirt", Labels());
		// A left click then puts one Dirt in Slot 4 and a right click the rest, so the middle
		// click took 2 of the 5 and Slot 3 kept 3.
		Do("click " + bag + "Slot 4", "click right " + bag + "Slot 4");
		Assert.Contains(bag + "Slot 3/Count: 3", Labels());
		Assert.Contains(bag + "Slot 4/Count: 2", Labels());
		// Picking up Slot 4's 2 and dropping them on Slot 3 stacks it back to 5.
		Do("click right " + bag + "Slot 4", "click right " + bag + "Slot 3");
		Assert.Contains(bag + "Slot 3/Count: 5", Labels());
		// Dropping Sand on Slot 3's Dirt swaps them: the Sand's 4 land in Slot 3, and a count of 5
		// shows in quick slot 2, where the Sand was.
		Do("click right GUI/quickSlotBar/Sand", "click right " + bag + "Slot 3");
		Assert.Contains("GUI/quickSlotBar/Slot 2/Count: 5", Labels());
		Assert.Contains(bag + "Slot 3/Count: 4", Labels());
		Assert.Contains(bag + "Slot 3/Name: Sand", Labels());

		// The info slot describes the item brought to it, which goes back.
		Do("click right GUI/quickSlotBar/Pickaxe", "click GUI/inventoryGameObject/invPlayerTool/Info");
		Assert.Contains("invPlayerTool/Description/Name: Pickaxe", Labels());
		Assert.Contains("GUI/quickSlotBar/Slot 1/Name: Pickaxe", Labels());
		Assert.Equal(5, Collector.Count("Dirt"));
	}

	[Fact]
	public void TheQuickSlotsChooseTheToolThatTheHandTakesUp()
	{
		Play();
		Collector.Collect("Pickaxe", 0, 100);
		Collector.Collect("Dirt", 0, 3);
		Transform tools = Inventory.Instance.tools.transform;
		Assert.True(tools.Find("Hand").gameObject.activeSelf);

		Do("click GUI/quickSlotBar/Slot 0");
		Assert.True(tools.Find("Pickaxe").gameObject.activeSelf);
		Assert.False(tools.Find("Hand").gameObject.activeSelf);
		Do("key C");
		Assert.Equal("Dirt", Collector.weapon.name);
		Assert.False(tools.Find("Pickaxe").gameObject.activeSelf);
		// The texture index is split into an atlas cell, with texture & 7 as the column and
		// texture >> 3 as the row; for example, index 10 gives (2, 1). That cell is expected as
		// the held block mesh's first UV.
		int texture = BlockTypes.Dirt.GetSurface(0, 0).Texture;
		Assert.Equal(new Vector2(texture & 7, texture >> 3), tools.Find("Block/Hand").GetComponent<MeshFilter>().mesh.uv[0]);
		// The mouse command with -1 as its last value moves the selection back from Dirt to the
		// pickaxe.
		Do("mouse 0 0 -1");
		Assert.Equal("Pickaxe", Collector.weapon.name);
		// Quick Slot 5 takes up the HUD's first bag slot, empty: the bare hand again.
		Do("key Alpha5");
		Assert.Null(Collector.weapon);
		Assert.True(tools.Find("Hand").gameObject.activeSelf);
	}

	[Fact]
	public void AWornItemChangesTheAttributesUntilItIsTakenOff()
	{
		Play();
		Collector.Collect("Iron Helmet", 0, 200);
		CharacterAttribute armor = GameObject.FindWithTag("Attributes").GetComponent<CharacterAttributeList>()[InvStat.Identifier.Armor];
		Do("key I", "click right GUI/quickSlotBar/Iron Helmet", "click right GUI/inventoryGameObject/invPlayerSlots/Hat");
		// Wearing the helmet raises the armor's maximum to 2; a left click on the Hat slot takes
		// it off, dropping the maximum to 0 and putting the helmet in quick slot 0.
		Assert.Equal(2f, armor.maxValue);
		Assert.Contains("invPlayerSlots/Hat/Name: Iron Helmet", Labels());
		Do("click GUI/inventoryGameObject/invPlayerSlots/Hat");
		Assert.Equal(0f, armor.maxValue);
		Assert.Contains("GUI/quickSlotBar/Slot 0/Name: Iron Helmet", Labels());

		// Unequipping everything puts it back in the bag as well.
		Do("click right GUI/quickSlotBar/Iron Helmet", "click right GUI/inventoryGameObject/invPlayerSlots/Hat");
		Assert.Equal(2f, armor.maxValue);
		// UnequipAll, called directly, is expected to have the same effect as taking the item off
		// by hand.
		Collector.equipment.UnequipAll();
		Assert.Equal(0f, armor.maxValue);
		Assert.Contains("GUI/quickSlotBar/Slot 0/Name: Iron Helmet", Labels());
	}

	[Fact]
	public void ItemsOfEarlierVersionsAreConvertedWhenTheBagLoads()
	{
		Play(() => {
			// Blue Dye is saved in quick slot 2; loading is expected to turn it into 3 Dye,
			// counted as Count("Dye", 1) checks, and to rewrite the saved name.
			CharPrefs.Current().SetString("Quick Slots_name_2", "Blue Dye");
			CharPrefs.Current().SetInt("Quick Slots_count_2", 3);
		});
		Assert.Equal(3, Collector.Count("Dye", 1));
		Assert.Equal("Dye", CharPrefs.Current().GetString("Quick Slots_name_2"));
	}

	[Fact]
	public void ANewInstallsBagHasLockedRowsUnlessItemsLieThere()
	{
		// With this Install Version set before Play, the bag is expected to start with locked
		// rows.
		PlayerPrefs.SetString("Install Version", "9.1");
		Play();
		var bag = (InventoryStorage)Collector.storage[1];
		// Slots 0 to 8 are open and slot 9 onward is locked, so only the next row's unlock button
		// shows.
		Assert.True(bag[9].Locked);
		Assert.False(bag[8].Locked);
		Do("key I");
		Transform rows = Inventory.Instance.invInventory.transform;
		Assert.True(rows.Find("Unlock Row 2").gameObject.activeSelf);
		Assert.False(rows.Find("Unlock Row 3").gameObject.activeSelf);
		// Unlocking 5 more takes the 9 open slots to 14, so slot 13 opens and 14 is saved in the
		// character's prefs.
		bag.Unlock(5);
		Assert.False(bag[13].Locked);
		Assert.Equal(14, CharPrefs.Current().GetInt("InventoryUnlocked", 0));

		// A character whose bag has an item past its rows (from an older device) has every row open, the item in place.
		CharPrefs.Load("Old");
		// Slot 20 lies past the rows that a new install opens; the reload is expected to unlock
		// the whole bag and keep the Sand in that slot.
		CharPrefs.Current().SetString("Inventory_name_20", "Sand");
		CharPrefs.Current().SetInt("Inventory_count_20", 2);
		// The scene is loaded directly so that the bag reads the prefs of the character Old.
		EngineLoop.LoadScene("PlayingMobile");
		EngineLoop.Run(3f);
		bag = (InventoryStorage)Collector.storage[1];
		Assert.Equal(bag.size, bag.unlocked);
		Assert.Equal("Sand", bag[20].item.name);
	}

	[Fact]
	public void ClosingTheBagWithAnItemPickedUpKeepsTheItem()
	{
		Play();
		Collector.Collect("Glass", 0, 10);
		Do("key I", "click right GUI/quickSlotBar/Glass", "key I", "wait 3");
		// Closing the bag with Glass on the cursor is expected to neither throw nor lose it: all
		// 10 stay counted and the cursor is empty.
		Assert.DoesNotContain("Exception", log.ToString());
		Assert.Equal(10, Collector.Count("Glass"));
		Assert.DoesNotContain("GUI/Cursor/Name: Glass", Labels());
	}

	[Fact]
	public void LootLiesOnTheGroundWithItsCountAndFliesToThePlayerNearby()
	{
		Play();
		Vector3 ahead = player.transform.position + new Vector3(0f, 0f, 4f);
		// The loot lies 4 units ahead and stays on the ground for a second; one second of walking
		// forward brings the player close enough to collect it.
		Collector.DropLoot(ahead, "Dirt", 0, 3, true);
		Do("wait 1");
		Assert.Contains("BlockLoot(Clone)/Count: 3", Labels());
		Assert.Equal(0, Collector.Count("Dirt"));
		Do("key W 1", "wait 1");
		Assert.Equal(3, Collector.Count("Dirt"));
		Assert.Null(Object.FindObjectOfType<BlockLoot>());
	}

	[Fact]
	public void LootCountsItsItemsWhetherDroppedByTheBagOrByALootDrop()
	{
		Play();
		Vector3 far = player.transform.position + new Vector3(6f, 0f, 0f);
		// The pickaxe dropped with 300 units is expected to show a count of 3, one per 100 units,
		// while the Dirt shows its 5 directly.
		Collector.DropLoot(far, "Pickaxe", 0, 300, false);
		Collector.DropLoot(far, "Dirt", 0, 5, false);
		LootDrop drop = GameObject.FindWithTag("DiamondMineDrop").GetComponent<ItemDropLoot>().lootDrop;
		// A chance of 1 forces the drop, and a count of 2 puts two diamonds in one loot.
		drop.chance = 1f;
		drop.count = 2;
		drop.AttemptDrop(far, Quaternion.identity);
		Do("wait 0.5");
		Assert.Contains("Pickaxe(Clone)/Count: 3", Labels());
		Assert.Contains("BlockLoot(Clone)/Count: 5", Labels());
		Assert.Contains("Diamond(Clone)/Count: 2", Labels());
	}

	[Fact]
	public void ItemsStackByStackSizeAndAFullInventoryLeavesLootOnTheGround()
	{
		Play();
		var collector = Collector;
		var bag = collector.storage[0];

		Assert.True(collector.Collect("Dirt", 0, 3));
		Assert.True(collector.Collect("Dirt", 0, 2));
		Assert.Equal(5, bag[0].item.count);
		// A pickaxe holds 100 units: a full one joins the stack, a worn one on a worn top starts a new stack.
		Assert.True(collector.Collect("Pickaxe", 0, 100));
		Assert.True(collector.Collect("Pickaxe", 0, 60));
		// Slot 1 now holds two pickaxes; the next worn one goes to slot 2 with its 60 units, and
		// Count gives 3 in all.
		Assert.Equal(2, bag[1].item.stackCount);
		Assert.True(collector.Collect("Pickaxe", 0, 60));
		Assert.Equal(60, bag[2].item.count);
		Assert.Equal(3, collector.Count("Pickaxe"));

		// Each Rock gets a different second value from 3 upward, so each Collect is expected to
		// take a new slot until none is empty; then Glass is refused.
		for (int i = 3; collector.EmptyCount() > 0; i++)
			Assert.True(collector.Collect("Rock", (byte)i, 1));
		Assert.False(collector.Collect("Glass", 0, 1));

		// Loot dropped at the player's feet stays on the ground while the inventory is full...
		collector.DropLoot(player.transform.position, "Glass", 0, 1, true);
		EngineLoop.Run(3f);
		var loot = Object.FindObjectOfType<BlockLoot>();
		Assert.Equal("Glass", loot.item.name);
		Assert.Equal(0, collector.Count("Glass"));

		// ...and flies in when a slot is free.
		bag[5].item = null;
		collector.DropLoot(player.transform.position, "Sand", 0, 2, true);
		EngineLoop.Run(3f);
		Assert.Equal(2, collector.Count("Sand"));
		Assert.True(loot != null);
	}
}

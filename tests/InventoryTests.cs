using Blocksters.Terrain.chunk;
using UnityEngine;
using Xunit;

public class InventoryTests : PlayTest
{
	readonly System.IO.StringWriter screen = new System.IO.StringWriter();

	void Do(params string[] lines) { foreach (string line in lines) Host.Command(line, screen); }

	string Labels()
	{
		screen.GetStringBuilder().Clear();
		Do("labels");
		return screen.ToString();
	}

	InventoryCollector Collector { get { return GameObject.FindWithTag("Inventory").GetComponent<InventoryCollector>(); } }

	[Fact]
	public void TheBagShowsItsItemsAndTapsPickUpSplitDropStackSwapAndDescribe()
	{
		Play();
		Collector.Collect("Dirt", 0, 5);
		Collector.Collect("Pickaxe", 0, 60);
		Collector.Collect("Sand", 0, 4);
		Do("click GUI/hud/Inventory");
		Assert.Contains("GUI/quickSlotBar/Slot 0/Count: 5", Labels());
		Assert.Equal(0.6f, GameObject.Find("GUI/quickSlotBar/Slot 1").GetComponent<UIItemSlot>().filledBar.fillAmount);
		const string bag = "GUI/inventoryGameObject/invInventory/";

		// The right button picks up a stack and puts it down, the middle one takes half, the left one puts one down.
		Do("click right GUI/quickSlotBar/Dirt", "click right " + bag + "Slot 3", "click middle " + bag + "Slot 3");
		Assert.Contains("GUI/Cursor/Name: Dirt", Labels());
		Do("click " + bag + "Slot 4", "click right " + bag + "Slot 4");
		Assert.Contains(bag + "Slot 3/Count: 3", Labels());
		Assert.Contains(bag + "Slot 4/Count: 2", Labels());
		Do("click right " + bag + "Slot 4", "click right " + bag + "Slot 3");
		Assert.Contains(bag + "Slot 3/Count: 5", Labels());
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
		int texture = BlockTypes.Dirt.GetSurface(0, 0).Texture;
		Assert.Equal(new Vector2(texture & 7, texture >> 3), tools.Find("Block/Hand").GetComponent<MeshFilter>().mesh.uv[0]);
		Do("mouse 0 0 -1");
		Assert.Equal("Pickaxe", Collector.weapon.name);
		// Quick Slot 5 takes up the HUD's first bag slot, empty: the bare hand again.
		Do("key Alpha5");
		Assert.Null(Collector.weapon);
		Assert.True(tools.Find("Hand").gameObject.activeSelf);
	}

	[Fact]
	public void ItemsStackByStackSizeAndAFullInventoryLeavesLootOnTheGround()
	{
		Play();
		var collector = GameObject.FindWithTag("Inventory").GetComponent<InventoryCollector>();
		var bag = collector.storage[0];

		Assert.True(collector.Collect("Dirt", 0, 3));
		Assert.True(collector.Collect("Dirt", 0, 2));
		Assert.Equal(5, bag[0].item.count);
		// A pickaxe holds 100 units: a full one joins the stack, a worn one on a worn top starts a new stack.
		Assert.True(collector.Collect("Pickaxe", 0, 100));
		Assert.True(collector.Collect("Pickaxe", 0, 60));
		Assert.Equal(2, bag[1].item.stackCount);
		Assert.True(collector.Collect("Pickaxe", 0, 60));
		Assert.Equal(60, bag[2].item.count);
		Assert.Equal(3, collector.Count("Pickaxe"));

		for (int i = 3; collector.EmptyCount() > 0; i++)
			Assert.True(collector.Collect("Rock", (byte)i, 1));
		Assert.False(collector.Collect("Glass", 0, 1));

		// Loot dropped at the player's feet stays on the ground while the inventory is full...
		collector.DropLoot(player.transform.position, "Glass", 0, 1, true);
		EngineLoop.Run(1f);
		var loot = Object.FindObjectOfType<BlockLoot>();
		Assert.Equal("Glass", loot.item.name);
		Assert.Equal(0, collector.Count("Glass"));

		// ...and flies in when a slot is free.
		bag[5].item = null;
		collector.DropLoot(player.transform.position, "Sand", 0, 2, true);
		EngineLoop.Run(1f);
		Assert.Equal(2, collector.Count("Sand"));
		Assert.True(loot != null);
	}
}

using Blocksters.Terrain.chunk;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class CraftingTests : PlayTest
{
	readonly System.IO.StringWriter screen = new System.IO.StringWriter();
	readonly ITestOutputHelper log;
	public CraftingTests(ITestOutputHelper log) { this.log = log; }

	void Do(params string[] lines) { foreach (string line in lines) Host.Command(line, screen); }

	string Labels()
	{
		screen.GetStringBuilder().Clear();
		Do("labels");
		return screen.ToString();
	}

	InventoryCollector Collector { get { return GameObject.FindWithTag("Inventory").GetComponent<InventoryCollector>(); } }

	const string grid = "GUI/inventoryGameObject/invCraftPlayer/";

	[Fact]
	public void ItemsInTheGridShowTheResultWhichATapAHoldOrADragTakes()
	{
		Play();
		Collector.Collect("Wood", 0, 10);
		Do("click GUI/hud/Inventory", "click GUI/inventoryGameObject/invPlayerTabs/Crafting", "click right GUI/quickSlotBar/Wood",
			"click right " + grid + "Slot 0", "click middle " + grid + "Slot 0", "click right " + grid + "Slot 2");
		Assert.Contains(grid + "Output/Name: Ladder", Labels());

		// A tap crafts once, a drag puts one batch where it is let go, a hold crafts every 0.3 s after the first second.
		Do("click " + grid + "Output");
		Assert.Equal(2, Collector.Count("Ladder"));
		Do("drag " + grid + "Output -> GUI/inventoryGameObject/invInventory/Slot 3");
		Assert.Contains("invInventory/Slot 3/Name: Ladder", Labels());
		Do("hold 1.5 " + grid + "Output");
		Assert.Equal(10, Collector.Count("Ladder"));
		Assert.Equal(0, Collector.Count("Wood"));
		Assert.Contains(grid + "Output/Name: Empty", Labels());
	}
}

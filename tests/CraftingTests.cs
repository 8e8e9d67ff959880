/*
 * Exercises crafting windows in the play scene: the player's grid, the colouring block, recipe
 * files, the furnace, the anvil, the recipe book and the creative book. Use opens a block's window
 * by sending the named message to the inventory with a BlockHit for the block at (x, 1, 0). The
 * tests use x 3 for the furnace, 4 for the anvil and 6 for the colouring block. Put clicks a quick
 * slot with a chosen button and right-clicks a window slot; the string constants are path prefixes
 * for those slots and their labels. Tests timed in clock time sleep the thread, then run a short
 * wait before reading labels.
 */
using System.IO;
using Blocksters.Terrain.chunk;
using UnityEngine;
using Xunit;

/// <summary>Crafting in the play scene: the grids, the furnace, the anvil, the recipe book and the creative book.</summary>
public class CraftingTests : PlayTest
{
	/// <summary>What a tap on a block of the kind sends the hub (UseBlock).</summary>
	void Use(string window, int x)
	{
		// Example: Use("ShowFurnace", 3) sends ShowFurnace with the block at (3, 1, 0) and those
		// coordinates.
		Inventory.Instance.SendMessage(window, new BlockHit(terrain.world[x, 1, 0], new Blocksters.MathLib.Vector3i(x, 1, 0)));
	}

	const string grid = "GUI/inventoryGameObject/invCraftPlayer/";
	const string furnace = "GUI/inventoryGameObject/invFurnace/";
	const string anvil = "GUI/inventoryGameObject/invAnvil/";
	const string book = "GUI/recipeBookGo/";

	void Put(string item, string slot, string pick = "right")
	{
		// Example: Put("Sand", grid + "Slot 0", "middle") sends "click middle
		// GUI/quickSlotBar/Sand", then "click right" on the grid's Slot 0.
		Do("click " + pick + " GUI/quickSlotBar/" + item, "click right " + slot);
	}

	[Fact]
	public void ItemsInTheGridShowTheResultWhichATapAHoldOrADragTakes()
	{
		Play();
		Collector.Collect("Wood", 0, 10);
		Do("click GUI/hud/Inventory", "click GUI/inventoryGameObject/invPlayerTabs/Crafting");
		Put("Wood", grid + "Slot 0");
		// The middle click on Slot 0 and the right click on Slot 2 spread the wood over two cells,
		// which the output shows as a Ladder.
		Do("click middle " + grid + "Slot 0", "click right " + grid + "Slot 2");
		Assert.Contains(grid + "Output/Name: Ladder", Labels());
		// The world is not creative, so no label names the creative book.
		Assert.DoesNotContain("Creative Book", Labels());

		// A tap crafts once, a drag takes one batch up (put down in the bag), a hold crafts every 0.3 s after the first second.
		Do("click " + grid + "Output");
		// One tap gives 2 ladders.
		Assert.Equal(2, Collector.Count("Ladder"));
		Do("drag " + grid + "Output 100 0 0.1", "click right GUI/inventoryGameObject/invInventory/Slot 3");
		Assert.Contains("invInventory/Slot 3/Name: Ladder", Labels());
		Do("hold 1.5 " + grid + "Output");
		// In the end all ten wood are used and ten ladders counted, the output showing Empty.
		Assert.Equal(10, Collector.Count("Ladder"));
		Assert.Equal(0, Collector.Count("Wood"));
		Assert.Contains(grid + "Output/Name: Empty", Labels());
	}

	[Fact]
	public void TheColouringBlockMixesDyes()
	{
		Play();
		Collector.Collect("Dye", 1, 1);
		Collector.Collect("Dye", 4, 1);
		Use("ShowColoringBlock", 6);
		Put("Slot 0", "GUI/inventoryGameObject/invColoringBlock/Slot 0");
		Put("Slot 1", "GUI/inventoryGameObject/invColoringBlock/Slot 1");
		Do("click GUI/inventoryGameObject/invColoringBlock/Output");
		// Dyes with data 1 and 4 mix into one dye with data 5, and the dye with data 1 is used up.
		Assert.Equal(1, Collector.Count("Dye", 5));
		Assert.Equal(0, Collector.Count("Dye", 1));
	}

	[Fact]
	public void UserRecipesLoadAsCustomOnesAndACreativeOnlyOrEmptyOneIsSkipped()
	{
		string folder = Path.Combine(dataFolder, "recipe");
		Directory.CreateDirectory(folder);
		// Glass.xml is a plain recipe. Torch.xml carries a creative tag. Empty.xml has no result,
		// so only Glass should load.
		File.WriteAllText(Path.Combine(folder, "Glass.xml"), "<recipe name=\"Glass\"><row><item name=\"Sand\"/><item name=\"Sand\"/></row><result name=\"Glass\"/></recipe>");
		File.WriteAllText(Path.Combine(folder, "Torch.xml"), "<recipe name=\"Torch\"><creative/><row><item name=\"Coal Ore\"/></row><result name=\"Hand Torch\"/></recipe>");
		File.WriteAllText(Path.Combine(folder, "Empty.xml"), "<recipe name=\"Empty\"><row><item name=\"Dirt\"/></row></recipe>");
		Play();
		Collector.Collect("Sand", 0, 2);
		Do("click GUI/hud/Inventory", "click GUI/inventoryGameObject/invPlayerTabs/Crafting");
		Put("Sand", grid + "Slot 0", "middle");
		Put("Sand", grid + "Slot 1");
		Assert.Contains(grid + "Output/Name: Glass", Labels());
		Assert.Contains("Custom recipe added Glass", log.ToString());
		// The two skipped files must not log a load failure either.
		Assert.DoesNotContain("Unable to load user recipe", log.ToString());
	}

	[Fact]
	public void TheFurnaceSmeltsWithFuelAfterItsTimeOrAtOnceForDiamonds()
	{
		Play();
		Collector.Collect("Sand", 0, 3);
		Collector.Collect("Coal Ore", 0, 3);
		Use("ShowFurnace", 3);
		Put("Coal Ore", furnace + "Fuel", "middle");
		Put("Sand", furnace + "Slot 0", "middle");
		Do("wait 0.1");
		// Speeding up one smelt costs 1 diamond.
		Assert.Contains(furnace + "Speed Up/Cost: 1", Labels());

		// The glass comes after its three seconds of clock time; the device's notice is due then, and is cancelled on return.
		GameObject notifications = GameObject.Find("Notifications");
		notifications.SendMessage("OnApplicationPause", true);
		Assert.Equal("Furnace crafting complete in Test!", SA_Singleton<UM_NotificationController>.instance.scheduled[0].message);
		notifications.SendMessage("OnApplicationPause", false);
		Assert.Empty(SA_Singleton<UM_NotificationController>.instance.scheduled);
		// The sleep lets 3.1 s of real time pass, just past the smelt's three seconds.
		System.Threading.Thread.Sleep(3100);
		Do("wait 0.1");
		Assert.Contains(furnace + "Output/Name: Glass", Labels());
		// The single coal ore was burnt for the smelt.
		Assert.Contains(furnace + "Fuel/Name: Empty", Labels());

		// With more sand and coal, diamonds finish it all at once.
		Put("Coal Ore", furnace + "Fuel");
		Put("Sand", furnace + "Slot 0");
		Do("wait 0.1");
		// Award(50 - value) sets the balance to exactly 50, whatever it was; the purchase then
		// leaves 48.
		DiamondManager.Award(50 - DiamondManager.value);
		Do("click " + furnace + "Speed Up/Buy", "click " + furnace + "Output");
		// One glass smelted in time plus two finished with diamonds makes 3.
		Assert.Equal(3, Collector.Count("Glass"));
		Assert.Equal(48, DiamondManager.value);
	}

	[Fact]
	public void ABatchThatFinishesWhileThePlayerIsAwayGivesWhatItMakes()
	{
		Play();
		Collector.Collect("Sand", 0, 1);
		Collector.Collect("Coal Ore", 0, 1);
		Use("ShowFurnace", 3);
		Put("Coal Ore", furnace + "Fuel");
		Put("Sand", furnace + "Slot 0");
		// Backspace closes the window before the batch finishes; reopening it after 3.1 s must
		// find the glass ready to take.
		Do("wait 0.1", "key Backspace");
		System.Threading.Thread.Sleep(3100);
		Use("ShowFurnace", 3);
		Do("wait 0.1", "click " + furnace + "Output");
		Assert.Equal(1, Collector.Count("Glass"));
		Assert.Contains(furnace + "Output/Name: Empty", Labels());
	}

	[Fact]
	public void AFurnaceDugElsewhereLeavesOnePurchaseHandlerOnThisOne()
	{
		Play();
		Collector.Collect("Sand", 0, 1);
		Collector.Collect("Coal Ore", 0, 1);
		Use("ShowFurnace", 3);
		Do("key Backspace");
		// Digging a furnace recomputes what it drops through the furnace's slot (Digger), with the window closed.
		CraftingOutputSlotSpeedUp.location = new Blocksters.MathLib.Vector3i(5, 1, 0);
		Digger.furnaceOutput = UnityEngine.Object.FindObjectOfType<MasterDatabase>().furnaceOutput;
		Digger.furnaceOutput.CalculateDrop();
		Use("ShowFurnace", 3);
		Put("Coal Ore", furnace + "Fuel");
		Put("Sand", furnace + "Slot 0");
		Do("wait 0.1");
		DiamondManager.Award(50 - DiamondManager.value);
		Do("click " + furnace + "Speed Up/Buy");
		// Assert.Single with a predicate needs exactly one log line starting with the purchase
		// text; a second handler would log it twice.
		Assert.Single(log.ToString().Split('\n'), line => line.StartsWith("CRAFTING: Purchased"));
	}

	[Fact]
	public void HammersBurnOneUnitAMinuteAsTheirBurnTimeCountsThem()
	{
		Play();
		var go = new GameObject("Repair");
		go.AddComponent<BoxCollider>();
		var storage = go.AddComponent<BasicStorage>();
		storage.size = 2;
		var repair = go.AddComponent<UICraftingSlot>();
		// The timed slot is bound to slot 0 (hammers) and told which slot it repairs, slot 1 (the
		// pickaxe).
		repair.Bind(storage[1]);
		var hammers = go.AddComponent<UICraftingSlotTimedItem>();
		hammers.Bind(storage[0]);
		hammers.repairSlot = repair;
		storage[0].item = InvDatabase.CreateItem("Hammer", 0, 4);
		storage[1].item = InvDatabase.CreateItem("Pickaxe", 0, 90);

		// Each of the 4 hammers counts as one unit of burn time, giving 4.0.
		Assert.Equal(4.0, hammers.TotalBurnTime);
		hammers.ConsumeEnergy(4.0);
		// Consuming all 4.0 empties the hammer slot.
		Assert.Null(storage[0].item);
	}

	[Fact]
	public void TheAnvilRepairsAWornToolWithHammersOverTimeOrAtOnceForDiamonds()
	{
		Play();
		Collector.Collect("Hammer", 0, 100);
		Collector.Collect("Pickaxe", 0, 90);
		Use("ShowAnvil", 4);
		Put("Hammer", anvil + "Hammer");
		Put("Pickaxe", anvil + "Tool");
		Do("wait 0.1");
		// Finishing the repair from 90 to 100 costs 10 diamonds.
		Assert.Contains(anvil + "Speed Up/Cost: 10", Labels());

		// A point every 0.3 s of clock time.
		System.Threading.Thread.Sleep(700);
		Do("wait 0.2");
		var tool = GameObject.Find("GUI/inventoryGameObject/invAnvil/Tool").GetComponent<RepairItemSlot>();
		// 0.7 s of sleep plus 0.2 s of waiting, at a point per 0.3 s, gives about 3 points; the
		// range allows for timing.
		Assert.InRange(tool.observedItem.count, 92, 94);

		DiamondManager.Award(50 - DiamondManager.value);
		Do("click " + anvil + "Speed Up/Buy");
		Assert.Equal(100, tool.observedItem.count);
		// 50 less the cost of what is left, 7 or 8 depending on progress.
		Assert.InRange(DiamondManager.value, 42, 43);
		// RepairItemStorage's first slot still reads 90 while the slot's observed item reads 100.
		Assert.Equal(90, UnityEngine.Object.FindObjectOfType<RepairItemStorage>()[0].item.count);
	}

	[Fact]
	public void TheRecipeBookListsEachCategorysCardsDescribesItemsAndSellsResultsForDiamonds()
	{
		Play();
		Collector.Collect("Paraffin", 0, 1);
		// Key B opens the recipe book.
		Do("key B", "wait 0.1");
		string screen = Labels();
		Assert.Contains(book + "Standard Recipes/Recipe(Clone)/Title: Ladder", screen);
		Assert.Contains(book + "Standard Recipes/Recipe(Clone)/Title: Candle", screen);
		Assert.Contains(book + "Standard Recipes/Recipe(Clone)/Price: 4", screen);

		// A tap on what a card makes describes it, with its price in diamonds: too few are refused, enough buy it.
		Do("click " + book + "Standard Recipes/Ladder/Result");
		Assert.Contains(book + "Description/Name: Ladder", Labels());
		DiamondManager.Award(3 - DiamondManager.value);
		Do("click " + book + "Description/Buy");
		// With a balance of 3, below the price, the buy opens the more-diamonds window and gives
		// nothing.
		Assert.True(Inventory.Instance.moreDiamondWindow.activeSelf);
		Assert.Equal(0, Collector.Count("Ladder"));
		DiamondManager.Award(7);
		Do("click " + book + "Description/Buy");
		// 3 plus 7 makes 10; the buy takes 4, leaving 6 and giving two ladders.
		Assert.Equal(2, Collector.Count("Ladder"));
		Assert.Equal(6, DiamondManager.value);

		// Another category, another book; the furnace's card asks for coal.
		Do("click " + book + "Standard Categories/Tools", "wait 0.1");
		Assert.Contains(book + "Standard Recipes/Recipe(Clone)/Title: Pickaxe", Labels());
		Do("click " + book + "Tabs/Furnace", "wait 0.1");
		Assert.Contains(book + "Furnace Recipes/Recipe(Clone)/Title: Glass", Labels());
		// Cell 3 of the glass card holds coal ore.
		Do("click " + book + "Furnace Recipes/Glass/Cell 3");
		Assert.Contains(book + "Description/Name: Coal Ore", Labels());

		// The Candle is locked (an achievement unlocks it): its paraffin in the grid makes nothing.
		Do("key Backspace", "click GUI/hud/Inventory", "click GUI/inventoryGameObject/invPlayerTabs/Crafting");
		Put("Paraffin", grid + "Slot 0");
		Assert.Contains(grid + "Output/Name: Empty", Labels());
	}

	[Fact]
	public void AReusedRecipeCardShowsItsOwnRecipesPrice()
	{
		// The price experiment of the ladder's card (from an earlier session) sells it at 7 diamonds.
		PlayerPrefs.SetFloat("Recipe Ladder.price", 7f);
		Play();
		Do("key B", "wait 0.1");
		DisplayRecipe[] cards = GameObject.Find(book + "Standard Recipes").GetComponentsInChildren<DisplayRecipe>();
		DisplayRecipe ladder = System.Array.Find(cards, c => c.recipe.name == "Ladder"), candle = System.Array.Find(cards, c => c.recipe.name == "Candle");
		// With Recipe Ladder.price stored as 7, the ladder's card shows 14.
		Assert.Equal("14", ladder.price.text);
		ladder.ShowRecipe(candle.recipe, Collector);
		// Reusing the card for the candle's recipe must replace the text with the candle's own
		// price, 2.
		Assert.Equal("2", ladder.price.text);
	}

	[Fact]
	public void InACreativeWorldTheCreativeBookListsTheItemsAndATapPutsOneInTheBag()
	{
		Play(mode: WorldMode.Creative);
		Do("click GUI/hud/Inventory", "click GUI/inventoryGameObject/Creative Book", "wait 0.1", "click GUI/creativeBookGo/Categories/Tools", "wait 0.1");
		Assert.Contains("GUI/creativeBookGo/Items/Item(Clone)/Name: Pickaxe", Labels());
		Assert.DoesNotContain("GUI/creativeBookGo/Items/Item(Clone)/Name: Dirt", Labels());
		Do("click GUI/creativeBookGo/Items/Pickaxe");
		Assert.Equal(1, Collector.Count("Pickaxe"));
		// The pickaxe sits in the first slot of the first storage with a count of 100.
		Assert.Equal(100, Collector.storage[0][0].item.count);
	}

	[Fact]
	public void TheCreativeBooksRedBrushPaintsGlassAndItsDyesMixAtTheColouringBlock()
	{
		Play(mode: WorldMode.Creative);
		Do("click GUI/hud/Inventory", "click GUI/inventoryGameObject/Creative Book", "wait 0.1",
			"click GUI/creativeBookGo/Categories/Tools", "wait 0.1", "click GUI/creativeBookGo/Items/Brush#2",
			"click GUI/creativeBookGo/Categories/Items", "wait 0.1", "click GUI/creativeBookGo/Items/Dye#2", "click GUI/creativeBookGo/Items/Dye#3",
			"click GUI/creativeBookGo/Categories/Blocks", "wait 0.1", "click GUI/creativeBookGo/Items/Glass", "click GUI/creativeBookGo/Items/Coloring Block",
			"key Backspace");
		// The brush picked as Brush#2 carries data 16, and the two dyes carry 1 and 4.
		Assert.Equal(new byte[] { 16, 1, 4 }, new[] { Collector.storage[0][0].item.data, Collector.storage[0][1].item.data, Collector.storage[0][2].item.data });

		Do("click GUI/quickSlotBar/Glass", "mouse 0 -2", "key Mouse1", "click GUI/quickSlotBar/Brush", "key Mouse1");
		// After the glass is placed and the brush used on it, the block at (0, 2, 2) holds data
		// 16.
		Assert.Equal(16, terrain.world[0, 2, 2].data);

		Do("click GUI/quickSlotBar/Coloring Block", "key Mouse1", "key Mouse0");
		Put("Slot 1", "GUI/inventoryGameObject/invColoringBlock/Slot 0");
		Put("Slot 2", "GUI/inventoryGameObject/invColoringBlock/Slot 1");
		Do("click GUI/inventoryGameObject/invColoringBlock/Output");
		// The dyes 1 and 4 again mix into a dye of data 5.
		Assert.Equal(1, Collector.Count("Dye", 5));
	}

	[Fact]
	public void ATreeOfTheLandGivesBarkWhichMakesWoodAndThenALadder()
	{
		// The seed 213 grows a tree of four bark (2, 10 to 13, 3) under its leaves, two blocks right and three ahead of the spawn.
		Play(seed: "213");
		Assert.Equal(BlockTypes.Leaves, terrain.world[2, 14, 3].type);
		// Walks right for a second, jumps, walks ahead for a second, then digs for three seconds.
		Do("key D 1", "key Space", "key W 1", "key Mouse0 3", "wait 3");
		// (2, 11, 3) is one of the bark blocks, and digging it gives one bark.
		Assert.Equal(BlockTypes.None, terrain.world[2, 11, 3].type);
		Assert.Equal(1, Collector.Count("Bark"));

		Do("click GUI/hud/Inventory", "click GUI/inventoryGameObject/invPlayerTabs/Crafting");
		Put("Bark", grid + "Slot 0");
		Do("click " + grid + "Output");
		// One bark crafts 4 wood.
		Assert.Equal(4, Collector.Count("Wood"));
		Do("click right GUI/quickSlotBar/Wood", "click " + grid + "Slot 0", "click right " + grid + "Slot 2", "click " + grid + "Output");
		// Wood in two cells again gives 2 ladders.
		Assert.Equal(2, Collector.Count("Ladder"));
	}
}

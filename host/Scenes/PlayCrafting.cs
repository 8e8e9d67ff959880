// The PlayingMobile scene's crafting: the recipe managers with their recipe files (Resources/Recipes/<book>/<category>),
// the hub's crafting panels in the bag window (the player's 2×2 grid, the craft table's 3×3 grid, the furnace and the
// cauldron with their fuel, timer and diamond speed-up, the anvil's repair, the colouring block's dye mixing), the
// recipe book (the Recipe Book key, or its button in the bag window) with a page of recipe cards for each of them, the
// creative book of items (its button shows in Creative worlds), and the completion notices of the device.
using System.Collections.Generic;
using UnityEngine;

public static partial class PlayScene
{
	static partial void BuildCrafting(GameObject camera)
	{
		Inventory hub = GameObject.FindWithTag("Settings").GetComponent<Inventory>();
		GameObject gui = hub.gameObject;
		InventoryCollector collector = player.transform.Find("Inventory").GetComponent<InventoryCollector>();
		MasterDatabase database = Object.FindObjectOfType<MasterDatabase>();
		new GameObject("Item Database").AddComponent<InvDatabase>();
		new GameObject("Notifications").AddComponent<DeviceNotificationManager>();

		// The recipes, a manager for each book; the table's also takes the player's own recipe files.
		var recipes = new GameObject("Recipes");
		RecipeManager table = Recipes<RecipeManager>(recipes, "Table");
		table.useCustomRecipes = true;
		RecipeExperimentManager furnaceRecipes = Recipes<RecipeExperimentManager>(recipes, "Furnace");
		RecipeExperimentManager cauldronRecipes = Recipes<RecipeExperimentManager>(recipes, "Cauldron");
		furnaceRecipes.variantName = "Furnace ";
		cauldronRecipes.variantName = "Cauldron ";
		furnaceRecipes.template = cauldronRecipes.template = EngineLoop.Asset(RecipeExperiment);
		RecipeManager anvilRecipes = Recipes<RecipeManager>(recipes, "Anvil");
		RecipeManager coloringRecipes = Recipes<ColoringRecipeManager>(recipes, "Coloring");

		// The player's grid beside the bag, and the craft table's (its items kept with the block); each storage is awake from
		// the start, apart from its panel, so that a quest asks its grid before the bag's tab was shown.
		Grid(hub.invCraftPlayer, MenuScene.Child(gui, "craftPlayerStorage").AddComponent<BasicStorage>(), 2, 2, table, collector);
		hub.craftTableStorage.SetActive(true);
		Grid(hub.invCraftTable, BlockStorage(hub.craftTableStorage, 9), 3, 3, table, collector);
		hub.coloringStorage.SetActive(true);
		Grid(hub.invColoringBlock, BlockStorage(hub.coloringStorage, 4), 2, 2, coloringRecipes, collector);

		// The furnace (an ingredient over the fuel) and the cauldron (two ingredients and the fuel): the result comes after
		// its time, or at once for diamonds.
		database.furnaceOutput = Timed(hub, hub.invFurnace, 2, 1, furnaceRecipes, collector);
		database.cauldronOutput = Timed(hub, hub.invCauldron, 1, 3, cauldronRecipes, collector);

		// The anvil: hammers repair the worn item beside them, a point a tick, or at once for diamonds.
		var anvilStorage = hub.invAnvil.AddComponent<RepairItemStorage>();
		anvilStorage.terrain = database.terrain;
		anvilStorage.size = 2;
		var repair = Slot<RepairSlot>(hub.invAnvil, "Hammer");
		var repairItem = Slot<RepairItemSlot>(hub.invAnvil, "Tool");
		// The slots are bound after the anvil has loaded its block's items (its first OnEnable).
		Bind(MenuScene.Child(hub.invAnvil, "Slots"), anvilStorage, repair, repairItem);
		repairItem.repair = repair;
		repair.repairItemSlot = repairItem;
		repair.storage = anvilStorage;
		repair.consumables = new List<RepairSlot.ConsumableItem> { new RepairSlot.ConsumableItem { name = "Hammer", _minutesPerTick = 0.005 } };
		repair.ignoreRepair = new List<string>();
		repair.timedFill = Timer(hub.invAnvil);
		var repairSpeedUp = SpeedUp<PurchaseSpeedUpRepair>(hub, hub.invAnvil);
		repairSpeedUp.number = repairSpeedUp.gameObject.AddComponent<NumberExperiment>();
		repairSpeedUp.number.Value = 10f;
		repair.speedUp = repairSpeedUp;
		database.anvilOutput = repair;

		// The recipe book: a tab, a page of category buttons and a page of recipe cards for each book (in the order of
		// RecipieBookRecipe.eRecipeType), and the description of a tapped item with its price in diamonds.
		GameObject book = hub.recipeBookGo;
		hub.recipeBookManager = book.AddComponent<RecipeBookManager>();
		hub.recipeBookManager.storage = new List<RecipeBookManager.Storage>();
		GameObject tabs = MenuScene.Child(book, "Tabs");
		GameObject categoryButton = EngineLoop.Asset(CategoryTab);
		GameObject card = EngineLoop.Asset(RecipeCard);
		string[] books = { "Standard", "Furnace", "Cauldron", "Anvil", "Coloring" };
		RecipeManager[] managers = { table, furnaceRecipes, cauldronRecipes, anvilRecipes, coloringRecipes };
		var checks = new UICheckbox[books.Length];
		for (int i = 0; i < books.Length; i++)
		{
			checks[i] = MenuScene.Button(tabs, books[i], books[i], gui, "ShowRecipeBook" + books[i]).AddComponent<UICheckbox>();
			checks[i].radioButtonRoot = tabs.transform;
			var page = new RecipeBookManager.Storage { categories = MenuScene.Child(book, books[i] + " Categories"), table = MenuScene.Child(book, books[i] + " Recipes") };
			page.SetActive(false);
			var list = page.categories.AddComponent<RecipeBookList>();
			list.recipeManager = managers[i];
			list.prefab = categoryButton;
			list.recipeBook = page.table.AddComponent<RecipeBook>();
			list.recipeBook.template = card;
			list.recipeBook.collector = collector;
			page.table.AddComponent<UITable>();
			hub.recipeBookManager.storage.Add(page);
		}
		hub.recipeBookStandard = checks[0];
		hub.recipeBookFurnace = checks[1];
		hub.recipeBookCauldron = checks[2];
		hub.recipeBookAnvil = checks[3];
		hub.recipeBookColoring = checks[4];
		GameObject description = MenuScene.Child(book, "Description");
		var info = gui.AddComponent<RecipeItemDescription>();
		info.collector = collector;
		info.panel = description;
		info.itemIcon = MenuScene.Child(description, "Icon").AddComponent<UISlicedSprite>();
		info.itemName = MenuScene.Label(description, "Name", "");
		info.itemDescription = MenuScene.Label(description, "Text", "");
		info.itemCost = MenuScene.Label(description, "Cost", "");
		info.purchaseButton = MenuScene.Button(description, "Buy", "Buy", gui, "Purchase");
		description.SetActive(false);

		// The creative book: a button for each category, and the items of the chosen one.
		var creative = MenuScene.Child(hub.creativeBookGo, "Categories").AddComponent<CreativeBookList>();
		creative.prefab = categoryButton;
		creative.creativeBook = MenuScene.Child(hub.creativeBookGo, "Items").AddComponent<CreativeBook>();
		creative.creativeBook.databases = new[] { Object.FindObjectOfType<InvDatabase>() };
		creative.creativeBook.items = new List<InvBaseItem>();
		// Beside the items of the table (the dyes among them, as Dye 1, 4 and 16), a brush of red dye (an example).
		creative.creativeBook.extraItems = new[] { new CreativeBook.CategoryItems { name = "Brush", category = InvBaseItem.CreativeCategory.Tools, data = 16 } };
		creative.creativeBook.template = EngineLoop.Asset(CreativeItem);
		creative.creativeBook.gameObject.AddComponent<UITable>();

		// The books' buttons in the bag window (the creative book's only in Creative worlds).
		IconButton(hub, hub.recipeBookIcon, "Recipe Book", "InitRecipeBook");
		IconButton(hub, hub.creativeBookIcon, "Creative Book", "ShowCreativeBook").AddComponent<IfCreative>();
	}

	/// <summary>A recipe manager with the recipe files of a book, a category a folder.</summary>
	static T Recipes<T>(GameObject recipes, string book) where T : RecipeManager
	{
		var manager = MenuScene.Child(recipes, book).AddComponent<T>();
		manager.useCustomRecipes = false;
		string folder = System.IO.Path.Combine(Resources.folder, "Recipes", book);
		string[] categories = System.IO.Directory.GetDirectories(folder);
		System.Array.Sort(categories);
		foreach (string category in categories)
			manager.categorizedRecipes.Add(new RecipeManager.CategorizedRecipes
			{
				category = System.Enum.Parse<InvBaseItem.CreativeCategory>(System.IO.Path.GetFileName(category)),
				recipes = Files("Recipes/" + book + "/" + System.IO.Path.GetFileName(category)),
			});
		return manager;
	}

	static BlockItemStorage BlockStorage(GameObject go, int size)
	{
		var storage = go.AddComponent<BlockItemStorage>();
		storage.terrain = Object.FindObjectOfType<MasterDatabase>().terrain;
		storage.size = size;
		return storage;
	}

	/// <summary>A crafting grid on a panel: its slots (Slot 0, Slot 1... row by row; a timed grid's last is the Fuel) and
	/// the result (Output).</summary>
	static T Grid<T>(GameObject panel, ItemStorage storage, int rows, int columns, RecipeManager recipes, InventoryCollector collector, bool timed = false) where T : CraftingOutputSlot
	{
		storage.size = rows * columns;
		var slots = new UIStorageSlot[rows * columns];
		for (int i = 0; i < slots.Length; i++)
			slots[i] = timed && i == slots.Length - 1 ? Slot<UICraftingSlotTimed>(panel, "Fuel") : Slot<UICraftingSlot>(panel, "Slot " + i);
		Bind(panel, storage, slots);
		T output = Slot<T>(panel, "Output");
		output.craftSlots = storage;
		output.maxRow = rows;
		output.maxCol = columns;
		output.recipeManager = recipes;
		output.inventoryCollector = collector;
		return output;
	}

	static CraftingOutputSlot Grid(GameObject panel, ItemStorage storage, int rows, int columns, RecipeManager recipes, InventoryCollector collector)
	{
		return Grid<CraftingOutputSlot>(panel, storage, rows, columns, recipes, collector);
	}

	/// <summary>The slots shown for a storage's slots, in order.</summary>
	static UIItemStorageCustom Bind(GameObject panel, ItemStorage storage, params UIStorageSlot[] slots)
	{
		var view = panel.AddComponent<UIItemStorageCustom>();
		view.storage = storage;
		SetField(view, "slots", new List<UIStorageSlot>(slots));
		return view;
	}

	/// <summary>A timed crafting panel (furnace or cauldron): its storage at the block, the timer's bar, the speed-up, the
	/// ingredient slots with the fuel last, and the result that waits for them.</summary>
	static CraftingOutputSlotSpeedUp Timed(Inventory hub, GameObject panel, int rows, int columns, RecipeManager recipes, InventoryCollector collector)
	{
		var storage = panel.AddComponent<FurnaceItemStorage>();
		storage.terrain = Object.FindObjectOfType<MasterDatabase>().terrain;
		UITimedFill timer = Timer(panel);
		PurchaseSpeedUp speedUp = SpeedUp<PurchaseSpeedUp>(hub, panel);
		var output = Grid<CraftingOutputSlotSpeedUp>(panel, storage, rows, columns, recipes, collector, true);
		output.storage = storage;
		output.requireEnergy = true;
		output.timedFill = timer;
		output.speedUp = speedUp;
		output.timedSlot = panel.transform.Find("Fuel").GetComponent<UICraftingSlotTimed>();
		return output;
	}

	/// <summary>The bar that fills while the work goes on (Progress).</summary>
	static UITimedFill Timer(GameObject panel)
	{
		var timer = MenuScene.Child(panel, "Progress").AddComponent<UITimedFill>();
		timer.fill = timer.gameObject.AddComponent<UIFilledSprite>();
		timer.enabled = false;
		return timer;
	}

	/// <summary>The speed-up: the time left, the price in diamonds and the button that pays it (Speed Up), shown while
	/// the work goes on.</summary>
	static T SpeedUp<T>(Inventory hub, GameObject panel) where T : PurchaseSpeedUp
	{
		GameObject go = MenuScene.Child(panel, "Speed Up");
		var speedUp = go.AddComponent<T>();
		speedUp.settings = hub;
		speedUp.displayTime = go.AddComponent<UIDisplayTime>();
		speedUp.displayTime.label = MenuScene.Label(go, "Time", "");
		speedUp.labelCost = MenuScene.Label(go, "Cost", "");
		speedUp.purchaseButton = MenuScene.Button(go, "Buy", "Speed Up", go, "UseButton");
		speedUp.purchaseButton.SetActive(false);
		speedUp.enabled = false;
		return speedUp;
	}

	/// <summary>The experiment of a timed recipe's minutes and price (RecipeExperimentManager's template).</summary>
	static GameObject RecipeExperiment()
	{
		var go = new GameObject("Recipe Experiment");
		go.AddComponent<SplitforceVariant>();
		go.AddComponent<NumberExperiment>();
		go.AddComponent<NumberExperiment>();
		return go;
	}

	/// <summary>A recipe card: the recipe's name (Title), its ingredients on a 3×3 grid (Cell 0...), what it makes (Result),
	/// with the price of buying that (Price, Buy); a tap on an item describes it.</summary>
	static GameObject RecipeCard()
	{
		var recipe = new GameObject("Recipe").AddComponent<DisplayRecipe>();
		GameObject go = recipe.gameObject;
		recipe.titleLabel = MenuScene.Label(go, "Title", "");
		recipe.titleLabel.font = go.AddComponent<UIFont>();
		recipe.rows = recipe.columns = 3;
		recipe.craftTableIcons = new UISprite[9];
		recipe.craftTableCounts = new UILabel[9];
		recipe.craftTableIndicator = new UISprite[0];
		recipe.buttons = new RecipeItemClick[9];
		for (int i = 0; i < 9; i++)
		{
			GameObject cell = MenuScene.Child(go, "Cell " + i);
			cell.AddComponent<BoxCollider>();
			recipe.buttons[i] = cell.AddComponent<RecipeItemClick>();
			recipe.craftTableIcons[i] = MenuScene.Child(cell, "Icon").AddComponent<UISprite>();
			recipe.craftTableCounts[i] = MenuScene.Label(cell, "Count", "");
		}
		GameObject result = MenuScene.Child(go, "Result");
		result.AddComponent<BoxCollider>();
		recipe.output = result.AddComponent<RecipeItemClick>();
		recipe.resultIcon = MenuScene.Child(result, "Icon").AddComponent<UISprite>();
		recipe.resultCount = MenuScene.Label(result, "Count", "");
		recipe.price = MenuScene.Label(go, "Price", "");
		recipe.buy = MenuScene.Button(go, "Buy", "Buy", go, "PurchaseResult");
		var variant = go.AddComponent<SplitforceVariant>();
		variant.variantName = "Recipe ";
		recipe.number = go.AddComponent<NumberExperiment>();
		recipe.number.element = "price";
		SetField(recipe.number, "_variant", variant);
		return go;
	}

	/// <summary>An item of the creative book: its icon and name; a tap puts one in the bag.</summary>
	static GameObject CreativeItem()
	{
		var item = new GameObject("Item").AddComponent<CreativeBookItem>();
		item.label = MenuScene.Label(item.gameObject, "Name", "");
		item.icon = MenuScene.Child(item.gameObject, "Icon").AddComponent<UISprite>();
		item.gameObject.AddComponent<BoxCollider>();
		return item.gameObject;
	}

	/// <summary>One of the hub's book buttons, in the bag window.</summary>
	static GameObject IconButton(Inventory hub, GameObject icon, string text, string functionName)
	{
		icon.transform.parent = hub.inventoryGameObject.transform;
		icon.AddComponent<BoxCollider>();
		MenuScene.Label(icon, "Label", text);
		var message = icon.AddComponent<UIButtonMessage>();
		message.target = hub.gameObject;
		message.functionName = functionName;
		return icon;
	}
}

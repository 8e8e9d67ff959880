// The PlayingMobile scene's currency and store: the diamonds and their count on the HUD, the daily diamonds, the
// daily gift and the fortune wheel, the tickets that creatures drop, the diamond store in the bag and the NPC store
// with the verify-purchase window, the buy window of diamond packs (billing answers unpaid), the experiments, the
// coupon window and the message window that answers it, and the ad and social buttons of the settings window.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class PlayScene
{
	static partial void BuildStore(GameObject camera)
	{
		GameObject gui = GameObject.FindWithTag("Settings");
		Inventory inventory = gui.GetComponent<Inventory>();
		InventoryCollector collector = player.transform.Find("Inventory").GetComponent<InventoryCollector>();

		// The services: the diamonds (500 on the first run), billing, the experiments' settings, ads.
		var services = new GameObject("Store");
		services.AddComponent<DiamondManager>();
		services.AddComponent<InitUnibiller>();
		services.AddComponent<InitUnityAds>();
		services.AddComponent<AdManager>();
		services.AddComponent<IfChartboost>();
		var splitforce = services.AddComponent<SplitforceManager>();
		splitforce.appId = "app-id";
		splitforce.appKey = "app-key";
		var sounds = new GameObject("PurchaseSounds");
		sounds.tag = "PurchaseSounds";
		sounds.AddComponent<AudioSource>().clip = new AudioClip { name = "Purchase", length = 1f };

		// An experiment of the ads that the packs' purchases report to, with its retention goals.
		var showAds = new GameObject("Show Ads");
		showAds.tag = "ShowAds";
		var adsVariant = showAds.AddComponent<SplitforceVariant>();
		adsVariant.variantName = "Show Ads";
		var adsExperiment = showAds.AddComponent<ABTestingStorageExperiment>();
		adsExperiment.variant = new ABTestingVariant[] { adsVariant };
		adsExperiment.experiment = new ABTestingExperiment[] { showAds.AddComponent<BoolExperiment>() };
		var retention = showAds.AddComponent<TrackRetention>();
		retention.variant = adsVariant;
		retention.experiment = "Show Ads";

		// The HUD: the diamond count (a tap opens the buy window) and the fortune wheel.
		MenuScene.Button(inventory.hud, "Diamonds", "0", gui, "ShowPurchaseDiamond").transform.Find("Label").gameObject.AddComponent<DisplayCurrency>();
		MenuScene.Button(inventory.hud, "Wheel", "Fortune Wheel", gui, "ShowFortunaWheelPanel");

		// The buy window: diamond packs sold through billing, priced in the pay service's currency.
		GameObject buy = inventory.purchaseDiamondWindow;
		int[] packs = { 60, 330, 800 };
		string[] prices = { "¥6", "¥30", "¥68" };
		for (int i = 0; i < packs.Length; i++)
		{
			GameObject button = MenuScene.Button(buy, packs[i] + " Diamonds", prices[i], null, "Purchase");
			var pack = button.AddComponent<PurchasePack>();
			pack.sku = "diamonds." + packs[i];
			pack.diamondCount = packs[i];
			pack.priceLabel = button.transform.Find("Label").GetComponent<UILabel>();
			pack.countLabel = MenuScene.Label(button, "Count", "");
		}
		MenuScene.Button(buy, "Back", "Back", gui, "ShowPurchaseDiamond");

		// Too few diamonds: buy more, or watch a video (there is no ad service, so it fails).
		GameObject more = inventory.moreDiamondWindow;
		MenuScene.Label(more, "Message", "You need more diamonds.");
		MenuScene.Button(more, "Buy", "Get More", gui, "ShowPurchaseDiamond");
		var video = MenuScene.Button(more, "Video", "Watch a Video", null, "Watch").AddComponent<WatchVideo>();
		video.target = gui;
		video.successMessage = "Thanks for watching!";
		video.failMessage = "No video is available right now.";
		MenuScene.Button(more, "Back", "Back", gui, "ShowMoreDiamond");

		BuildDailyRewards(inventory, collector);
		BuildFortunaWheel(inventory, collector);
		BuildTicketLoot();
		BuildStores(inventory, collector);

		// The settings window: the coupon, the social pages and the offer wall.
		GameObject settings = inventory.settingsCamera.gameObject;
		MenuScene.Button(settings, "Coupon", "Redeem Coupon", gui, "ShowRedeemCoupon");
		MenuScene.Button(settings, "Twitter", "Follow Us", null, "Follow").AddComponent<TwitterFollow>().userId = "example";
		GameObject facebook = MenuScene.Button(settings, "Facebook", "Like Us", null, null);
		facebook.AddComponent<FacebookLike>().pageId = "example";
		facebook.AddComponent<IfFacebook>();
		MenuScene.Button(settings, "Offers", "Free Diamonds", null, "ShowOfferWall").AddComponent<ShowOffers>();
		BuildNameWindow(inventory);
	}

	/// <summary>The daily diamonds window (a week of growing amounts) and the daily gift with its button and window.</summary>
	static void BuildDailyRewards(Inventory inventory, InventoryCollector collector)
	{
		var daily = new GameObject("Daily Diamonds").AddComponent<DailyDiamonds>();
		daily.settings = inventory;
		daily.gifts = new List<DailyDiamonds.DiamondGift>();
		int[] amounts = { 5, 10, 15, 20, 25, 30, 50 };
		for (int i = 0; i < amounts.Length; i++)
		{
			GameObject day = MenuScene.Child(inventory.dailyDiamondsWindow, "Day " + (i + 1));
			var gift = new DailyDiamonds.DiamondGift { amount = amounts[i] };
			gift.day = MenuScene.Label(day, "Day", "");
			gift.diamond = MenuScene.Child(day, "Diamond");
			gift.diamond.AddComponent<UISprite>();
			gift.count = MenuScene.Label(day, "Count", amounts[i].ToString());
			gift.back = MenuScene.Child(day, "Back").AddComponent<UISlicedSprite>();
			daily.gifts.Add(gift);
		}
		MenuScene.Button(inventory.dailyDiamondsWindow, "Claim", "Claim", daily.gameObject, "ReceiveDiamonds");

		var gifts = new GameObject("Daily Gift").AddComponent<GiftInventory>();
		gifts.settings = inventory;
		gifts.collector = collector;
		gifts.key = "";
		gifts.gifts = new List<InvDatabase.GameItem> { Item("Apple", 5), Item("Bread", 3), Item("Arrow", 20), Item("Hand Torch", 1) };
		gifts.button = inventory.giftButton;
		gifts.button.AddComponent<BoxCollider>();
		MenuScene.Label(gifts.button, "Label", "Gift");
		var open = gifts.button.AddComponent<UIButtonMessage>();
		open.target = inventory.gameObject;
		open.functionName = "ShowGiftPanel";
		gifts.icon = MenuScene.Child(inventory.giftWindow, "Icon").AddComponent<UISlicedSprite>();
		gifts.itemName = MenuScene.Label(inventory.giftWindow, "Name", "");
		gifts.count = MenuScene.Label(inventory.giftWindow, "Count", "");
		MenuScene.Button(inventory.giftWindow, "Receive", "Receive", gifts.gameObject, "Receive");
	}

	/// <summary>The fortune wheel: its panel (exit, spin again for diamonds, the prize) and the wheel that a touch swiped across it spins,
	/// under its own camera away from the world.</summary>
	static void BuildFortunaWheel(Inventory inventory, InventoryCollector collector)
	{
		GameObject panel = inventory.fortunaWheelPanel;
		GameObject stage = inventory.fortunaWheelObject;
		var view = MenuScene.Child(stage, "Camera").AddComponent<Camera>();
		view.transform.localPosition = new Vector3(0f, 0f, -10f);
		var wheel = MenuScene.Child(MenuScene.Child(stage, "Pivot"), "Wheel").AddComponent<FortunaWheel>();
		stage.transform.localPosition = new Vector3(0f, 1000f, 0f);
		wheel.wheelRadius = 4f;
		wheel.touchSensitivity = 1f;
		wheel.respinCost = 10;
		wheel.wheelCamera = view;
		wheel.settings = inventory;
		wheel.inventory = collector;
		wheel.lootSound = wheel.gameObject.AddComponent<AudioSource>();
		wheel.purchaseSound = new AudioClip { name = "Spin Purchase", length = 1f };
		wheel.baseItem = EngineLoop.Asset(() => WheelItem(new GameObject("Prize")).gameObject);
		wheel.availablePrizes = new List<FortunaWheelItemData> { Prize("Apple", 3, 10), Prize("Bread", 2, 10), Prize("Arrow", 10, 8),
			Prize("Bullet", 10, 6), Prize("GunPowder", 3, 5), Prize("Fuel", 5, 5), Prize("Hand Torch", 1, 3), Prize("Food", 5, 8) };
		wheel.availableBigPrizes = new List<FortunaWheelItemData> { Prize("Bow", 150, 1), Prize("Sword", 100, 1) };
		// The prizes as the item database holds them, each with its loot.
		foreach (FortunaWheelItemData prize in wheel.availablePrizes.Concat(wheel.availableBigPrizes))
		{
			InvBaseItem item = InvDatabase.FindByName(prize.name);
			string name = prize.name;
			if (item.loot == null) item.loot = EngineLoop.Asset(() => LootPrefab(name));
		}

		GameObject exit = MenuScene.Button(panel, "Exit", "Exit", wheel.gameObject, "Exit");
		wheel.exitButton = exit.AddComponent<UIButton>();
		GameObject respin = MenuScene.Button(panel, "Spin Again", "Spin Again", wheel.gameObject, "AllowRespin");
		wheel.respinButton = respin.AddComponent<UIButton>();
		wheel.respinLabel = MenuScene.Label(respin, "Cost", "");
		GameObject diamonds = MenuScene.Button(panel, "Diamonds", "Get Diamonds", wheel.gameObject, "ShowPurchaseDiamond");
		wheel.diamondMessage = diamonds.GetComponent<UIButtonMessage>();
		wheel.diamondScale = diamonds.AddComponent<UIButtonScale>();
		wheel.prizeDialog = MenuScene.Child(panel, "Prize");
		wheel.prizeItem = WheelItem(MenuScene.Child(wheel.prizeDialog, "Item"));
		MenuScene.Button(wheel.prizeDialog, "OK", "OK", inventory.gameObject, "GameMode");
	}

	static FortunaWheelItem WheelItem(GameObject item)
	{
		MenuScene.Label(item, "Count", "");
		MenuScene.Child(item, "Icon").AddComponent<UISprite>();
		MenuScene.Child(item, "Shadow").AddComponent<UISprite>();
		return item.AddComponent<FortunaWheelItem>();
	}

	static FortunaWheelItemData Prize(string name, int count, int favor)
	{
		return new FortunaWheelItemData { name = name, count = count, favor = favor };
	}

	static InvDatabase.GameItem Item(string name, int count)
	{
		return new InvDatabase.GameItem { name = name, count = count };
	}

	/// <summary>A creature that dies under the creatures' manager may drop a ticket (surely the first of the day) or a diamond.
	/// The drops sit on the manager itself: its children are the creatures, counted and sent away when far.</summary>
	static void BuildTicketLoot()
	{
		GameObject mobs = GameObject.FindWithTag("MOBManager");
		var tickets = mobs.AddComponent<TicketLoot>();
		tickets.ticketLootInitial = Drop(mobs, "Ticket", 1f);
		tickets.ticketLootNormal = Drop(mobs, "Ticket", 0.1f);
		tickets.diamondLoot = Drop(mobs, "Diamond", 0.05f);
	}

	static ItemDropLoot Drop(GameObject parent, string item, float chance)
	{
		var drop = parent.AddComponent<ItemDropLoot>();
		drop.lootDrop = new LootDrop { prefab = EngineLoop.Asset(() => LootPrefab(item)), chance = chance };
		return drop;
	}

	/// <summary>The stores: the verify-purchase window; the diamond store in the bag (categories, items, specials that
	/// the experiments offer); the NPC store's offers; the ticket count that both show.</summary>
	static void BuildStores(Inventory inventory, InventoryCollector collector)
	{
		GameObject gui = inventory.gameObject;
		VerifyPurchase verify = inventory.verifyPurchaseWindow;
		verify.settings = inventory;
		verify.offerIcon = MenuScene.Child(verify.gameObject, "Icon").AddComponent<UISprite>();
		verify.offerName = MenuScene.Label(verify.gameObject, "Name", "");
		verify.offerDesc = MenuScene.Label(verify.gameObject, "Description", "");
		verify.askIcon = MenuScene.Child(verify.gameObject, "Price Icon").AddComponent<UISprite>();
		verify.askCost = MenuScene.Label(verify.gameObject, "Price", "");
		verify.purchaseButton = MenuScene.Button(verify.gameObject, "Buy", "Buy", verify.gameObject, "Purchase");
		MenuScene.Button(verify.gameObject, "Cancel", "Cancel", gui, "CloseVerifyPurchase");

		// The bag's locked rows (PlayInventory.cs): the one that unlocks next is bought for diamonds, at the price that its
		// experiment gives.
		StorageLockedRows locked = inventory.playerLockedRows;
		for (int i = 0; i < locked.storageRows.Length; i++)
		{
			GameObject row = locked.storageRows[i].row;
			row.AddComponent<BoxCollider>();
			MenuScene.Label(row, "Label", "Unlock");
			row.AddComponent<UIButtonMessage>().functionName = "VerifyPurchase";
			row.AddComponent<SplitforceVariant>().variantName = "Inventory Row " + (i + 2);
			var price = row.AddComponent<NumberExperiment>();
			price.Value = 20 * (i + 1);
			var purchase = row.AddComponent<StorageRowPurchase>();
			purchase.rows = locked;
			purchase.storage = locked.storage;
			purchase.unlockCount = 5;
			purchase.number = price;
			purchase.price = MenuScene.Label(row, "Price", "");
			purchase.askName = "Diamond";
			var access = row.AddComponent<VerifyPurchaseAccess>();
			access.settings = inventory;
			access.experiment = purchase;
			access.verifyName = "Verify Storage Row";
		}

		// The diamond store is a page of the bag.
		GameObject shop = inventory.invItemStore;
		Object.Destroy(inventory.storeItemsGo);
		inventory.storeItemsGo = shop;
		MenuScene.Button(inventory.inventoryGameObject, "Store", "Store", gui, "ShowItemsStore");
		MenuScene.Button(shop, "Back", "Back", gui, "CloseItemsStore");
		DisplayCount tickets = Tickets(shop, collector);
		GameObject items = MenuScene.Child(shop, "Items");
		items.AddComponent<UITable>();
		var book = items.AddComponent<StoreBook>();
		book.soldBlocks = Sold(("Glass", 10, 5), ("Brick", 20, 8), ("TNT", 1, 15));
		// An offer is named by its count (its row's first label), so each of a category has a count of its own.
		book.soldItems = Sold(("Apple", 5, 4), ("Bread", 3, 4), ("Sand Clock", 1, 30), ("Dragon Heart", 2, 60));
		book.soldWeapons = Sold(("Sword", 1, 25), ("Arrow", 20, 10), ("Shield", 2, 40));
		book.soldTools = Sold(("Pickaxe", 1, 20), ("Bucket", 1, 10));
		book.soldArmor = Sold(("Iron Helmet", 1, 30), ("Iron Armor", 2, 50));
		book.soldAnimals = Sold();
		book.soldPlants = Sold(("Oak Sapling", 2, 6));
		book.soldVehicles = Sold(("Saddle", 1, 40));
		GameObject templates = MenuScene.Child(shop, "Templates");
		templates.SetActive(false);
		book.template = StoreRow(templates, "Row", tickets);
		var categories = MenuScene.Child(shop, "Categories").AddComponent<StoreBookList>();
		categories.storeBook = book;
		categories.prefab = EngineLoop.Asset(Category);

		// The specials: items that the store's experiments offer, each bought through the verify window.
		GameObject specials = MenuScene.Child(shop, "Specials");
		specials.AddComponent<StoreExperiments>();
		for (int i = 1; i <= 2; i++)
		{
			GameObject special = MenuScene.Child(specials, "Special " + i);
			var offer = special.AddComponent<ItemExperiment>();
			offer.inventory = collector;
			SetField(offer, "_variant", special.AddComponent<SplitforceVariant>());
			SetField(offer, "offerLabel", MenuScene.Label(special, "Count", ""));
			SetField(offer, "offerIcon", MenuScene.Child(special, "Icon").AddComponent<UISprite>());
			SetField(offer, "askLabel", MenuScene.Label(special, "Price", ""));
			SetField(offer, "askIcon", MenuScene.Child(special, "Price Icon").AddComponent<UISprite>());
			var access = MenuScene.Button(special, "Buy", "Buy", null, "VerifyPurchase").AddComponent<VerifyPurchaseAccess>();
			access.settings = inventory;
			access.experiment = offer;
			access.verifyName = "Verify Store Purchase";
		}

		// The NPC store: three of its possible trades at a time, priced by the NPC.
		GameObject npc = inventory.storeNPC;
		var stock = npc.AddComponent<StoreInventory>();
		stock.possibleItems = new List<StoreInventory.Item> { Trade("Apple", 5, "Ticket", 1), Trade("Bread", 3, "Diamond", 5),
			Trade("Arrow", 20, "Ticket", 2), Trade("Sword", 1, "Diamond", 20), Trade("Fuel", 5, "Coal Ore", 10) };
		stock.storeItems = new List<StoreItem>();
		DisplayCount npcTickets = Tickets(npc, collector);
		for (int i = 1; i <= 3; i++) stock.storeItems.Add(StoreRow(npc, "Offer " + i, npcTickets).GetComponent<StoreItem>());
		MenuScene.Button(npc, "Close", "Close", gui, "GameMode");
		Object.FindObjectOfType<QuestManager>().storeInv = stock;
	}

	static List<StoreBook.CategoryItems> Sold(params (string name, int count, int diamonds)[] rows)
	{
		var sold = new List<StoreBook.CategoryItems>();
		foreach (var row in rows)
			sold.Add(new StoreBook.CategoryItems(InvDatabase.CreateItem(row.name, 0, 1)) { countByClick = row.count, diamonds = row.diamonds });
		return sold;
	}

	static StoreInventory.Item Trade(string offer, int count, string ask, int price)
	{
		return new StoreInventory.Item(Item(offer, count), Item(ask, price));
	}

	/// <summary>How many tickets the player holds.</summary>
	static DisplayCount Tickets(GameObject window, InventoryCollector collector)
	{
		GameObject label = MenuScene.Child(window, "Tickets");
		var count = label.AddComponent<DisplayCount>();
		SetField(count, "inventory", collector);
		SetField(count, "item", "Ticket");
		SetField(count, "count", label.AddComponent<UILabel>());
		return count;
	}

	/// <summary>A store's offer: what it gives (icon, count), what it asks (icon, price) and the button that buys it.</summary>
	static GameObject StoreRow(GameObject parent, string name, DisplayCount display)
	{
		GameObject row = MenuScene.Child(parent, name);
		var offer = row.AddComponent<StoreItem>();
		SetField(offer, "offerLabel", MenuScene.Label(row, "Count", ""));
		SetField(offer, "offerIcon", MenuScene.Child(row, "Icon").AddComponent<UISprite>());
		SetField(offer, "askLabel", MenuScene.Label(row, "Price", ""));
		SetField(offer, "askIcon", MenuScene.Child(row, "Price Icon").AddComponent<UISprite>());
		SetField(offer, "display", display);
		MenuScene.Button(row, "Buy", "Buy", row, "VerifyPurchase");
		return row;
	}

	/// <summary>A store category's radio button.</summary>
	static GameObject Category()
	{
		var button = new GameObject("Category");
		button.AddComponent<BoxCollider>();
		MenuScene.Label(button, "Label", "");
		button.AddComponent<UIAutoButtonKey>();
		button.AddComponent<UICheckbox>().startsChecked = false;
		button.AddComponent<UIRadioEvent>();
		return button;
	}

	/// <summary>The hub's name window, which the pet name, the bed name and the coupon code share: its title, the text
	/// field and the OK button with a message for each.</summary>
	static void BuildNameWindow(Inventory inventory)
	{
		if (inventory.petNameMessage != null) return;
		GameObject window = inventory.petNameWindow;
		inventory.petNameTitle = MenuScene.Label(window, "Title", "");
		var field = MenuScene.Child(window, "Name").AddComponent<UIInput>();
		field.label = inventory.petNameWindowLabel = inventory.couponCode = MenuScene.Label(field.gameObject, "Label", "");
		GameObject ok = MenuScene.Button(window, "OK", "OK", null, null);
		inventory.petNameMessage = ok.AddComponent<UIButtonMessage>();
		inventory.bedNameMessage = ok.AddComponent<UIButtonMessage>();
		inventory.couponMessage = ok.AddComponent<UIButtonMessage>();
		inventory.couponMessage.target = inventory.gameObject;
		inventory.couponMessage.functionName = "RedeemCoupon";
	}

	/// <summary>An inspector field that the script keeps private.</summary>
	static void SetField(object target, string field, object value)
	{
		for (System.Type type = target.GetType(); type != null; type = type.BaseType)
		{
			FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			if (info != null) { info.SetValue(target, value); return; }
		}
	}
}

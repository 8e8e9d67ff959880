/*
 * Plays the economy against the play scene and the menu host: the diamond balance, daily diamonds
 * and gifts, the fortune wheel, the bag's and the villager's stores, bag row unlocks, diamond
 * packs and billing, experiment settings, coupons and ad buttons. Each instance first spends the
 * static diamond balance, and Start writes the saved balance before Play, so every test begins
 * from a known number. Date-bound features are steered by writing their saved dates and indices to
 * PlayerPrefs before the scene starts, and outside services are replaced by files in the data
 * folder or, for coupons, a local server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Diamonds, daily rewards, the fortune wheel, the stores, packs, experiments, coupons and ad gates, played
/// through the play scene as its builders join them and the host's typed commands.</summary>
public class StoreTests : PlayTest
{
	/// <summary>
	/// Set only by Start; tests that never call it leave both null.
	/// </summary>
	Inventory hub;
	InventoryCollector bag;

	/// <summary>A new run: no diamonds in memory yet.</summary>
	public StoreTests()
	{
		// Spends the whole in-memory balance so diamonds from an earlier test don't carry into
		// this one.
		DiamondManager.Spend(DiamondManager.value);
	}

	/// <summary>Plays with the saved balance of diamonds (none: a first run).</summary>
	void Start(int diamonds)
	{
		// The balance is saved before the scene loads; 0 stands for a first run, which the first
		// test shows pays 500.
		PlayerPrefs.SetInt("Save Diamond", diamonds);
		Play();
		hub = Inventory.Instance;
		bag = player.GetComponentInChildren<InventoryCollector>();
	}

	[Fact]
	public void TheFirstRunGivesFiveHundredDiamondsThatTheHudCountsAndTheSavedPlayerKeeps()
	{
		Start(0);
		Assert.Equal(500, DiamondManager.value);
		// The sleep is wall-clock time, unlike the engine-time waits inside Do; the label is read
		// only after both.
		Thread.Sleep(3100);
		Do("wait 0.2");
		Assert.Contains("GUI/hud/Diamonds/Label: 500", Labels());

		// Registering the menu builder lets the Menu button load a menu scene; reloading the play
		// scene then checks the 500 is read back, not added again.
		EngineLoop.RegisterScene("Menu", MenuScene.Build);
		Do("click GUI/hud/Settings", "click GUI/Settings/Menu", "wait 8");
		Assert.Equal("Menu", Application.loadedLevelName);
		EngineLoop.LoadScene("PlayingMobile");
		EngineLoop.Run(1f);
		Assert.Equal(500, DiamondManager.value);
	}

	[Fact]
	public void OnANewDayTheDailyDiamondsWindowOpensAndClaimingPaysThatDay()
	{
		// A last claim one day and one minute ago, at index 1, makes today a new day: the window
		// shows day 2 paying 10, and claiming takes 100 to 110 and saves index 2.
		PlayerPrefs.SetString("Daily Diamonds", DateTime.Now.AddDays(-1).AddMinutes(-1).ToString());
		PlayerPrefs.SetInt("Daily Diamonds Index", 1);
		Start(100);
		Do("wait 3");
		string shown = Labels();
		Assert.DoesNotContain("GUI/dailyDiamondsWindow/Day 1/Count", shown);
		Assert.Contains("GUI/dailyDiamondsWindow/Day 2/Count: 10", shown);

		Do("click GUI/dailyDiamondsWindow/Claim");
		Assert.Equal(110, DiamondManager.value);
		Assert.False(hub.dailyDiamondsWindow.activeSelf);
		Assert.Equal(2, PlayerPrefs.GetInt("Daily Diamonds Index"));
	}

	[Fact]
	public void TheDailyGiftComesADayAfterTheLastAndGoesToTheBag()
	{
		// The bits from 21 up carry the drawn gift's index, as the next test reads with >> 21;
		// here they are set to 511 above yesterday's date.
		PlayerPrefs.SetInt("Gift Date", Helper.SerializeDate(DateTime.Now.AddDays(-1)) + (511 << 21));
		Start(100);
		List<InvDatabase.GameItem> gifts = Object.FindObjectOfType<GiftInventory>().gifts;
		Assert.True(hub.giftButton.activeSelf);

		Do("key G");
		Assert.Contains("GUI/giftWindow/Name: ", Labels());
		Do("click GUI/giftWindow/Receive");
		// Exactly one gift must be in the bag at its full count.
		Assert.Equal(1, gifts.Count(g => bag.Count(g.name) == g.count));
		Assert.False(hub.giftButton.activeSelf);
	}

	/// <summary>GiftInventory.cs:58 and :112 drew from all gifts but the last.</summary>
	[Fact]
	public void TheDailyGiftCanBeAnyOfTheGifts()
	{
		Start(100);
		var gift = Object.FindObjectOfType<GiftInventory>();
		var drawn = new HashSet<int>();
		// Deleting the saved date and rerunning Start makes the component draw again, 40 times;
		// the set of drawn indices must include the last gift's.
		for (int i = 0; i < 40; i++)
		{
			PlayerPrefs.DeleteKey("Gift Date");
			gift.SendMessage("Start");
			drawn.Add(PlayerPrefs.GetInt("Gift Date") >> 21);
		}
		Assert.Contains(gift.gifts.Count - 1, drawn);
	}

	/// <summary>Helper.cs:301 never swapped an item into the last place.</summary>
	[Fact]
	public void AShuffleCanMoveAnyItemIntoTheLastPlace()
	{
		var last = new HashSet<int>();
		// Forty shuffles of three items; each of the three values must reach the last slot at
		// least once.
		for (int i = 0; i < 40; i++)
		{
			var list = new List<int> { 0, 1, 2 };
			Helper.Shuffle(list);
			last.Add(list[2]);
		}
		Assert.Equal(3, last.Count);
	}

	[Fact]
	public void ASwipeSpinsTheFortuneWheelItsPrizeGoesToTheBagAndAnotherSpinCostsDiamonds()
	{
		Start(100);
		// A swipe across the wheel, then 20 s for it to stop; afterwards the panel is closed and
		// the prize dialog is open.
		Do("click GUI/hud/Wheel", "touch 540 460 -500 -260 0.3", "wait 20");
		FortunaWheel wheel = hub.fortunaWheelObject.GetComponentsInChildren<FortunaWheel>(true)[0];
		Assert.False(hub.fortunaWheelObject.activeSelf);
		Assert.True(wheel.prizeDialog.activeSelf);
		FortunaWheelItemData prize = wheel.prizeItem.data;
		// The bag holds the prize count divided by the item's durability, integer division: a
		// count of 200 on durability 100 lands as 2.
		Assert.Equal(prize.count / InvDatabase.FindByName(prize.name).durability, bag.Count(prize.name));

		Do("click GUI/fortunaWheelPanel/Prize/OK", "wait 0.1", "click GUI/hud/Wheel", "click GUI/fortunaWheelPanel/Spin Again");
		// A second spin costs 10, taking 100 to 90.
		Assert.Equal(90, DiamondManager.value);
		// A swipe that lets go on the wheel spins it as well.
		Assert.True(hub.fortunaWheelObject.activeSelf);
		Do("touch 540 460 -100 -60 0.3", "wait 20");
		Assert.False(hub.fortunaWheelObject.activeSelf);
	}

	[Fact]
	public void ACreatureDyingUnderTheCreaturesManagerDropsTheDaysFirstTicket()
	{
		Start(100);
		var prefab = Resources.Load<GameObject>("MobsPrefabs/Zombie");
		var zombie = (GameObject)Object.Instantiate(prefab, player.transform.position + new Vector3(3f, 0f, 0f), Quaternion.identity);
		// Parenting under the tagged manager puts the manager above the zombie, so
		// SendMessageUpwards reaches its TryDropTicket handler.
		zombie.transform.parent = GameObject.FindWithTag("MOBManager").transform;
		// What a creature's Health sends when it dies.
		zombie.SendMessageUpwards("TryDropTicket", zombie.transform);
		Assert.NotNull(GameObject.Find("Ticket(Clone)"));
		Assert.Equal(DateTime.Today.ToString(), PlayerPrefs.GetString("Ticket Date"));
	}

	[Fact]
	public void TheStoreInTheBagSellsForDiamondsAfterAskingAndRefusesWithTooFew()
	{
		// With 12 diamonds, 10 glass at 5 leaves 7; the brick offer that follows then changes
		// neither bag nor balance and opens the more-diamonds window.
		Start(12);
		Do("key I", "click GUI/inventoryGameObject/Store", "wait 0.1", "click GUI/inventoryGameObject/invItemStore/Items/X 10/Buy");
		string shown = Labels();
		Assert.Contains("GUI/Verify Purchase/Name: Glass", shown);
		Assert.Contains("GUI/Verify Purchase/Price: 5", shown);
		// Without the experiments' settings the store's specials offer nothing.
		Assert.DoesNotContain("Specials/Special 1/Count", shown);
		// Opening the confirmation spends nothing; only its Buy does.
		Assert.Equal(12, DiamondManager.value);
		Do("click GUI/Verify Purchase/Buy");
		Assert.Equal(7, DiamondManager.value);
		Assert.Equal(10, bag.Count("Glass"));

		Do("click GUI/inventoryGameObject/invItemStore/Items/X 20/Buy", "click GUI/Verify Purchase/Buy");
		Assert.Equal(7, DiamondManager.value);
		Assert.Equal(0, bag.Count("Brick"));
		Assert.True(hub.moreDiamondWindow.activeSelf);
	}

	[Fact]
	public void TheNPCStoreOffersThreeOfItsTradesAndSellsOneForItsPrice()
	{
		Start(100);
		bag.Collect("Ticket", 0, 5);
		bag.Collect("Coal Ore", 0, 10);
		// The villager, whose quest dialog offers its store.
		QuestManager.instance.store = GameObject.Find("Villager").GetComponent<NPCStore>();
		// A store option that names no price range, as a quest's file writes it, sells at the stock's prices.
		var option = (QuestXml.Store)new System.Xml.Serialization.XmlSerializer(typeof(QuestXml.Store)).Deserialize(new StringReader("<Store/>"));
		// The built action opens the villager's store window on the next frame.
		option.Create(null).Activate();
		Do("wait 0.1");
		Assert.True(hub.storeNPC.activeSelf);
		Assert.Contains("GUI/storeNPC/Offer 3/Price: ", Labels());
		// Each trade's ask count must equal that of the stock entry with the same offer name.
		foreach (StoreInventory.Item trade in QuestManager.instance.store.GetItems())
			Assert.Equal(QuestManager.instance.storeInv.possibleItems.First(stock => stock.offer.name == trade.offer.name).ask.count, trade.ask.count);

		Do("click GUI/storeNPC/Offer 1/Buy");
		// The name is read from the confirmation window before buying, since the test does not fix
		// which trade sits in Offer 1.
		string offer = hub.verifyPurchaseWindow.offerName.text;
		Do("click GUI/Verify Purchase/Buy");
		Assert.True(bag.Count(offer) > 0);
	}

	[Fact]
	public void ALockedRowOfTheBagIsBoughtForDiamonds()
	{
		// An install of this version, whose bag starts with locked rows.
		PlayerPrefs.SetString("Install Version", "9.1");
		Start(50);
		// This storage starts with 9 unlocked slots; row 2 for 20 leaves 30 diamonds and 14 slots,
		// and row 3 then asks 40.
		var storage = (InventoryStorage)bag.storage[1];
		Assert.Equal(9, storage.unlocked);
		Do("key I", "click GUI/inventoryGameObject/invInventory/Unlock Row 2", "click GUI/Verify Purchase/Buy");
		Assert.Equal(30, DiamondManager.value);
		Assert.Equal(14, storage.unlocked);
		Assert.Contains("GUI/inventoryGameObject/invInventory/Unlock Row 3/Price: 40", Labels());
	}

	[Fact]
	public void PacksAreListedAndATapStartsAPaymentThatBillingNeverCompletes()
	{
		Host.Start(dataFolder);
		// The menu's paid mode shows its price, but neither this nor the pack tap below grants
		// premium.
		Do("click Menu/Main/Play", "click Menu/Worlds/List/New World/Button", "click Menu/NewWorld/Mode/Buy Creative");
		Assert.Contains("Menu/NewWorld/Mode/Buy Creative/Price: ¥18", Labels());
		Assert.False(IfPremium.Enabled());

		Start(100);
		Do("click GUI/hud/Diamonds");
		string shown = Labels();
		foreach (int pack in new[] { 60, 330, 800 }) Assert.Contains("GUI/purchaseDiamondWindow/" + pack + " Diamonds/Count: " + pack, shown);
		Do("click GUI/purchaseDiamondWindow/60 Diamonds", "wait 2");
		// The payment start is seen only in the log; the balance stays 100.
		Assert.Contains("StratStvPay", log.ToString());
		Assert.Equal(100, DiamondManager.value);
		Assert.False(IfPremium.Enabled());

		// A store's answer whose receipt its key doesn't sign is refused, and marks the player a pirate.
		var paid = (Action<PurchaseEvent>)typeof(Unibiller).GetField("onPurchaseCompleteEvent", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		paid(new PurchaseEvent(Unibiller.GetPurchasableItemById("diamonds.60"), "{\"json\": \"{}\", \"signature\": \"AAAA\"}"));
		Assert.Equal(100, DiamondManager.value);
		Assert.True(P.IsPirate());
		Assert.False(IfPremium.Enabled());
	}

	[Fact]
	public void TheExperimentsSettingsChangeAPriceAnOfferAndAFlagAndRetentionIsTracked()
	{
		// The file prices row 2 at 5, turns the show-ads flag on and makes special 1 give 3 apples
		// for 7 diamonds, so 100 becomes 93; the start date two days back lets the retention goal
		// be logged.
		File.WriteAllText(Path.Combine(dataFolder, "splitforce.json"), "{\"Inventory Row 2\": {\"Inventory Row 2\": 5}, \"Show Ads\": {\"Show Ads\": true}, "
			+ "\"Store - Item 1\": {\"OfferName\": \"Apple\", \"OfferData\": 0, \"OfferCount\": 3, \"AskName\": \"Diamond\", \"AskData\": 0, \"AskCount\": 7}}");
		PlayerPrefs.SetString("StartDateTime", DateTime.Now.AddDays(-2).ToString());
		PlayerPrefs.SetString("Install Version", "9.1");
		Start(100);
		Assert.True(Object.FindObjectOfType<BoolExperiment>().Value);
		Assert.Contains("SplitForce: Show Ads goal 1-Day Retention Rate", log.ToString());

		Do("key I");
		Assert.Contains("invInventory/Unlock Row 2/Price: 5", Labels());
		Do("click GUI/inventoryGameObject/Store", "wait 0.1", "click GUI/inventoryGameObject/invItemStore/Specials/Special 1/Buy", "click GUI/Verify Purchase/Buy");
		Assert.Equal(93, DiamondManager.value);
		Assert.Equal(3, bag.Count("Apple"));
	}

	[Fact]
	public void ACouponIsRedeemedOnceAtTheCouponServiceForItsDiamonds()
	{
		string codes = Path.Combine(dataFolder, "codes.txt");
		File.WriteAllText(codes, "123-456-789 100\n");
		// Listening on port 0 makes the OS pick a free port, which is read and released for the
		// coupon server to take.
		var free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		using (var service = new CouponServer(codes, port))
		{
			// Points the game's coupon host name at the local server.
			File.WriteAllText(Path.Combine(dataFolder, "hosts"), "www.game-services.example " + service.Url + "\n");
			Start(10);
			// The spaced code pays; the same digits without spaces are then refused as already
			// redeemed.
			Redeem("123 456 789");
			Assert.Contains("GUI/Message/Text: Awarded 100 Diamonds!", Labels());
			Assert.Equal(110, DiamondManager.value);

			Do("click GUI/Message/Ok");
			Redeem("123456789");
			Assert.Contains("GUI/Message/Text: Coupon already redeemed.", Labels());
		}
		// After the server is disposed, a new code shows the same refusal text and the balance
		// stays 110.
		Do("click GUI/Message/Accept");
		Redeem("111222333");
		Assert.Contains("GUI/Message/Text: Coupon already redeemed.", Labels());
		Assert.Equal(110, DiamondManager.value);
	}

	void Redeem(string code)
	{
		// Coupon entry reuses the pet name window's field and OK button.
		Do("click GUI/hud/Settings", "click GUI/Settings/Coupon", "type GUI/petNameWindow/Name " + code, "click GUI/petNameWindow/OK", "wait 0.5");
	}

	[Fact]
	public void WithNoAdServiceTheAdAndSocialButtonsShowNoAdAndAVideoFails()
	{
		Start(100);
		Do("click GUI/hud/Settings");
		string shown = Labels();
		Assert.Contains("GUI/Settings/Facebook/Label: Like Us", shown);
		Assert.DoesNotContain("GUI/Settings/Offers", shown);
		Do("click GUI/Settings/Twitter");
		Assert.Contains("Following user example in twitter", log.ToString());
		Assert.Null(Object.FindObjectOfType<IfChartboost>());
		// With no ad service the offers button is absent and ads are off; the video button below
		// ends in a toast instead of a reward.
		Assert.False(AdManager.displayAds);

		// As a purchase with too few diamonds opens it.
		hub.ShowMoreDiamond();
		Do("click GUI/moreDiamondWindow/Video", "wait 2");
		Assert.Contains("GUI/Notify/Toast/Label: No video is available right now.", Labels());
	}
}

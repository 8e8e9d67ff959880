using System;
using Blocksters.Terrain.chunk;
using UnityEngine;
using Xunit;

/// <summary>Quests and achievements in the play scene: the villager's quests (Resources/Quests), their windows and the journal;
/// the achievements (Resources/Achievements), their window and rewards.</summary>
public class QuestTests : PlayTest
{
	const string Window = "GUI/questNPCGameObject/";
	const string Rows = "GUI/achieveGameObject/List/Contents/Achievement(Clone)/";

	static Quest Quest(string title) { return QuestManager.instance.questsTitle[title]; }

	/// <summary>The notices that the quests and achievements queued go with the test, as with a new run.</summary>
	public override void Dispose()
	{
		Notify.message.Clear();
		base.Dispose();
	}

	/// <summary>A hummingbird's death, struck by the named item or by hand.</summary>
	static void Kill(string hitBy) { MasterDatabase.instance.OnKilled((byte)MOBTypes.HUMMINGBIRD, hitBy == null ? null : InvDatabase.FindByName(hitBy)); }

	/// <summary>The quest files of a test in place of the shipped ones.</summary>
	void PlayQuest(string xml) { Play(() => QuestManager.instance.questFiles = new[] { TextAsset.FromText(xml) }); }

	[Fact]
	public void TheVillagerStandsOnTheGroundAtTheStartOfHillyLand()
	{
		// Seed s16: hills, the start twelve blocks up; the villager stands two blocks off it, its feet (0.9 below its
		// middle) on the ground.
		Play(Quiet, "s16");
		Vector3 at = GameObject.Find("Villager").transform.position;
		int feet = Mathf.RoundToInt(at.y - 0.9f);
		Do("creatures", "block -2 " + (feet - 1) + " 2", "block -2 " + feet + " 2");
		string shown = screen.ToString();
		Assert.Contains("Villager (NPC) at (-1.5, " + at.y.ToString("F1") + ", 2.5)", shown);
		Assert.Contains("Sod at (-2, " + (feet - 1) + ", 2)", shown);
		Assert.Contains("None at (-2, " + feet + ", 2)", shown);
		Do("click Villager");
		Assert.Contains(Window + "Text: Hello, neighbour!", Labels());
	}

	[Fact]
	public void TheVillagerOffersItsQuestTracksEachObjectiveStepByStepAndGivesTheRewards()
	{
		Play();
		var experience = player.GetComponent<Experience>();
		Do("click Villager");
		Assert.Contains(Window + "Text: Hello, neighbour! My garden needs a pair of hands. Will you help me?", Labels());
		Do("click " + Window + "Accept");
		Assert.Equal("dig", Quest("Garden").StepID);
		Do("click " + Window + "Done");
		Assert.Equal("dig", Quest("Garden").StepID);

		// Digging down breaks the ground and brings up dirt; then a jump and a walk.
		Do("click " + Window + "Later", "mouse 0 -300", "key Mouse0 11", "wait 2", "key Space", "key W 1", "click Villager", "click " + Window + "Done");
		Assert.Equal("rest", Quest("Garden").StepID);
		Do("click " + Window + "Thank you");
		Assert.Equal("rest", Quest("Garden").StepID);

		int exp = experience.curExp;
		Do("click " + Window + "Later", "wait 5", "click Villager", "click " + Window + "Thank you");
		Assert.True(Quest("Garden").IsComplete());
		Assert.Equal(exp + 20, experience.curExp);
		Assert.Equal(3, Collector.Count("Apple"));
		Assert.True(RecipeManager.IsUnlocked("Fence"));
		Assert.False(QuestManager.instance.panel.activeInHierarchy);
	}

	[Fact]
	public void ObjectivesOfOtherJobsAreTrackedAsThePlayerPlacesEatsKillsAndCrafts()
	{
		Play(() => CharPrefs.Current().SetString("Quest: Garden", "#end"));
		Collector.Collect("Dirt", 0, 1);
		Collector.Collect("Apple", 0, 1);
		Do("click Villager", "click " + Window + "Accept", "click " + Window + "Later");
		Assert.Equal("work", Quest("Chores").StepID);

		// A block placed from the hand; a creature's death (its job is not joined yet: the call its health makes).
		Do("click GUI/quickSlotBar/Dirt", "mouse 0 -25", "key Mouse1");
		MasterDatabase.instance.OnKilled((byte)MOBTypes.HUMMINGBIRD, null);
		Do("key J");
		string journal = Labels();
		Assert.Contains("Place Dirt: [00FF00]1/1[-]", journal);
		Assert.Contains("Kill HUMMINGBIRD: [00FF00]1/1[-]", journal);
		Do("key Backspace", "click Villager", "click " + Window + "Done");
		Assert.Equal("work", Quest("Chores").StepID);

		// A ladder laid out on the bag's crafting grid (not joined yet: what the grid's slots would hold).
		Do("click " + Window + "Later", "key I", "wait 0.1", "click GUI/inventoryGameObject/invPlayerTabs/Crafting");
		CraftingOutputSlot grid = QuestManager.FindCraft("Player");
		grid.craftSlots[0].item = InvDatabase.CreateItem("Wood", 0, 1);
		grid.craftSlots[2].item = InvDatabase.CreateItem("Wood", 0, 1);
		Do("key I", "click Villager", "click " + Window + "Done");
		Assert.Equal("snack", Quest("Chores").StepID);

		// An apple eaten from the hand: the step moves on by itself, and its end gives the reward.
		Do("click " + Window + "Thanks", "click GUI/quickSlotBar/Apple", "key E", "wait 2", "key J");
		Assert.Contains("Have Player consume Apple: [00FF00]1/1[-]", Labels());
		int diamonds = DiamondManager.value;
		Do("key Backspace", "wait 1", "click Villager");
		Assert.Contains(Window + "Text: Tasty, aren't they? Here is something for your work.", Labels());
		Do("click " + Window + "Thanks");
		Assert.True(Quest("Chores").IsComplete());
		Assert.Equal(diamonds + 2, DiamondManager.value);
	}

	[Fact]
	public void ChoresAsksForItsLadderEvenBeforeTheBagsCraftingTabWasShown()
	{
		Play(() => CharPrefs.Current().SetString("Quest: Garden", "#end"));
		Do("click Villager", "click " + Window + "Accept", "click " + Window + "Done");
		Assert.DoesNotContain("NullReferenceException", log.ToString());
		Assert.Equal("work", Quest("Chores").StepID);
	}

	[Fact]
	public void TheWindowShowsTheStepWithItsRewardsAndTheJournalTheQuestsFollowedWithTheirProgress()
	{
		Play();
		Do("click Villager");
		string window = Labels();
		Assert.Contains(Window + "Option 1/Label: Accept", window);
		Assert.Contains(Window + "Option 2/Label: Not now", window);
		Assert.Contains(Window + "Quest/Label(Clone): The Garden", window);
		Assert.Contains(Window + "Quest/Rewards(Clone)/You will receive:(Clone): You will receive:", window);
		Assert.Contains(Window + "Quest/Rewards(Clone)/Label(Clone): +20 Exp", window);
		Assert.Contains(Window + "Quest/Rewards(Clone)/Item(Clone)/Count: x 3", window);
		Assert.Contains(Window + "Quest/Rewards(Clone)/Recipe(Clone)/Title: Fence", window);

		Do("click " + Window + "Accept", "click " + Window + "Later");
		Assert.DoesNotContain(Window, Labels());
		Collector.Collect("Dirt", 0, 1);
		Collector.Collect("Dirt", 0, 1);
		Do("key J");
		string journal = Labels();
		Assert.Contains("GUI/questGameObject/List/Entry(Clone)/Title: Garden", journal);
		Assert.Contains("GUI/questGameObject/List/Entry(Clone)/Contents/Label(Clone): Break a block, collect three dirt, jump and walk.", journal);
		Assert.Contains("GUI/questGameObject/List/Entry(Clone)/Contents/Label(Clone): Collect Dirt: [FF0000]2/3[-]", journal);
		Do("key Backspace");
		Assert.DoesNotContain("GUI/questGameObject", Labels());
	}

	[Fact]
	public void TheDailyQuestComesBackOnANewDayAndCountsItsCompletions()
	{
		Play(() => {
			CharPrefs prefs = CharPrefs.Current();
			prefs.SetString("Quest: Garden", "#end");
			prefs.SetString("Quest: Chores", "#end");
			prefs.SetString("Quest: Errand", "#end");
			prefs.SetInt("Quest Complete: Errand", 1);
			prefs.SetString("Daily: Errand", DateTime.Now.Date.AddDays(-1).ToShortDateString());
		});
		GameObject mark = UnityEngine.Object.FindObjectOfType<NPCButton>().button;
		Assert.True(mark.activeSelf);
		// The daily completion of yesterday counts for the achievement of daily quests.
		Assert.Contains("GUI/hud/Achievements/Count: 1", Labels());
		Collector.Collect("Dirt", 0, 2);
		// Its bigger reward waits for two completions before this one.
		Do("click Villager", "click " + Window + "Accept", "click " + Window + "My third");
		Assert.Equal("fetch", Quest("Errand").StepID);
		Do("click " + Window + "Here you are");
		Assert.True(Quest("Errand").IsComplete());
		Assert.Equal(0, Collector.Count("Dirt"));
		Assert.Equal(2, CharPrefs.Current().GetInt("Quest Complete: Errand", 0));
		Assert.Equal(DateTime.Now.Date.ToShortDateString(), CharPrefs.Current().GetString("Daily: Errand", ""));
		EngineLoop.Run(0.1f);
		Assert.False(mark.activeSelf);
	}

	[Fact]
	public void QuestAndAchievementProgressComesBackAfterLeavingAndLoading()
	{
		Host.Start(dataFolder);
		Do("click Menu/Main/Play", "click Menu/Worlds/List/New World/Button", "type Menu/NewWorld/Name Hill", "type Menu/NewWorld/Seed flat",
			"click Menu/NewWorld/Create", "click Menu/Profiles/List/New Character/Play", "type Menu/ProfileName/Name Ann", "click Menu/ProfileName/Create", "wait 6",
			"click Villager", "click " + Window + "Accept", "click " + Window + "Later", "mouse 0 -300", "key Mouse0 3",
			"click GUI/hud/Settings", "click GUI/Settings/Menu", "wait 8",
			"click Menu/Main/Play", "click Menu/Worlds/List/Hill/Play", "click Menu/Profiles/List/Ann/Play", "wait 6", "key J");
		Assert.Equal("dig", Quest("Garden").StepID);
		Assert.Contains("GUI/questGameObject/List/Entry(Clone)/Title: Garden", Labels());
		Do("key Backspace", "key H", "wait 0.1");
		Assert.Contains("Contents/Achievement(Clone)/Count: 1/3", Labels());
	}

	[Fact]
	public void TheDragonQuestMovesOnStepByStepAsEachOfItsNodesSaysAndTheVillagersStoreRefusesTooFewDiamonds()
	{
		// Garden, Chores and today's Errand done, so the villager's next quest is Dragon, once the player is level 2.
		Play(() => {
			CharPrefs prefs = CharPrefs.Current();
			prefs.SetString("Quest: Garden", "#end");
			prefs.SetString("Quest: Chores", "#end");
			prefs.SetString("Quest: Errand", "#end");
			prefs.SetString("Daily: Errand", DateTime.Now.Date.ToShortDateString());
		});
		Quest dragon = Quest("Dragon");
		QuestManager quests = QuestManager.instance;
		MOBManagement mobs = UnityEngine.Object.FindObjectOfType<MOBManagement>();
		GameObject villager = GameObject.Find("Villager");
		GameObject mark = villager.GetComponent<NPCButton>().button;
		Assert.False(mark.activeSelf);
		player.SendMessage("AddjustCurrentExperience", 45);
		Do("wait 0.1", "click Villager");
		Assert.True(mark.activeSelf);
		Assert.Contains(Window + "Text: A dragon is coming this way. Will you help me?", Labels());

		// Accept (Chores has ended) puts the quest in the journal, whose HUD mark lights once the window is shut.
		Do("click " + Window + "Accept", "click " + Window + "Done");
		Assert.Equal("look", dragon.StepID);
		Do("click " + Window + "Later");
		Assert.True(quests.attention.enabled);
		Do("mouse 30 0", "click Villager", "click " + Window + "Done", "click " + Window + "Done");
		Assert.Equal("journal", dragon.StepID);
		Do("click " + Window + "Later", "key J");
		Assert.Contains("GUI/questGameObject/List/Entry(Clone)/Contents/Label(Clone): Open your journal.", Labels());
		Do("key Backspace", "click Villager", "click " + Window + "Done");
		Assert.Equal("store", dragon.StepID);

		// The villager's store: three trades drawn from the NPC stock for the villager, priced by its option.
		UnityEngine.Random.seed = 3;
		Do("click " + Window + "Trade", "wait 0.1");
		var offers = villager.GetComponent<NPCStore>().GetItems();
		Assert.Equal(3, offers.Count);
		int diamondOffer = offers.FindIndex(o => o.ask.name == "Diamond");
		Assert.True(diamondOffer >= 0, "the seed draws a trade that asks diamonds");
		string row = "GUI/storeNPC/Offer " + (diamondOffer + 1) + "/";
		Assert.Contains(row + "Price: " + offers[diamondOffer].ask.count, Labels());
		DiamondManager.Spend(DiamondManager.value - offers[diamondOffer].ask.count + 1);
		int diamonds = DiamondManager.value;
		Do("click " + row + "Buy", "click GUI/Verify Purchase/Buy");
		Assert.True(Hub.moreDiamondWindow.activeSelf);
		Assert.Equal(diamonds, DiamondManager.value);
		Assert.Equal(0, Collector.Count(offers[diamondOffer].offer.name));
		Do("key Backspace", "click Villager", "click " + Window + "Trade");
		Assert.Equal("store", dragon.StepID);

		// Its Close button moves the step on by itself and opens the villager's window, and the player stays put while it is open.
		Do("click GUI/storeNPC/Close", "wait 0.5");
		Assert.Equal("dragon", dragon.StepID);
		Vector3 at = player.transform.position;
		Do("key W 1");
		Assert.Equal(at, player.transform.position);
		Do("click Villager", "click " + Window + "Ready");
		Assert.Equal("burnt", dragon.StepID);
		Assert.Empty(mobs.GetComponentsInChildren<Health>());
		Assert.False(mobs.spawnMobs);

		// The dragon comes 6 m ahead and breathes on the player till the player dies; after the respawn the window
		// comes back by itself with the dog's egg.
		Do("click " + Window + "OK", "wait 3", "creatures");
		Assert.Contains("Dragon (Enemy)", screen.ToString());
		Do("wait 20");
		Assert.Contains("Killed by:Dragon(Clone), what:Player", log.ToString());
		Assert.Equal("burnt", dragon.StepID);
		Do("click GUI/dieGameObject/Panel/Respawn", "wait 1");
		Assert.Equal("dog", dragon.StepID);
		Assert.Contains(Window + "Text: You were burnt! Take my dog's egg and let the dog fight the dragon.", Labels());
		Do("click " + Window + "Done");
		Assert.Equal("dog", dragon.StepID);

		// The dog fights the dragon and grows to level 2 as it dies.
		Do("click " + Window + "Later", "mouse 0 -3", "click GUI/quickSlotBar/Dog Egg", "key Mouse1", "wait 1", "click GUI/petNameWindow/OK");
		var dog = GameObject.Find("MOBManager/Dog(Clone)").GetComponent<PetExperience>();
		for (int i = 0; i < 200 && dog.curLvl < 1; i++) Do("wait 0.1");
		// The dragon's body still lies there a moment, so the next step waits till it has gone.
		Do("click Villager", "click " + Window + "Done", "click " + Window + "Done");
		Assert.Equal("gone", dragon.StepID);
		Do("click " + Window + "Later", "wait 2", "click Villager", "click " + Window + "Done");
		Assert.Null(GameObject.Find("MOBManager/Dragon(Clone)"));
		Assert.Equal("saddle", dragon.StepID);
		Assert.True(mobs.spawnMobs);

		// A saddle from the store in the bag, which the villager opens (with the diamonds spent above given back).
		Do("click " + Window + "Done");
		Assert.Equal("saddle", dragon.StepID);
		DiamondManager.Award(40);
		Do("click " + Window + "Show me");
		Assert.True(Hub.inventoryGameObject.activeSelf);
		Do("click GUI/inventoryGameObject/Store", "wait 0.1", "click GUI/inventoryGameObject/invItemStore/Categories/Vehicles", "wait 0.1",
			"click GUI/inventoryGameObject/invItemStore/Items/Row(Clone)/Buy", "click GUI/Verify Purchase/Buy", "key I", "click Villager", "click " + Window + "Done");
		Assert.Equal("ride", dragon.StepID);

		// A horse ridden (the dog sent away first, so that the tap meets the horse).
		Do("click " + Window + "Done");
		Assert.Equal("ride", dragon.StepID);
		var horse = (GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("MobsPrefabs/Horse"), player.transform.position + player.transform.forward * 2f, Quaternion.identity);
		horse.transform.parent = mobs.transform;
		Do("click " + Window + "Later", "click GUI/hud/Summon", "mouse 0 3", "mouse 0 -2", "click GUI/quickSlotBar/Saddle", "key Mouse0", "key X",
			"click Villager", "click " + Window + "Done");
		Assert.Equal("bye", dragon.StepID);

		// Farewell: the reward, the end, and the villager goes in a flash.
		var experience = player.GetComponent<Experience>();
		int exp = experience.curExp;
		Do("click " + Window + "Farewell", "wait 1");
		Assert.True(dragon.IsComplete());
		Assert.Equal(exp + 30, experience.curExp);
		Assert.Null(GameObject.Find("Villager"));
	}

	[Fact]
	public void DescriptionsTakenFromTheIntroKeepTheIntroOfEachLanguage()
	{
		PlayQuest(@"<quest npc=""Villager"" title=""Hello"">
  <step id=""#start"">
    <intro>Hello</intro>
    <desc><intro/></desc>
    <desc lang=""DE"">Wieder da?</desc>
    <option text=""Bye"" to=""#close""/>
  </step>
</quest>");
		T.currentLanguage = T.LanguageCode.DE;
		try
		{
			Do("click Villager");
			Assert.Equal("Hello", QuestManager.instance.questContent.text);
			Do("click " + Window + "Bye", "click Villager");
			Assert.Equal("Wieder da?", QuestManager.instance.questContent.text);
		}
		finally { T.currentLanguage = T.LanguageCode.EN; }
	}

	[Fact]
	public void AStepWithAnEmptyRewardsListStillLoadsAndShows()
	{
		PlayQuest(@"<quest npc=""Villager"" title=""Hello"">
  <step id=""#start"">
    <intro>Nothing for you yet.</intro>
    <rewards/>
    <option text=""Bye"" to=""#close""/>
  </step>
</quest>");
		Do("click Villager");
		Assert.Contains(Window + "Text: Nothing for you yet.", Labels());
	}

	[Fact]
	public void BreakingKillingAndLevellingUpCountTowardsAchievementsThatCompleteAtTheirCount()
	{
		Play();
		Do("mouse 0 -300", "key Mouse0 3");
		Assert.Equal(1, CharPrefs.Current().GetInt("Achieve: Digger break ", 0));
		Assert.DoesNotContain("GUI/hud/Achievements/Count", Labels());
		Do("key Mouse0 6");
		Assert.Contains("GUI/hud/Achievements/Count: 1", Labels());

		Kill("Sword");
		Assert.Contains("GUI/hud/Achievements/Count: 2", Labels());
		player.SendMessage("AddjustCurrentExperience", 45);
		Assert.Contains("GUI/hud/Achievements/Count: 3", Labels());
		Assert.True(UnityEngine.Object.FindObjectOfType<AchievementManager>().attention.enabled);
	}

	[Fact]
	public void TheAchievementsKeyOpensTheWindowWhoseTabsListEachCategorysAchievementsWithTheirProgress()
	{
		Play();
		Do("mouse 0 -300", "key Mouse0 3", "key H", "wait 0.1");
		string window = Labels();
		Assert.Contains("GUI/achieveGameObject/Categories/Tab(Clone)/Label: Player", window);
		Assert.Contains("GUI/achieveGameObject/Categories/Tab(Clone)/Label: Combat", window);
		Assert.Contains(Rows + "Title: Digger", window);
		Assert.Contains(Rows + "Description: Break 3 blocks.", window);
		Assert.Contains(Rows + "Count: 1/3", window);
		Assert.Contains(Rows + "Rewards/Exp(Clone): +10 Exp", window);
		Assert.DoesNotContain(Rows + "Title: Hunter", window);

		Do("click GUI/achieveGameObject/Categories/Combat", "wait 0.1");
		window = Labels();
		Assert.Contains(Rows + "Title: Hunter", window);
		Assert.Contains(Rows + "Description: Kill Enemy with the Hand.", window);
		Assert.DoesNotContain(Rows + "Title: Digger", window);
		Do("key H");
		Assert.DoesNotContain("GUI/achieveGameObject", Labels());
	}

	[Fact]
	public void ACompletedAchievementsRewardIsClaimedOnceAndGiven()
	{
		Play();
		var experience = player.GetComponent<Experience>();
		Do("mouse 0 -300", "key Mouse0 9", "key H", "wait 0.1");
		int exp = experience.curExp, diamonds = DiamondManager.value;
		Do("click GUI/achieveGameObject/List/Contents/Grown Up/Claim");
		Assert.Equal(diamonds, DiamondManager.value);
		Do("click GUI/achieveGameObject/List/Contents/Digger/Claim", "click GUI/achieveGameObject/List/Contents/Digger/Claim");
		Assert.Equal(exp + 10, experience.curExp);
		Assert.Contains(Rows + "Reward: Complete", Labels());
		Assert.Equal(1, CharPrefs.Current().GetInt("Achieve: Digger", 0));

		Do("key H");
		Assert.DoesNotContain("GUI/hud/Achievements/Count", Labels());
	}

	[Fact]
	public void AKillByHandCountsForAnAchievementOfKillsByHand()
	{
		Play();
		Kill("Sword");
		Assert.Equal(0, CharPrefs.Current().GetInt("Achieve: Boxer kill 255", 0));
		Kill(null);
		Assert.Equal(1, CharPrefs.Current().GetInt("Achieve: Boxer kill 255", 0));
	}
}

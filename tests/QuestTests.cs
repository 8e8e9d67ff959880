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
		Do("creatures", "block 2 " + (feet - 1) + " 2", "block 2 " + feet + " 2");
		string shown = screen.ToString();
		Assert.Contains("Villager (NPC) at (2.5, " + at.y.ToString("F1") + ", 2.5)", shown);
		Assert.Contains("Sod at (2, " + (feet - 1) + ", 2)", shown);
		Assert.Contains("None at (2, " + feet + ", 2)", shown);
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
		Do("click Villager", "click " + Window + "Accept", "click " + Window + "Here you are");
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

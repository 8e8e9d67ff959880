// The PlayingMobile scene's achievements: the achievement manager with its categories (Resources/Achievements,
// a file each), the achievements window (the hub's achieveGameObject, which the Achievements key opens) with a
// tab for each category and a row for each achievement, and the HUD's achievements button, which counts the
// rewards waiting to be claimed.
using System.Collections.Generic;
using UnityEngine;

public static partial class PlayScene
{
	static partial void BuildAchievements(GameObject camera)
	{
		Inventory inventory = GameObject.FindWithTag("Settings").GetComponent<Inventory>();
		var manager = new GameObject("Achievements").AddComponent<AchievementManager>();
		manager.settings = inventory;
		manager.playerExp = player.GetComponent<Experience>();
		manager.collector = player.transform.Find("Inventory").GetComponent<InventoryCollector>();
		manager.achievementsList = new List<AchievementManager.AchieveData>();
		foreach (Achievement.Category category in new[] { Achievement.Category.Player, Achievement.Category.Combat })
			manager.achievementsList.Add(new AchievementManager.AchieveData { category = category, achievements = Resources.Load<TextAsset>("Achievements/" + category) });
		// The recipes that recipe rewards unlock (PlayCrafting.cs).
		manager.recipesList = new List<AchievementManager.RecipeData> {
			new AchievementManager.RecipeData { category = RecipeManager.Category.Table, manager = GameObject.Find("Recipes/Table").GetComponent<RecipeManager>() },
			new AchievementManager.RecipeData { category = RecipeManager.Category.Furnace, manager = GameObject.Find("Recipes/Furnace").GetComponent<RecipeManager>() },
			new AchievementManager.RecipeData { category = RecipeManager.Category.Cauldron, manager = GameObject.Find("Recipes/Cauldron").GetComponent<RecipeManager>() } };

		// The HUD's button: it opens the window and shows how many rewards wait, with a mark while one is new.
		GameObject button = MenuScene.Button(inventory.hud, "Achievements", "Achievements", manager.gameObject, "ShowPanel");
		SetField(manager, "countLabel", MenuScene.Label(button, "Count", ""));
		manager.attention = MenuScene.Child(button, "Attention").AddComponent<Attention>();
		manager.attention.enabled = false;
		var sounds = new GameObject("Purchase Sounds");
		sounds.tag = "PurchaseSounds";
		sounds.AddComponent<AudioSource>();

		// The window: the category tabs beside a scrolled list of the chosen category's achievements.
		GameObject window = inventory.achieveGameObject;
		var categories = MenuScene.Child(window, "Categories").AddComponent<AchievementCategories>();
		categories.manager = manager;
		GameObject list = MenuScene.Child(window, "List");
		list.AddComponent<UIPanel>();
		categories.dragPanel = list.AddComponent<UIDraggablePanel>();
		categories.dragPanel.verticalScrollBar = MenuScene.Child(window, "Scroll Bar").AddComponent<UIScrollBar>();
		manager.contents = MenuScene.Child(list, "Contents").AddComponent<UITable>();
		manager.rightTarget = MenuScene.Button(window, "Close", "Close", inventory.gameObject, "GameMode").AddComponent<UIAutoButtonKey>();
		manager.categoryPrefab = EngineLoop.Asset(CategoryTab);
		manager.achievePrefab = EngineLoop.Asset(AchievementRow);
		manager.rewardExpPrefab = EngineLoop.Asset(() => new GameObject("Exp").AddComponent<UILabel>().gameObject);
		manager.rewardItemPrefab = EngineLoop.Asset(ItemDisplay);
		manager.rewardRecipePrefab = EngineLoop.Asset(RecipeDisplay);
	}

	/// <summary>A category's tab: one of a group of radio checkboxes, named by its label.</summary>
	static GameObject CategoryTab()
	{
		GameObject tab = new GameObject("Tab");
		tab.AddComponent<BoxCollider>();
		tab.AddComponent<UICheckbox>().startsChecked = false;
		tab.AddComponent<UIRadioEvent>();
		tab.AddComponent<UIAutoButtonKey>();
		MenuScene.Label(tab, "Label", "");
		return tab;
	}

	/// <summary>An achievement's row: title, description, progress bar and count, the rewards and the button that claims them.</summary>
	static GameObject AchievementRow()
	{
		var row = new GameObject("Achievement").AddComponent<AchievementDisplay>();
		row.title = MenuScene.Label(row.gameObject, "Title", "");
		row.desc = MenuScene.Label(row.gameObject, "Description", "");
		row.bar = MenuScene.Child(row.gameObject, "Bar").AddComponent<UIFilledSprite>();
		row.count = MenuScene.Label(row.gameObject, "Count", "");
		row.rewardLabel = MenuScene.Label(row.gameObject, "Reward", "");
		row.rewardTable = MenuScene.Child(row.gameObject, "Rewards").AddComponent<UITable>();
		row.rewardButton = MenuScene.Button(row.gameObject, "Claim", "Claim", row.gameObject, "ClaimReward").AddComponent<UIAutoButtonKey>();
		return row.gameObject;
	}
}

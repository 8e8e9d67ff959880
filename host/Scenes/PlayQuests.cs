// The PlayingMobile scene's quests: the quest manager with the quest files under Resources/Quests, the NPC
// quest window (the hub's questNPCGameObject) with its text, option buttons and drawables, the journal (the
// hub's questGameObject, which the Quests key opens), the villager who gives the quests and keeps a store, and the
// crafting slots (PlayCrafting.cs) that craft objectives watch. The buttons, windows and objects that quest files
// name are set once they are built (PlayQuestTargets.cs).
using UnityEngine;

public static partial class PlayScene
{
	static partial void BuildQuests(GameObject camera)
	{
		Inventory inventory = GameObject.FindWithTag("Settings").GetComponent<Inventory>();
		var quests = new GameObject("Quests");
		quests.SetActive(false);
		var manager = quests.AddComponent<QuestManager>();
		manager.questFiles = Files("Quests");
		manager.settings = inventory;
		manager.player = player.transform;
		manager.collector = player.transform.Find("Inventory").GetComponent<InventoryCollector>();
		manager.playerExp = player.GetComponent<Experience>();
		manager.health = player.GetComponent<PlayerHealth>();
		manager.motor = player.GetComponent<CharacterMotor>();
		manager.terrain = Object.FindObjectOfType<MasterDatabase>().terrain;
		manager.mobManager = Object.FindObjectOfType<MasterDatabase>().mobManager;

		// The window: the dialog text, up to three option buttons, and the place of the step's drawables.
		manager.panel = inventory.questNPCGameObject;
		manager.questContent = MenuScene.Child(manager.panel, "Text").AddComponent<UILabel>();
		manager.options = new GameObject[3];
		for (int i = 0; i < manager.options.Length; i++)
		{
			GameObject option = MenuScene.Child(manager.panel, "Option " + (i + 1));
			option.AddComponent<QuestOptionMessage>().label = MenuScene.Child(option, "Label").AddComponent<UILabel>();
			option.AddComponent<UIButtonMessage>();
			option.SetActive(false);
			manager.options[i] = option;
		}
		manager.locations = new[] { MenuScene.Child(manager.panel, "Quest") };
		manager.labelPrefab = manager.infoLabelPrefab = manager.rewardsExpPrefab = EngineLoop.Asset(() => new GameObject("Label").AddComponent<UILabel>().gameObject);
		manager.itemPrefab = manager.rewardsItemPrefab = EngineLoop.Asset(ItemDisplay);
		manager.rewardsPrefab = EngineLoop.Asset(() => new GameObject("Rewards").AddComponent<UITable>().gameObject);
		// The rewards' titles, by QuestRewardDisplay.Type: those given now (Award), those on offer (Display).
		manager.rewardsTitlePrefabs = new[] { EngineLoop.Asset(() => TitleLabel("Your reward:")), EngineLoop.Asset(() => TitleLabel("You will receive:")) };
		manager.atlases = new UIAtlas[0];

		// The journal: a row for each quest the player follows, its title and what its step asks. The HUD's
		// button opens it too, and shows a mark when a quest has news.
		GameObject journalButton = MenuScene.Button(inventory.hud, "Quests", "Quests", quests, "OnQuestButton");
		manager.attention = MenuScene.Child(journalButton, "Attention").AddComponent<Attention>();
		manager.attention.enabled = false;
		GameObject journal = MenuScene.Child(inventory.questGameObject, "List");
		journal.AddComponent<UITable>();
		journal.AddComponent<UIQuestsStorage>().template = EngineLoop.Asset(JournalEntry).GetComponent<QuestEntry>();

		// Crafting slots by QuestRecipe.Type (PlayCrafting.cs): the player's own grid, the craft table, the furnace, the cauldron.
		MasterDatabase database = Object.FindObjectOfType<MasterDatabase>();
		manager.crafts = new[] { inventory.invCraftPlayer.transform.Find("Output").GetComponent<CraftingOutputSlot>(),
			inventory.invCraftTable.transform.Find("Output").GetComponent<CraftingOutputSlot>(), database.furnaceOutput, database.cauldronOutput };
		GameObject recipe = EngineLoop.Asset(RecipeDisplay);
		manager.recipePrefabs = manager.rewardsRecipePrefabs = new[] { recipe, recipe, recipe, recipe };
		quests.SetActive(true);

		// The villager who gives the quests, by the start: the mark over its head shows while it has a quest
		// to offer, and a tap on it shows that quest in the window. It stands on the ground there, whatever the land's height.
		var villager = (GameObject)Object.Instantiate(EngineLoop.Asset(Villager), new Vector3(-1.5f, 4f, 2.5f), Quaternion.identity);
		villager.name = "Villager";
		villager.AddComponent<StandOnTerrain>().terrain = database.terrain;
	}

	/// <summary>The data files of a Resources folder, as text assets in the order of their names.</summary>
	static TextAsset[] Files(string folder)
	{
		string path = System.IO.Path.Combine(Resources.folder, folder);
		string[] files = System.IO.Directory.Exists(path) ? System.IO.Directory.GetFiles(path) : new string[0];
		System.Array.Sort(files);
		return System.Array.ConvertAll(files, f => Resources.Load<TextAsset>(folder + "/" + System.IO.Path.GetFileNameWithoutExtension(f)));
	}

	static GameObject TitleLabel(string text)
	{
		var label = new GameObject(text).AddComponent<UILabel>();
		label.text = text;
		return label.gameObject;
	}

	/// <summary>An item shown in a window: its icon and count.</summary>
	static GameObject ItemDisplay()
	{
		var item = new GameObject("Item").AddComponent<QuestItemDisplay>();
		item.icon = MenuScene.Child(item.gameObject, "Icon").AddComponent<UISprite>();
		item.count = MenuScene.Child(item.gameObject, "Count").AddComponent<UILabel>();
		return item.gameObject;
	}

	/// <summary>A recipe shown in a window: the name and icon of what it makes.</summary>
	static GameObject RecipeDisplay()
	{
		var recipe = new GameObject("Recipe").AddComponent<DisplayRecipe>();
		recipe.titleLabel = MenuScene.Child(recipe.gameObject, "Title").AddComponent<UILabel>();
		recipe.titleLabel.font = recipe.gameObject.AddComponent<UIFont>();
		recipe.resultIcon = MenuScene.Child(recipe.gameObject, "Icon").AddComponent<UISprite>();
		return recipe.gameObject;
	}

	/// <summary>A row of the journal: the quest's title over its contents, which open with a tween.</summary>
	static GameObject JournalEntry()
	{
		var entry = new GameObject("Entry").AddComponent<QuestEntry>();
		entry.title = MenuScene.Child(entry.gameObject, "Title").AddComponent<UILabel>();
		entry.tween = entry.gameObject.AddComponent<TweenScale>();
		entry.contents = MenuScene.Child(entry.gameObject, "Contents");
		entry.contents.AddComponent<UITable>();
		return entry.gameObject;
	}

	/// <summary>The villager: a person (PlayCreatures.cs's body) with the quest mark and its given name over its head, and its store.</summary>
	static GameObject Villager()
	{
		GameObject body = Creature("Villager", BehaviourController.LibraryType.NPC, "Villager", BehaviourController.MobType.NPC);
		var button = body.AddComponent<NPCButton>();
		button.health = body.GetComponent<Health>();
		button.button = MenuScene.Child(body, "Quest Mark");
		button.button.AddComponent<UISprite>().spriteName = "!";
		var names = body.AddComponent<NPCNames>();
		names.nameList = Resources.Load<TextAsset>("Names/Villager");
		names.firstName = "Villager";
		names.nameLable = MenuScene.Child(body, "Title").AddComponent<UILabel>();
		// Its store, whose offers a quest's store option draws from the NPC store's stock (PlayStore.cs), and the flash
		// in which a quest's teleport option takes it away.
		body.AddComponent<NPCStore>();
		body.GetComponent<BehaviourController>().teleportEffect = EngineLoop.Asset(() => Effect("Teleport", 1f, true));
		return body;
	}
}

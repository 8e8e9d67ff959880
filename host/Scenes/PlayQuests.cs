// The PlayingMobile scene's quests: the quest manager with the quest files under Resources/Quests, and the
// NPC quest window (the hub's questNPCGameObject) with its text and option buttons.
using UnityEngine;

public static partial class PlayScene
{
	static partial void BuildQuests(GameObject camera)
	{
		Inventory inventory = GameObject.FindWithTag("Settings").GetComponent<Inventory>();
		var quests = new GameObject("Quests");
		quests.SetActive(false);
		var manager = quests.AddComponent<QuestManager>();
		string folder = System.IO.Path.Combine(Resources.folder, "Quests");
		string[] files = System.IO.Directory.Exists(folder) ? System.IO.Directory.GetFiles(folder) : new string[0];
		manager.questFiles = System.Array.ConvertAll(files, f => Resources.Load<TextAsset>("Quests/" + System.IO.Path.GetFileNameWithoutExtension(f)));
		manager.settings = inventory;
		manager.player = player.transform;
		manager.collector = player.transform.Find("Inventory").GetComponent<InventoryCollector>();
		manager.playerExp = player.GetComponent<Experience>();
		manager.motor = player.GetComponent<CharacterMotor>();
		manager.terrain = Object.FindObjectOfType<MasterDatabase>().terrain;
		manager.mobManager = Object.FindObjectOfType<MasterDatabase>().mobManager;

		// The window: the dialog text and up to three option buttons.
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
		manager.buttons = new UIButtonColor[0];
		manager.crafts = new CraftingOutputSlot[0];
		manager.atlases = new UIAtlas[0];
		manager.locations = new GameObject[0];
		manager.windows = new GameObject[0];
		manager.functions = new GameObject[0];
		manager.recipePrefabs = new GameObject[0];
		manager.rewardsTitlePrefabs = new GameObject[0];
		manager.rewardsRecipePrefabs = new GameObject[0];
		quests.SetActive(true);
	}
}

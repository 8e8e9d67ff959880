/*
 * Loads every quest from the quest XML files, keeps them by title and by NPC, and runs the quest
 * window. An NPC's button shows its first available quest; the journal button shows the quests
 * the player follows (activeQuests). A shown step writes its text into questContent, lights one
 * option button per choice (options, counted by optionIndex) and adds drawables, which are
 * generated prefabs cleared with each step. When a quest reaches "#end" it is completed, dropped
 * from the journal, and every quest checks whether it has become available.
 * The static finders resolve the scene objects that quest XML names: buttons, crafting slots,
 * atlases, windows, function objects and locations.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class QuestManager : MonoBehaviour
{
	public static QuestManager instance;

	public event Action OnCheckAvailable;
	public event Action<Quest> OnQuestComplete;

	/// <summary>
	/// The quest XML files, one quest each (root element quest).
	/// </summary>
	public TextAsset[] questFiles;

	public Dictionary<string, Quest> questsTitle = new Dictionary<string, Quest>();
	public Dictionary<string, List<Quest>> questsNPC = new Dictionary<string, List<Quest>>();
	private List<Quest> active = new List<Quest>();

	public IEnumerable<Quest> activeQuests {
		get { return active; }
	}

	// The quest window.
	public GameObject panel;
	public UILabel questContent;
	public GameObject[] options;
	[HideInInspector]
	public int optionIndex;
	public UIWidget background;
	public Behaviour attention;
	public List<GameObject> generatedPrefabs = new List<GameObject>();

	public Quest currentQuest { get; set; }
	public GameObject activeQuestObject;
	/// <summary>
	/// True while a step is shown in the window; false while quests advance unseen.
	/// </summary>
	public bool showWindow;
	/// <summary>
	/// Set when an option closes the window, so the next step is not shown in it.
	/// </summary>
	public bool closeWindow { get; set; }
	public bool activateOptions { get; set; }

	// The player.
	public Inventory settings;
	public Transform player;
	public MOBManagement mobManager;
	public InventoryCollector collector;
	public Experience playerExp;
	public PlayerHealth health;
	public CharacterMotor motor;
	public TerrainLoader terrain;
	public StoreInventory storeInv;
	public NPCStore store { get; set; }

	// Custom (player-made) quests may not give these items, nor more experience than this.
	public string[] invalidCustomRewardItems = new string[0];
	public int maxCustomExp = 100;

	// Prefabs of the window's drawables.
	public GameObject itemPrefab;
	public RecipeItemDescription itemDesc;
	public GameObject[] recipePrefabs;
	public GameObject labelPrefab;
	public GameObject infoLabelPrefab;
	public GameObject imagePrefab;
	public GameObject rowPrefab;
	public GameObject rewardsPrefab;
	public GameObject[] rewardsTitlePrefabs;
	public GameObject rewardsItemPrefab;
	public GameObject rewardsExpPrefab;
	public GameObject[] rewardsRecipePrefabs;

	// What quest XML can name, by object name; crafts are indexed by QuestRecipe.Type.
	public UIButtonColor[] buttons;
	public CraftingOutputSlot[] crafts;
	public UIAtlas[] atlases;
	public GameObject[] locations;
	public GameObject[] windows;
	public GameObject[] functions;

	void Awake() {
		instance = this;
		activateOptions = true;
	}

	void Start() {
		XmlSerializer serializer = new XmlSerializer(typeof(QuestXml));
		foreach (TextAsset file in questFiles) {
			QuestXml questXml = (QuestXml)serializer.Deserialize(new StringReader(file.text));
			if (questsTitle.ContainsKey(questXml.title)) {
				Debug.LogWarning("QUEST: Duplicate quest " + questXml.title);
				continue;
			}
			Quest quest = new Quest(questXml);
			questsTitle[quest.title] = quest;
			List<Quest> npcQuests;
			if (!questsNPC.TryGetValue(quest.npc, out npcQuests))
				questsNPC[quest.npc] = npcQuests = new List<Quest>();
			npcQuests.Add(quest);
		}
	}

	void OnDestroy() {
		foreach (Quest quest in questsTitle.Values)
			quest.OnDestroy();
	}

	public void AddActiveQuest(Quest quest) {
		if (!active.Contains(quest))
			active.Add(quest);
	}

	public void CompleteQuest(Quest quest) {
		active.Remove(quest);
		quest.Complete();
		// A finished quest has no step left to show.
		if (currentQuest == quest && WindowOpen())
			ClosePanel();
		if (OnQuestComplete != null)
			OnQuestComplete(quest);
		CheckAvailable();
	}

	public void CheckAvailable() {
		foreach (Quest quest in questsTitle.Values)
			quest.CheckAvailable();
		if (OnCheckAvailable != null)
			OnCheckAvailable();
	}

	public void Save() {
		foreach (Quest quest in questsTitle.Values) {
			if (quest.saveProgress)
				quest.SaveStep();
		}
		CharPrefs.Current().Save();
	}

	/// <summary>
	/// An NPC was clicked: its first available quest is shown.
	/// </summary>
	public void ShowQuests(IEnumerable<Quest> quests, string npcTitle, GameObject npc) {
		if (quests == null)
			return;
		foreach (Quest quest in quests) {
			if (quest.IsAvailable()) {
				ShowQuest(quest, npc);
				return;
			}
		}
	}

	public void ShowQuest(Quest quest, GameObject npc) {
		if (npc != null)
			activeQuestObject = npc;
		currentQuest = quest;
		closeWindow = false;
		showWindow = true;
		ClearPrefabs();
		quest.Activate();
	}

	/// <summary>
	/// The journal button: the window of the quests the player follows.
	/// </summary>
	public void OnQuestButton() {
		settings.ShowQuestPanel();
	}

	public void ShowTextContent() {
		questContent.gameObject.SetActive(true);
	}

	public void ShowPanel() {
		if (!panel.activeInHierarchy)
			settings.ShowQuestPanelNPC();
	}

	public void SetPanel(bool show) {
		panel.SetActive(show);
	}

	public bool WindowOpen() {
		return panel.activeInHierarchy;
	}

	public void ClosePanel() {
		ClearPrefabs();
		showWindow = false;
		currentQuest = null;
		settings.GameMode();
	}

	/// <summary>
	/// Removes the drawables of the last step and hides its option buttons.
	/// </summary>
	public void ClearPrefabs() {
		foreach (GameObject prefab in generatedPrefabs) {
			if (prefab != null)
				Destroy(prefab);
		}
		generatedPrefabs.Clear();
		foreach (GameObject option in options)
			option.SetActive(false);
		optionIndex = 0;
	}

	public static UIButtonColor FindButton(string id) {
		return Array.Find(instance.buttons, b => b.name == id);
	}

	public static CraftingOutputSlot FindCraft(string type) {
		return instance.crafts[(int)Helper.ParseEnum<QuestRecipe.Type>(type)];
	}

	public static UIAtlas FindAtlas(string name) {
		return Array.Find(instance.atlases, a => a.name == name);
	}

	public static GameObject FindLocation(string location) {
		return Array.Find(instance.locations, l => l.name == location);
	}

	public static GameObject FindWindow(string id) {
		return Array.Find(instance.windows, w => w.name == id);
	}

	public static GameObject FindFunction(string obj) {
		return Array.Find(instance.functions, f => f.name == obj);
	}
}

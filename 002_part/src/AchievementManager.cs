/*
 * Holds static tables of achievements per category, read from XML text assets, and of recipe
 * managers per category, both built from inspector lists that are then dropped. Start stops early
 * when IfNotCreative.Kill says so. Otherwise, after two end-of-frame waits, it publishes the
 * instance, builds both tables, and runs Start and then Activate on every achievement. It then
 * creates the platform handler, and once the handler loads, every verified achievement that the
 * service does not yet show as unlocked gets pushed to it. LoadCategory fills the content table
 * with one row per achievement and chains the rows' reward buttons for keyboard and gamepad
 * navigation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

public class AchievementManager : MonoBehaviour 
{
    public static AchievementManager instance;
    public Inventory settings;
    public Attention attention;
    [SerializeField]
    private UILabel countLabel;

    [System.NonSerialized]
    public int complete = 0;
    
    [System.Serializable]
    public class AchieveData
    {
        public Achievement.Category category;
        public TextAsset achievements;
    }
    public List<AchieveData> achievementsList;
    /// <summary>
    /// Static, so the table outlives this component, and OnDestroy checks it for null before use.
    /// Each list keeps the order of its XML file.
    /// </summary>
    private static Dictionary<Achievement.Category, List<Achievement>> achievements;

    [System.Serializable]
    public class RecipeData
    {
        public RecipeManager.Category category;
        public RecipeManager manager;
    }
    public List<RecipeData> recipesList;
    private static Dictionary<RecipeManager.Category, RecipeManager> recipes;

    public ICollection<Achievement.Category> Categories()
    {
        return achievements.Keys;
    }

    public Experience playerExp;
    public InvEquipment equipment;
    public InventoryCollector collector;
    
    public GameObject categoryPrefab;
    public GameObject achievePrefab;
    public GameObject rewardExpPrefab;
    public GameObject rewardItemPrefab;
    public GameObject rewardRecipePrefab;
    public UITable contents;
    public RecipeItemDescription itemDesc;
    
    public UIAutoButtonKey rightTarget;

    public static RecipeManager FindRecipeManager(RecipeManager.Category category)
    {
        return recipes[category];
    }

    public void AddBuiltinAchievements(XmlSerializer serial)
    {
        // The table is rebuilt only when the inspector list has entries, and the list is then
        // dropped so the data is read once.
        if(achievementsList.Count > 0)
        {
            achievements = new Dictionary<Achievement.Category, List<Achievement>>();

            foreach(AchieveData data in achievementsList)
            {
                // Entries without a text asset add no key, so their category gets no tab. A
                // repeated category replaces the earlier entry's list.
                if(data.achievements != null)
                {
                    List<Achievement> ach = new List<Achievement>();
                    AchieveXml list = (AchieveXml)serial.Deserialize(new System.IO.StringReader(data.achievements.text));
                    foreach(AchieveXml.Achievement a in list.achievements)
                    {
                        ach.Add(new Achievement(a));
                    }
                    achievements[data.category] = ach;
                }
            }

            achievementsList = null;
        }
    }

    IEnumerator Start()
    {
        // When IfNotCreative.Kill returns true, the coroutine ends before the instance or any
        // table is set.
        if(IfNotCreative.Kill(gameObject)) yield break;
        
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        // The instance is published only after two end-of-frame waits, so it is still unset during
        // this object's first frames.
        instance = this;

        if(recipesList.Count > 0)
        {
            recipes = new Dictionary<RecipeManager.Category, RecipeManager>();
            foreach(RecipeData recipe in recipesList)
            {
                recipes[recipe.category] = recipe.manager;
            }
            recipesList = null;
        }

        XmlSerializer serial = new XmlSerializer(typeof(AchieveXml));
        AddBuiltinAchievements(serial);

        // Each achievement gets Start before Activate, and all of them do so before the platform
        // handler is created.
        foreach(Achievement.Category category in Categories())
        {
            foreach(Achievement achieve in achievements[category])
            {
                achieve.Start();
                achieve.Activate();
            }
        }

        // The factory may return null, or Init may fail, and in both cases no platform sync takes
        // place.
        handler = AchievementHandlerFactory.Instantiate();
        if(handler != null && handler.Init())
        {
            handler.OnLoadSuccessful += OnLoadSuccessful;
            handler.OnLoadFailed += OnLoadFailed;
            handler.Load();
        }
    }

    void OnLoadSuccessful()
    {
        // Unsubscribes both events first, so a later load event cannot run the sync again.
        OnLoadFailed();
        bool save = false;
        foreach(Achievement.Category category in achievements.Keys)
        {
            foreach(Achievement ach in achievements[category])
            {
                // Only achievements that pass Verify and are still locked on the service are
                // unlocked, and Save runs once, only if at least one changed.
                if(ach.Verify() && !handler.IsAchievementUnlocked(ach))
                {
                    save = true;
                    handler.UnlockAchievement(ach);
                }
            }
        }
        if(save) handler.Save();
    }

    void OnLoadFailed()
    {
        handler.OnLoadSuccessful -= OnLoadSuccessful;
        handler.OnLoadFailed -= OnLoadFailed;
    }

    void OnDestroy()
    {
        // The table is null when Start stopped early, so the loop is skipped.
        if(achievements != null)
        foreach(Achievement.Category category in Categories())
        {
            foreach(Achievement ach in achievements[category])
            {
                ach.OnDestroy();
            }
        }
    }

    public void LoadCategory(Achievement.Category category)
    {
        Helper.DestroyChildren(contents.gameObject, false);
        List<UIAutoButtonKey> autoButtons = new List<UIAutoButtonKey>();
        List<Achievement> ach = achievements[category];
        foreach(Achievement a in ach)
        {
            GameObject go = Instantiate(achievePrefab) as GameObject;
            go.transform.parent = contents.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.identity;

            AchievementDisplay display = go.GetComponent<AchievementDisplay>();
            display.achieve = a;
            
            autoButtons.Add(display.rewardButton);
        }

        // The first row's up target is itself, so there is no wrap. Each later row goes up to the
        // row before it, which gets that row as its down target. The last row's down target is
        // left as the prefab set it. With three rows: 0 up→0, 1 up→0, 2 up→1, and 0 down→1, 1
        // down→2. Every row goes right to rightTarget.
        UIAutoButtonKey autoButton = autoButtons[0];
        autoButton.upTarget = autoButton;
        autoButton.rightTarget = rightTarget;
        for(int i = 1; i < autoButtons.Count; i++)
        {
            autoButton = autoButtons[i];
            UIAutoButtonKey upTarget = autoButtons[i-1];
            autoButton.upTarget = upTarget;
            autoButton.rightTarget = rightTarget;
            upTarget.downTarget = autoButton;
        }
    }

    public void SetCount()
    {
        // Shows no text at zero rather than "0".
        countLabel.text = complete > 0 ? complete.ToString() : string.Empty;
    }

    /// <summary>
    /// Set in Start and stays null when the factory returns no handler.
    /// </summary>
    public IAchievementHandler handler;
    public void ShowPanel()
    {
        // Disables the attention component before opening the panel.
        attention.enabled = false;
        settings.ShowAchievePanel();
    }
}

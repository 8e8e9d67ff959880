using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shows an NPC's quest marker button only while at least one of that NPC's quests is available.
/// The NPC key is its object name without "(Clone)", used to look up quests in QuestManager. The
/// button is checked again after a level-up or when the manager asks. Start subscribes to both
/// events and OnDestroy unsubscribes. A click opens the quest list unless the NPC is angry or a
/// weapon object is active.
/// </summary>
public class NPCButton : MonoBehaviour {
	
	public Health health;
	public GameObject button;
	
	List<Quest> quests;
	string npc;
    
    public static event System.Action<string> OnShowQuests;
	
	void Start ()
	{
		// Where IfNotCreative.Kill returns true, the button is destroyed and nothing is
		// subscribed, so OnDestroy's removals have nothing to undo.
		if (IfNotCreative.Kill (this))
		{
			Destroy (button);
			return;
		}
		npc = health.gameObject.name.Replace("(Clone)", string.Empty);
		QuestManager manager = QuestManager.instance;
		// NPCs with no entry leave quests null, which CheckAvailableQuests treats as nothing
		// available.
		manager.questsNPC.TryGetValue (npc, out quests);
        manager.playerExp.OnLevelUp += CheckLevelUp;
        manager.OnCheckAvailable += CheckAvailableQuests;
		StartCoroutine(_CheckAvailableQuests());
	}
    
    void OnDestroy()
    {
        QuestManager manager = QuestManager.instance;
        if (manager != null)
        {
            manager.playerExp.OnLevelUp -= CheckLevelUp;
            manager.OnCheckAvailable -= CheckAvailableQuests;
        }
    }

	void CheckLevelUp(int level)
	{
		StartCoroutine(_CheckAvailableQuests());
	}
	
	/// <summary>
	/// Two frame-end waits let other level-up handlers finish before availability is checked again.
	/// </summary>
	IEnumerator _CheckAvailableQuests ()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		CheckAvailableQuests();
	}

	void CheckAvailableQuests ()
	{
		bool result = false;
		if (quests != null)
		{
			foreach (Quest quest in quests)
			{
				if (quest.IsAvailable())
				{
					result = true;
					break;
				}
			}
		}
		button.SetActive(result);
	}
	
	void OnClick ()
	{
		if (health != null && health.angry) return;
        GameObject obj = GameObject.FindGameObjectWithTag ("Weapon");
        if (obj != null && obj.activeInHierarchy) return;
        
        // A hidden button means no quest is available, so clicks do nothing.
        if (button.activeInHierarchy)
        {
            if (OnShowQuests != null)
                OnShowQuests(npc);
			QuestManager manager = QuestManager.instance;
			// The store on this NPC is handed to the manager along with the quest list.
			manager.store = GetComponent<NPCStore>();
			manager.ShowQuests (quests, T.Mobs(npc), gameObject);
		}
	}
}

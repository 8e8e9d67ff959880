/*
 * Holds quest nodes for talking to an NPC, starting another quest, opening a store, removing the
 * active quest object with a teleport effect, and waiting for walking or for a window to open. The
 * timed checks for walking and windows poll in coroutines run on the QuestManager singleton and
 * set isComplete. The NPC check instead listens to NPCButton.OnShowQuests. Several nodes defer
 * work by a frame or a short delay using the same manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class QuestSpeak : QuestOptionAction
{
    private string npc;
    private bool isComplete;

    public QuestSpeak(QuestXml.Speak speaksXml, Quest quest)
        : base(speaksXml, quest)
    {
        npc = speaksXml.npc;
    }

    public override void Start()
    {
        // Removing before adding keeps a single subscription when Start is called more than once.
        NPCButton.OnShowQuests -= OnShowQuests;
        NPCButton.OnShowQuests += OnShowQuests;
    }

    public override void OnDestroy()
    {
        NPCButton.OnShowQuests -= OnShowQuests;
    }

    public override bool Verify()
    {
        return isComplete || ignore;
    }

    public override void Activate()
    {
        // Activating only unsubscribes; the completion flag stays set.
        OnDestroy();
    }

    public void OnShowQuests(string npc)
    {
        if (this.npc == npc)
        {
            isComplete = true;
            Debug.Log("QUEST SPEAK: Spoke to " + npc);
        }
    }
}

public sealed class QuestStart : QuestOptionNode
{
    private Quest quest;

    public QuestStart(QuestXml.Start startsXml)
    {
        // The lookup runs after the current frame ends, so quest stays null until then, and an
        // earlier Activate takes the close branch.
        QuestManager.instance.StartCoroutine(Init(startsXml.quest));
    }

    private IEnumerator Init(string title)
    {
        yield return new WaitForEndOfFrame();
        
		if(!QuestManager.instance.questsTitle.TryGetValue(title, out quest))
        {
            Debug.LogWarning("QUEST START: Failed to find quest " + title);
        }
    }

    public override void Activate()
    {
        QuestManager manager = QuestManager.instance;
        
        if (quest != null && !quest.IsComplete())
        {
            manager.currentQuest = quest;

            manager.StartCoroutine(StartQuest());
        }
        else
        {
            manager.closeWindow = true;
            manager.ClosePanel();
        }
    }

    private IEnumerator StartQuest()
    {
        yield return new WaitForSeconds(0.1f);
        // After the new quest is shown, the panel is switched off and back on across a frame end.
        QuestManager.instance.ShowQuest(quest, null);
        QuestManager.instance.SetPanel(false);
        yield return new WaitForEndOfFrame();
        QuestManager.instance.SetPanel(true);
    }
}

public class QuestStore : QuestOptionNode
{
    private float costMin;
    private float costMax;

    public QuestStore(QuestXml.Store storeXml)
    {
        costMin = storeXml.min;
        costMax = storeXml.max;
    }

    public override void Activate()
    {
        QuestManager manager = QuestManager.instance;
        StoreInventory storeInv = manager.storeInv;
        NPCStore store = manager.store;

        // Stock and the price multiplier are rolled only while the store has no items, so later
        // visits reuse them. Random.Range on floats can return either bound.
        if (store.GetItems() == null)
        {
            store.SetItems(storeInv.GetRandomItems(storeInv.storeItems.Count),
                            Random.Range(costMin, costMax));
        }
        
        storeInv.SetStoreItems(store.GetItems());
        manager.settings.ShowStoreNPC();
    }
}

public class QuestTeleport : QuestOptionNode
{
    public QuestTeleport() {}

    public override void Activate()
    {
        QuestManager manager = QuestManager.instance;
        manager.StartCoroutine(SpawnTeleport(manager));
    }

    IEnumerator SpawnTeleport(QuestManager manager)
    {
        if (manager.activeQuestObject != null)
        {
            BehaviourController controller
                = manager.activeQuestObject.GetComponent<BehaviourController>();

            if (controller != null)
            {
                controller.SpawnTeleportEffect();
                // The object is captured before the half-second wait, so that same object is
                // destroyed even if activeQuestObject changes meanwhile. The null check covers it
                // being destroyed elsewhere during the wait.
                GameObject questObject = manager.activeQuestObject;
                yield return new WaitForSeconds(0.5f);

                if (questObject != null)
                {
                    Object.Destroy(questObject);
                }
            }
        }
    }
}

public class QuestWalk : QuestMovement
{
    public QuestWalk(QuestXml.Walk walksXml, Quest quest)
        : base(walksXml, quest)
    {
    }

    public override void Start()
    {
        // isChecking stops repeated Start calls from launching a second polling coroutine.
        if (!isChecking)
        {
            isChecking = true;
            QuestManager.instance.StartCoroutine(CheckWalking());
        }
    }

    private IEnumerator CheckWalking()
    {
        CharacterMotor.CharacterMotorMovement movement = QuestManager.instance.motor.movement;

        while (true)
        {
            Vector3 velocity = movement.velocity;

            // Only horizontal speed counts. Velocity (0.8, 5, 0.8) gives 0.64 + 0.64 = 1.28, which
            // is over 1, while vertical motion alone never completes the walk.
            if ((velocity.x * velocity.x + velocity.z * velocity.z) > 1.0f)
            {
                break;
            }

            yield return new WaitForEndOfFrame();
        }

        isComplete = true;
        Debug.Log("QUEST WALK: Complete");
    }
}

public sealed class QuestWindow : QuestOptionCheck
{
    private GameObject window;

    public QuestWindow(QuestXml.Window windowsXml, Quest quest)
        : base(windowsXml, quest)
    {
        window = QuestManager.FindWindow(windowsXml.id);
    }

    public override void Start()
    {
        if (!isChecking)
        {
            isChecking = true;
            QuestManager.instance.StartCoroutine(CheckWindow());
        }
    }

    private IEnumerator CheckWindow()
    {
        // Waits until the window and all its parents are active.
        while (!window.activeInHierarchy)
        {
            yield return new WaitForEndOfFrame();
        }

        isComplete = true;
        Debug.Log("QUEST WINDOW: Opened " + window.name);
    }
}

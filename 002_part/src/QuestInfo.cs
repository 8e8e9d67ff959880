/*
 * Builds the quest's informational panel. QuestInfo turns each XML node into a drawable, using the
 * sheet named by the quest's npc, and activates them all under the given parent. The label
 * variants show progress text. Collect and remove read the collector's count, while consume, kill
 * and place read a counter from the current character's prefs under a key built from the quest
 * title and step ID. Each of these variants recomputes its text on every Activate and shows it
 * untranslated through the info label prefab.
 */
using System.Collections.Generic;
using Blocksters.Terrain.chunk;
using UnityEngine;

public class QuestInfo : QuestDrawable
{
    protected List<QuestDrawable> drawables;
    protected Quest quest;
    public QuestInfo(QuestXml.Info infoXml, Quest quest)
    {
        this.quest = quest;
        drawables = new List<QuestDrawable>();
        foreach (var node in infoXml.nodes)
        {
            // The npc string must parse to a SheetTitle, and that sheet is used to translate every
            // node's text.
            drawables.Add(node.Create(quest, Helper.ParseEnum<SheetTitle>(quest.npc)));
        }
    }
    public override GameObject Activate(GameObject prefab = null, GameObject parent = null)
    {
        if (drawables != null)
        {
            foreach (var drawable in drawables)
            {
                drawable.Activate(null, parent);
            }
        }
        // Returns the parent itself; the created children are not tracked or returned
        // individually.
        return parent;
    }
}

public class QuestInfoLabel : QuestLabel
{
    public QuestInfoLabel(SheetTitle sheet = SheetTitle.UI)
        : base(sheet)
    {
    }
    public QuestInfoLabel(QuestXml.Label labelsXml, SheetTitle sheet = SheetTitle.UI)
        : base(labelsXml, sheet)
    {
        // Info labels never persist, whatever the XML says.
        persist = false;
        this.sheet = sheet;
    }
    public override GameObject Activate(GameObject prefab = null, GameObject parent = null)
    {
        var manager = QuestManager.instance;
        // Any prefab from the caller is ignored, so subclasses that call base.Activate with their
        // own prefab still end up with infoLabelPrefab.
        return base.Activate(manager.infoLabelPrefab, parent); ;
    }
}

public class QuestInfoCollect : QuestInfoLabel
{
    protected InvGameItem item;
    public QuestInfoCollect(QuestXml.CollectInfo collectsXml)
        : base(SheetTitle.Nil)
    {
        persist = false;
        // Text is generated from live progress, so it is shown as is rather than looked up in a
        // sheet.
        doTranslate = false;
        var baseItem = InvDatabase.FindByName(collectsXml.item);
        // An unknown item name leaves item null, which makes Activate return null and show
        // nothing.
        if (baseItem == null)
        {
            Debug.LogWarning("QUEST INFO COLLECT: Invalid item " + collectsXml.item);
        }
        else
        {
            item = InvDatabase.CreateItem(collectsXml.item, (byte)collectsXml.data, collectsXml.count);
        }
    }
    public override GameObject Activate(GameObject prefab = null, GameObject parent = null)
    {
        if (item == null)
        {
            return null;
        }
        var manager = QuestManager.instance;
        // Progress is read at activation time, so the label only changes when it is activated
        // again.
        int count = manager.collector.Count(item.name, item.data);
        text = QuestCollect.GetDesc(item, count);
        return base.Activate(prefab, parent);
    }
}

public class QuestInfoConsume : QuestInfoLabel
{
    protected string target;
    protected InvGameItem item;
    protected int count;
    protected Quest quest;
    public QuestInfoConsume(QuestXml.ConsumeInfo consumeXml, Quest quest)
        : base(SheetTitle.Nil)
    {
        persist = false;
        doTranslate = false;
        target = consumeXml.target;
        // An empty or unknown item name leaves item null; the null item is still passed into the
        // prefs key and the description.
        if (!string.IsNullOrEmpty(consumeXml.item))
        {
            var baseItem = InvDatabase.FindByName(consumeXml.item);
            if (baseItem != null)
            {
                item = InvDatabase.CreateItem(consumeXml.item, (byte)consumeXml.data, consumeXml.count);
            }
            else
            {
                Debug.LogWarning("QUEST INFO CONSUME: Invalid item " + consumeXml.item + " in quest " + quest.title);
            }
        }
        count = consumeXml.count;
        this.quest = quest;
    }
    public override GameObject Activate(GameObject prefab = null, GameObject parent = null)
    {
        var prefInt = CharPrefs.Current();
        // The key must match the one QuestConsume builds from title, adjusted step ID, target and
        // item; a missing key counts as 0.
        string prefsKey = QuestConsume.PrefsKey(quest.title, Helper.ReplaceAfter(quest.StepID, "~"), target, item);
        int value = prefInt.GetInt(prefsKey, 0);
        text = QuestConsume.GetDesc(target, item, value, count);  
        return base.Activate(prefab, parent);
    }
}
/// <summary>
/// Removal progress is shown exactly like collection progress, reading the collector's count.
/// </summary>
public class QuestInfoRemove : QuestInfoCollect
{
    public QuestInfoRemove(QuestXml.RemoveInfo removesXml)
        : base(removesXml)
    {
    }
}

public class QuestInfoKill : QuestInfoLabel
{
    protected byte mobID;
    protected int count;
    protected Quest quest;
    public QuestInfoKill(QuestXml.KillInfo killXml, Quest quest)
        : base(SheetTitle.Nil)
    {
        persist = false;
        doTranslate = false;
        // The enemy name is parsed to MOBTypes and narrowed to a byte for the counter key and
        // description.
        mobID = (byte)Helper.ParseEnum<MOBTypes>(killXml.enemy);
        count = killXml.count;
        this.quest = quest;
    }
    public override GameObject Activate(GameObject prefab = null, GameObject parent = null)
    {
        string questId = Helper.ReplaceAfter(quest.StepID, "~");
        string prefsKey = QuestKill.PrefsKey(quest.title, questId, mobID);
        int value = CharPrefs.Current().GetInt(prefsKey, 0);
        text = QuestKill.GetDesc(mobID, value, count);
        return base.Activate(prefab, parent);
    }
}

public class QuestInfoPlace : QuestInfoLabel
{
    protected Block block;
    protected int count;
    protected Quest quest;
    public QuestInfoPlace(QuestXml.PlaceInfo placeXml, Quest quest)
        : base(SheetTitle.Nil)
    {
        persist = false;
        doTranslate = false;
        // The block is looked up by item name and data, and it keys the placement counter.
        block = new Block(BlockTypes.GetByName(placeXml.item), (byte)placeXml.data);
        count = placeXml.count;
        this.quest = quest;
    }
    public override GameObject Activate(GameObject prefab = null, GameObject parent = null)
    {
        string questId = Helper.ReplaceAfter(quest.StepID, "~");
        string prefsKey = QuestPlace.PrefsKey(quest.title, questId, block);
        int value = CharPrefs.Current().GetInt(prefsKey, 0);
        text = QuestPlace.GetDesc(block, value, count);
        return base.Activate(prefab, parent);
    }
}

/*
 * Turns a reward entry from quest XML into an action that grants a recipe unlock, an inventory
 * item or experience. Create checks recipe, then item, then exp, so an entry with several of these
 * set becomes only the first kind, and GetType classifies entries in the same order. Each subclass
 * resolves its target once in the constructor and leaves it null when the lookup fails, after
 * which Activate does nothing. Custom quests get extra limits on item names and experience.
 */
using System;
using UnityEngine;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;

public class QuestReward : QuestOptionAction
{
    public enum Type
    {
        Item,
        Recipe,
        Exp,
        Invalid
    }

    protected QuestReward(QuestXml.Action actionXml, Quest quest)
        : base(actionXml, quest)
    {
    }

    public static QuestReward Create(QuestXml.Reward rewardsXml, Quest quest)
    {
        if (!string.IsNullOrEmpty(rewardsXml.recipe))
        {
            return new QuestRewardRecipe(rewardsXml, quest);
        }
        else if (!string.IsNullOrEmpty(rewardsXml.item))
        {
            bool isValidItem = true;
            if (quest.custom)
            {
                // For custom quests any item listed in invalidCustomRewardItems is refused, and
                // Create then returns null without a warning.
                foreach (string itemName in QuestManager.instance.invalidCustomRewardItems)
                {
                    if (rewardsXml.item == itemName)
                    {
                        isValidItem = false;
                        break;
                    }
                }
            }
            if (isValidItem)
            {
                return new QuestRewardItem(rewardsXml, quest);
            }
        }
        else if (rewardsXml.exp != 0)
        {
            return new QuestRewardExp(rewardsXml, quest);
        }
        else
        {
            Debug.LogWarning("QUEST REWARD: Invalid type");
        }

        return null;
    }

    public static QuestReward.Type GetType(QuestXml.Reward rewardsXml)
    {
        if (!string.IsNullOrEmpty(rewardsXml.recipe))
        {
            return QuestReward.Type.Recipe;
        }
        else if (!string.IsNullOrEmpty(rewardsXml.item))
        {
            return QuestReward.Type.Item;
        }
        else if (rewardsXml.exp != 0)
        {
            return QuestReward.Type.Exp;
        }

        return QuestReward.Type.Invalid;
    }
}

public class QuestRewardExp : QuestReward
{
    public int exp;

    public QuestRewardExp(QuestXml.Reward rewardsXml, Quest quest)
        : base(rewardsXml, quest)
    {
        if (quest.custom)
        {
            // Custom quests cap experience at maxCustomExp: 500 requested with a cap of 200 gives
            // 200.
            exp = Mathf.Min(rewardsXml.exp, QuestManager.instance.maxCustomExp);
        }
        else
        {
            exp = rewardsXml.exp;
        }
    }

    public override void Activate()
    {
        QuestManager.instance.playerExp.AddjustCurrentExperience(exp);
        Debug.Log("REWARD: " + exp + " Exp");
    }
}

public class QuestRewardItem : QuestReward
{
    protected InvGameItem item;
    
    public QuestRewardItem(QuestXml.Reward rewardsXml, Quest quest)
        : base(rewardsXml, quest)
    {
        InvBaseItem baseItem = InvDatabase.FindByName(rewardsXml.item);

        if (baseItem == null)
        {
            Debug.LogWarning("QUEST REWARD: Invalid item " + rewardsXml.item + " in quest " + quest.title);
        }
        else
        {
            // The data value is narrowed to a byte here.
            item = InvDatabase.CreateItem(rewardsXml.item, (byte)rewardsXml.data, rewardsXml.count);
        }
    }

    /// <summary>
    /// Returning false blocks the whole option. Capacity is checked for count times durability
    /// units, so 3 items with durability 10 need room for 30. Missing items and Diamonds always
    /// pass because they never go to the collector.
    /// </summary>
    public override bool Verify()
    {
        if (item == null)
        {
            return true;
        }

        if (item.name == "Diamond")
        {
            return true;
        }

        QuestManager manager = QuestManager.instance;
        if (manager.collector.CanCollect(item.name, item.data, item.count * item.durability))
        {
            return true;
        }
        else
        {
            // On failure an open window shows a two-second notice and is then closed.
            if (manager.WindowOpen())
            {
                Notify.Notification(T.Items("Collect_Failed",
                    item.count.ToString(),
                    item.itemName),
                    Color.white, 2.0f); 
                manager.ClosePanel();
            }

            return false;
        }
    }

    public override void Activate()
    {
        if (item == null)
        {
            return;
        }

        // Diamonds go to DiamondManager instead of the collector, with the raw count and no
        // durability factor.
        if (item.name == "Diamond")
        {
            DiamondManager.Award(item.count);
        }
        else
        {
            QuestManager.instance.collector.Collect(item.name, item.data, item.count * item.durability);
        }

        Debug.Log("QUEST REWARD: Item " + item.count + "x " + item.itemName);
    }
}

public class QuestRewardRecipe : QuestReward
{
    private Recipe recipe;

    public QuestRewardRecipe(QuestXml.Reward rewardXml, Quest quest) 
        : base(rewardXml, quest)
    {
        // rewardXml.type selects which crafting station's recipe list is searched by name.
        CraftingOutputSlot output = QuestManager.FindCraft(rewardXml.type);
        recipe = output.recipeManager.search(rewardXml.recipe, false);
        
        if(recipe == null)
        {
            Debug.LogWarning("REWARD: Invalid recipe " + rewardXml.recipe + " in " + rewardXml.type);
        }
    }

    public override void Activate()
    {
        if (recipe == null)
        {
            return;
        }

        // Unlocking is the only effect; a missing recipe was already reported at construction.
        recipe.Unlock();
        Debug.Log("REWARD: Recipe " + recipe.name);
    }
}

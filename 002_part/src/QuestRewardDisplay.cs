/*
 * Builds the reward panel shown for a quest. The constructor converts reward XML nodes into item,
 * recipe and experience drawables, and turns nested reward groups into rows that repeat the same
 * conversion. Activate creates a rewards container and places it under the parent or the
 * configured location. It then adds the title chosen by type, activates every reward inside the
 * container and lets the table lay them out.
 */
using UnityEngine;
using UObject = UnityEngine.Object;

public class QuestRewardDisplay : QuestDrawable
{
    /// <summary>
    /// Ordinals index QuestManager.rewardsTitlePrefabs: Award picks element 0 and Display picks
    /// element 1.
    /// </summary>
    public enum Type
    {
        Award,

        Display,

        Length
    }

    protected GameObject location;
    protected System.Collections.Generic.List<QuestDrawable> rewards;
    public Type type;
    protected QuestRewardDisplay()
    {
    }
    public QuestRewardDisplay(QuestXml.RewardDisplay rewardsXml)
    {
        location = QuestManager.FindLocation(rewardsXml.location);
        type = Helper.ParseEnum<Type>(rewardsXml.type);
        CreateRewards(rewardsXml);
    }

    protected static QuestDrawable CreateReward(QuestXml.Reward reward)
    {
        // Reward kinds other than item, recipe and experience yield null, and the caller drops
        // them.
        QuestReward.Type type = QuestReward.GetType(reward);
        switch (type)
        {
            case QuestReward.Type.Item:
                return new QuestRewardDisplayItem(reward);
            case QuestReward.Type.Recipe:
                return new QuestRewardDisplayRecipe(reward);
            case QuestReward.Type.Exp:
                return new QuestRewardDisplayExp(reward, SheetTitle.UI);
			default:
				return null;
        }
    }

    protected void CreateRewards(QuestXml.RewardDrawable rewardsXml)
    {
        // With no nodes, rewards stays null and Activate creates nothing.
        if (rewardsXml.nodes == null)
        {
            return;
        }
        rewards = new System.Collections.Generic.List<QuestDrawable>();

        QuestDrawable reward;
        foreach (QuestXml.Node nodeXml in rewardsXml.nodes)
        {
            if (nodeXml is QuestXml.Reward)
            {
                reward = CreateReward(nodeXml as QuestXml.Reward);
                if (reward != null)
                {
                    rewards.Add(reward);
                }
            }
            else if (nodeXml is QuestXml.RewardDrawable)
            {
                // Nested groups become rows, and rows call CreateRewards themselves, so nesting
                // can go several levels deep.
                var xml = (nodeXml as QuestXml.RewardDrawable);
                rewards.Add(new QuestRewardDisplayRow(xml));
            }
        }
    }
    public override GameObject Activate(GameObject prefab = null, GameObject parent = null)
    {
        if (rewards == null)
        {
            return null;
        }
        var manager = QuestManager.instance;
        var awardsObject = UObject.Instantiate(manager.rewardsPrefab) as GameObject;
        // Set display location
        if (parent != null)
        {
            // A parent takes precedence over the XML location; with neither, the container stays
            // where the prefab spawned.
            QuestTransform.Set(awardsObject, parent);
        }
        else if (location != null)
        {
            QuestTransform.Set(awardsObject, location);
        }
        // Scale is forced back to one after any reparenting.
        awardsObject.transform.localScale = Vector3.one;
        // Create display title
        var titleObject = UObject.Instantiate(manager.rewardsTitlePrefabs[(int)type]) as GameObject;
        QuestTransform.Set(titleObject, awardsObject);
        foreach (var drawable in rewards)
        {
            drawable.Activate(null, awardsObject);
        }
        var layout = awardsObject.GetComponent<UITable>();
        // Layout runs after the title and all rewards exist.
        layout.Reposition();
        return awardsObject;
    }
}

public class QuestRewardDisplayRow : QuestRewardDisplay
{
    private UIQuestAnchor.Alignment align;
    /// <summary>
    /// The parameterless base constructor leaves location null, so a row positions itself only
    /// under a parent.
    /// </summary>
    public QuestRewardDisplayRow(QuestXml.RewardDrawable rewardsXml)
    {
        CreateRewards(rewardsXml);
    }
    public override GameObject Activate(GameObject prefab = null, GameObject parent = null)
    {
        if (rewards == null)
        {
            return null;
        }
        var manager = QuestManager.instance;
        var rewardsObject = UObject.Instantiate(manager.rowPrefab) as GameObject;
        // Set display location
        if (parent != null)
        {
            QuestTransform.Set(rewardsObject, parent);
        }
        else if (location != null)
        {
            QuestTransform.Set(rewardsObject, location);
        }
        rewardsObject.transform.localScale = Vector3.one;
        var anchor = rewardsObject.GetComponent<UIQuestAnchor>();
        anchor.align = align;
        anchor.widgetContainer = manager.background;
        GameObject drawable;
        foreach (var child in rewards)
        {
            drawable = child.Activate(null, rewardsObject);
            if (drawable != null)
            {
                // Each reward loses its own UIPanel so it is drawn within the row.
                UObject.Destroy(drawable.GetComponent<UIPanel>());
            }
        }
        var layout = rewardsObject.GetComponent<UITable>();
        layout.Reposition();
        return rewardsObject;
    }
}

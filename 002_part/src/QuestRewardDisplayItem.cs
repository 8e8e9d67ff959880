/*
 * Shows a reward item with a white tint through the rewards item prefab; built without a
 * transform, it is placed by plain parenting.
 */
using UnityEngine;

public class QuestRewardDisplayItem : QuestItem
{
    public QuestRewardDisplayItem(QuestXml.Reward rewardsXml)
    {
        persist = false;
        item = InvDatabase.CreateItem(rewardsXml.item, (byte)rewardsXml.data, rewardsXml.count);
        color = Color.white;
    }
    public override GameObject Activate(GameObject prefab = null, GameObject parent = null)
    {
        QuestManager manager = QuestManager.instance;
        return base.Activate(manager.rewardsItemPrefab, parent);
    }
}

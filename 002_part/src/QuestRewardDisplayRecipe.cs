/*
 * Shows a reward recipe with the prefab picked from rewardsRecipePrefabs by the recipe type's
 * ordinal. A missing recipe only logs a warning, and with no transform the display is placed by
 * parenting.
 */
using System;
using UnityEngine;

public class QuestRewardDisplayRecipe : QuestRecipe
{
    public QuestRewardDisplayRecipe(QuestXml.Reward rewardsXml)
    {
        persist = false;
        recipe = QuestManager.FindCraft(rewardsXml.type).recipeManager.search(rewardsXml.recipe, false);
        if (recipe == null)
        {
            Debug.LogWarning("QUEST MANAGER: Failed to find " + rewardsXml.type + " recipe " + rewardsXml.recipe);
        }
        var type = Helper.ParseEnum<Type>(rewardsXml.type);
        prefab = QuestManager.instance.rewardsRecipePrefabs[(int)type];
    }
    public override GameObject Activate(GameObject prefab = null, GameObject parent = null)
    {
        return base.Activate((prefab ?? this.prefab), parent);
    }
}

/*
 * Quest action polled through Verify that passes when the crafting output slot shows the recipe's
 * result item. After the result has been seen, it still counts once it leaves the slot if it is
 * being dragged or, with nothing dragged, if the collector can remove the last seen result.
 */
using UnityEngine;

public class QuestCraft : QuestOptionAction {
    private CraftingOutputSlot craft;
    private InvGameItem result;
    private InvGameItem lastResult;
    private bool lastComplete;

    public QuestCraft(QuestXml.Craft craftsXml, Quest quest) : base(craftsXml, quest) {
        craft = QuestManager.FindCraft(craftsXml.type);

        // An unknown recipe leaves result null, so only ignore can make this pass.
        Recipe recipe = craft.recipeManager.search(craftsXml.name, true);
        if(recipe == null) {
            Debug.LogWarning("QUEST CRAFT: Invalid recipe " + craftsXml.name + " in " + craftsXml.type);
        }
        result = recipe != null ? recipe.result : null;
    }

    public override bool Verify() {
        InvGameItem observed = craft.observedItem;
        bool complete = observed != null && result != null && observed.baseItemID == result.baseItemID;
        if(complete) {
            lastResult = observed;
        }

        // This fallback only applies on the first poll after the output slot stops showing the
        // result.
        if(lastComplete && !complete) {
            observed = UIItemSlot.draggedItem;
            complete = observed != null && result != null && observed.baseItemID == result.baseItemID;
            if(!complete && observed == null) {
                complete = QuestManager.instance.collector.CanRemove(lastResult);
            }
        }

        // Logs only on the change from incomplete to complete.
        if(complete && lastComplete != complete) {
            Debug.Log("QUEST CRAFT: Crafted " + observed.name);
        }
        lastComplete = complete;

        return complete || ignore;
    }

    public override void Activate() {
    }
}

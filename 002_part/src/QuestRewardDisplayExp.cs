/*
 * Shows an experience reward as fixed text: an exp of 50 becomes "+50 " followed by the sheet's
 * translation of Exp, built once and shown untranslated through the rewards experience prefab.
 */
using UnityEngine;

public class QuestRewardDisplayExp : QuestLabel
{
    public QuestRewardDisplayExp(QuestXml.Reward rewardsXml, SheetTitle sheet = SheetTitle.UI)
        : base(SheetTitle.Nil)
    {
        persist = false;
        doTranslate = false;
        this.sheet = sheet;
        text = "+" + rewardsXml.exp + " " + T.translate(this.sheet, "Exp");
    }
    public override GameObject Activate(GameObject prefab = null, GameObject parent = null)
    {
        var manager = QuestManager.instance;
        return base.Activate(manager.rewardsExpPrefab, parent);
    }
}

/*
 * Builds quest UI elements from parsed quest XML and instantiates them on demand. Each drawable is
 * configured once in its constructor and creates a new GameObject every time Activate runs. That
 * object is placed by its optional transform description, or else under the given parent. Items,
 * recipes and labels each produce one object, while a fade starts a timed coroutine instead.
 * Columns hold child drawables and split them into persistent objects, created once and kept until
 * ClearPersist, and per-activation objects handed to QuestManager's generatedPrefabs list; rows
 * lay their children out horizontally in a table.
 */
using System.Collections.Generic;
using UnityEngine;
using UObject = UnityEngine.Object;

public abstract class QuestDrawable
{
    /// <summary>
    /// Set from the presence of the XML persist attribute, not its value; columns use it to decide
    /// whether an activated object is created once and kept.
    /// </summary>
    public bool persist;
    /// <summary>
    /// Placement description from the XML; null when the drawable was built without one, in which
    /// case objects are parented directly.
    /// </summary>
    protected QuestTransformBase trans;
    public abstract GameObject Activate(GameObject prefab = null, GameObject parent = null);
}

public class QuestItem : QuestDrawable
{
    public InvGameItem item;
    public Color color;
    protected QuestItem()
    {
    }
    public QuestItem(QuestXml.Item itemsXml)
    {
        // Any persist attribute, even one whose value is false, makes this item persistent,
        // because only null is checked.
        persist = itemsXml.persist != null;
        // The data value is narrowed to a byte, so in an unchecked context a value of 300 would
        // become 44.
        item = InvDatabase.CreateItem(itemsXml.name, (byte)itemsXml.data, itemsXml.count);
        color = itemsXml.color.ToColor();
        trans = QuestTransformBase.Create(itemsXml);
    }
    public override GameObject Activate(GameObject prefab = null, GameObject parent = null)
    {
        if (item == null)
        {
            return null;
        }
        QuestManager manager = QuestManager.instance;
        // A caller-supplied prefab wins; otherwise the manager's shared item prefab is used.
        GameObject itemObject = Object.Instantiate((prefab ?? manager.itemPrefab)) as GameObject;
        QuestItemDisplay display = itemObject.GetComponent<QuestItemDisplay>();
        display.info = manager.itemDesc;
        display.item = item;
        display.color = color;
        // Activate runs after info, item and color are assigned, so the display reads the finished
        // values.
        display.Activate();
        // Explicit transform placement takes precedence over plain parenting; with neither, the
        // object stays where the prefab instantiated it.
        if (trans != null)
        {
            trans.Activate(itemObject, parent);
        }
        else if (parent != null)
        {
            QuestTransform.Set(itemObject, parent);
        }
        return itemObject;
    }
}

public class QuestFade : QuestDrawable
{
    private Color color;
    private float start;
    private float delay;
    private float reverse;
    public QuestFade(QuestXml.Fade fadesXml)
    {
        color = fadesXml.color.ToColor();
        start = fadesXml.start;
        delay = fadesXml.delay;
        reverse = fadesXml.reverse;
    }
    public override GameObject Activate(GameObject prefab = null, GameObject parent = null)
    {
        // QuestFade is not a component, so the coroutine is hosted on the QuestManager instance;
        // null is returned, so columns track no object for a fade.
        QuestManager.instance.StartCoroutine(ActivateFade());
        return null;
    }
    private System.Collections.IEnumerator ActivateFade()
    {
        FadeDie.DoFade(color, start);
        yield return new WaitForSeconds(delay);
        // The fade starts immediately; after delay seconds the object tagged Fade is handed the
        // reverse value, and a reverse of 0 or less skips that step entirely.
        if (reverse > 0)
        {
            var fade = GameObject.FindWithTag("Fade");
            var comp = fade.GetComponent<FadeDie>();
            comp.FadeBack(reverse);
        }
    }
}

public class QuestRecipe : QuestDrawable
{
    /// <summary>
    /// Ordinals index QuestManager.recipePrefabs, so the order must match that array; for example
    /// Furnace picks element 2, and Length equals the count of real entries.
    /// </summary>
    public enum Type
    {
        Player,
        Table,
        Furnace,
        Cauldron,
        Length
    }
    protected Recipe recipe;
    protected GameObject prefab;
    protected QuestRecipe()
    {
    }
    public QuestRecipe(QuestXml.Recipe recipesXml)
    {
        persist = recipesXml.persist != null;
        // The type string selects the crafting station whose recipe list is searched; a missing
        // recipe only logs a warning, and Activate later skips filling the display.
        recipe = QuestManager.FindCraft(recipesXml.type).recipeManager.search(recipesXml.name, false);
        if (recipe == null)
        {
            Debug.LogWarning("QUEST MANAGER: Failed to find recipe " + recipesXml.name);
        }
        Type type = Helper.ParseEnum<Type>(recipesXml.type);
        prefab = QuestManager.instance.recipePrefabs[(int)type];
        trans = QuestTransformBase.Create(recipesXml);
    }
    public override GameObject Activate(GameObject prefab = null, GameObject parent = null)
    {
        // The parameter named prefab shadows the field, hence the explicit this.prefab fallback.
        var item = Object.Instantiate((prefab ?? this.prefab)) as GameObject;
        var display = item.GetComponent<DisplayRecipe>();
        if (display != null && recipe != null)
        {
            display.ShowRecipe(recipe, null);
        }
        if (trans != null)
        {
            trans.Activate(item, parent);
        }
        else if (parent != null)
        {
            QuestTransform.Set(item, parent);
        }
        // The instance's own UIPanel is removed (Destroy takes effect at the end of the frame), so
        // its widgets fall under whichever panel encloses the parent.
        Object.Destroy(item.GetComponent<UIPanel>());
        return item;
    }
}

public class QuestLabel : QuestDrawable
{
    public string text;
    public string lang;
    public SheetTitle sheet;
    public UIWidget.Pivot pivot;
    /// <summary>
    /// Subclasses that build their own text turn this off so the computed string is shown verbatim.
    /// </summary>
    protected bool doTranslate = true;
    protected QuestLabel(SheetTitle sheet = SheetTitle.UI)
    {
        this.sheet = sheet;
    }
    public QuestLabel(QuestXml.Label labelsXml, SheetTitle sheet = SheetTitle.UI)
    {
        persist = labelsXml.persist != null;
        text = Helper.TrimText(labelsXml.text);
        lang = labelsXml.lang;
        this.sheet = sheet;
        pivot = Helper.ParseEnum<UIWidget.Pivot>(labelsXml.pivot);
        trans = QuestTransformBase.Create(labelsXml);
    }
    public override GameObject Activate(GameObject prefab = null, GameObject parent = null)
    {
        QuestManager manager = QuestManager.instance;
        string language = T.currentLanguage.ToString();
        // Labels are language-filtered: an empty lang or "N" shows in every language; any other
        // value shows only when it equals the current language name, and otherwise nothing is
        // created and null is returned.
        if (string.IsNullOrEmpty(lang) || lang == "N" || language == lang)
        {
            var label = Object.Instantiate((prefab ?? manager.labelPrefab)) as GameObject;
            var display = label.GetComponent<UILabel>();
            if (doTranslate)
            {
                string translated = T.translate(sheet, text);
                // A missing translation falls back to the raw text, so untranslated keys still
                // display.
                display.text = string.IsNullOrEmpty(translated) ? text : translated;
            }
            else
            {
                display.text = text;
            }
            display.pivot = pivot;
            if (trans != null)
            {
                trans.Activate(label, parent);
            }
            else if (parent != null)
            {
                QuestTransform.Set(label, parent);
            }
            return label;
        }
        return null;
    }
}

public class QuestDrawableRow : QuestDrawableColumn
{
    /// <summary>
    /// Parsed from the XML and applied to the anchor; when it is Center, it also turns on the
    /// table's horizontal centering.
    /// </summary>
    private UIQuestAnchor.Alignment align;
    public QuestDrawableRow(QuestXml.Row rowsXml, SheetTitle sheet = SheetTitle.UI)
        : base(rowsXml, sheet)
    {
        persist = (rowsXml.persist != null);
        trans = QuestTransformBase.Create(rowsXml);
        align = Helper.ParseEnum<UIQuestAnchor.Alignment>(rowsXml.align);
    }
    public override GameObject Activate(GameObject prefab = null, GameObject parent = null)
    {
        var manager = QuestManager.instance;
        var rowObject = UObject.Instantiate(prefab ?? manager.rowPrefab) as GameObject;
        trans.Activate(rowObject, parent);
        var anchor = rowObject.GetComponent<UIQuestAnchor>();
        anchor.align = align;
        // The anchor measures the quest background widget, so rows align against the background's
        // width.
        anchor.widgetContainer = manager.background;
        GameObject drawable;
        // Children are parented to the row and lose their own UIPanel, so they are drawn within
        // the row's panel hierarchy.
        foreach (QuestDrawable child in drawables)
        {
            drawable = child.Activate(null, rowObject);
            if (drawable != null)
            {
                UObject.Destroy(drawable.GetComponent<UIPanel>());
            }
        }
        var layout = rowObject.GetComponent<UITable>();
        layout.centerX = (align == UIQuestAnchor.Alignment.Center);
        // Layout runs only after every child exists, so all of them are placed together.
        layout.Reposition();
        return rowObject;
    }
}

public class QuestDrawableColumn : QuestDrawable
{
    /// <summary>
    /// Objects of persistent children; null means they have not been created yet or were cleared,
    /// which is the signal to create them.
    /// </summary>
    protected List<GameObject> persists;
    protected List<QuestDrawable> drawables;
    protected QuestDrawableColumn(QuestXml.StepDrawable stepXml, SheetTitle sheet = SheetTitle.UI)
    {
        drawables = new List<QuestDrawable>();
        // Null XML entries are skipped; each remaining node builds its own drawable through its
        // Create factory, with no quest and the given sheet.
        foreach (var drawable in stepXml.drawables)
        {
            if (drawable != null)
            {
                drawables.Add(drawable.Create(null, sheet));
            }
        }
    }
    /// <summary>
    /// Returns null for a step with no drawables, so callers must handle a missing column.
    /// </summary>
    public static QuestDrawableColumn Create(QuestXml.StepDrawable stepXml, SheetTitle sheet = SheetTitle.UI)
    {
        QuestDrawableColumn drawable = null;
        if (stepXml.drawables != null && stepXml.drawables.Length > 0)
        {
            drawable = new QuestDrawableColumn(stepXml, sheet);
        }
        return drawable;
    }
    public void ShowPersists()
    {
        if (drawables != null)
        {
            // Only persistent children are shown here, without a parent, and only on the first
            // call since the last clear.
            bool shouldInstantiate = (persists == null);
            if (shouldInstantiate)
            {
                foreach (var drawable in drawables)
                {
                    if (drawable.persist)
                    {
                        persists = persists ?? new List<GameObject>();
                        GameObject persist = drawable.Activate();
                        if (persist != null)
                        {
                            persists.Add(persist);
                        }
                    }
                }
            }
        }
    }
    public override GameObject Activate(GameObject prefab = null, GameObject parent = null)
    {
        if (drawables != null)
        {
            var manager = QuestManager.instance;
            GameObject item;
            // Taken once before the loop, so after the first persistent child creates the list,
            // later persistent children in the same pass are still instantiated.
            bool shouldInstantiate = (persists == null);
            foreach (var drawable in drawables)
            {
                if (drawable.persist)
                {
                    if (shouldInstantiate)
                    {
                        // If every persistent activation returns null, an empty list remains and
                        // they are not retried until ClearPersist.
                        persists = persists ?? new List<GameObject>();
                        item = drawable.Activate(null, parent);
                        if (item != null)
                        {
                            persists.Add(item);
                        }
                    }
                }
                else
                {
                    // Non-persistent children are recreated on every Activate and handed to the
                    // manager's generatedPrefabs list rather than kept here.
                    item = drawable.Activate(null, parent);
                    if (item != null)
                    {
                        manager.generatedPrefabs.Add(item);
                    }
                }
            }
        }
        // Objects are tracked in persists or by the manager, so no single object is returned.
        return null;
    }
    public void ClearPersist()
    {
        if (persists == null)
        {
            return;
        }
        foreach (var item in persists)
        {
            // DestroyImmediate removes the objects at once, and resetting the list to null lets
            // the next Activate or ShowPersists rebuild them.
            UObject.DestroyImmediate(item);
        }
        persists.Clear();
        persists = null;
    }
}

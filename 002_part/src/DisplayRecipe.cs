/*
 * Fills one recipe card. ShowRecipe stores the recipe and prices its result through the attached
 * NumberExperiment. It then draws the result icon, title and stack count, and lays the ingredient
 * grid row by row into the parallel button, icon, count and indicator arrays. When an inventory is
 * passed, it first totals how many of each ingredient the player holds, then subtracts per cell to
 * flag the cells that stock cannot cover. A card can be reused, so each call resets the per-cell
 * icons, texts and indicators it draws. PurchaseResult later buys the result with the cost from
 * the last ShowRecipe and the collector shared by every card.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DisplayRecipe : MonoBehaviour
{
    public UISprite resultIcon;
    public UISprite[] craftTableIcons;
    public UILabel[] craftTableCounts;
    public UISprite[] craftTableIndicator;
    public RecipeItemClick[] buttons;
    public RecipeItemClick output;

    public UILabel resultCount;
    
    public UILabel titleLabel;

    public Recipe recipe;

    public int rows;
    public int columns;
    public NumberExperiment number;
    public UILabel price;
    public GameObject buy;

    public UIAutoButtonKey[] topButtons;
    public UIAutoButtonKey[] bottomButtons;
    public UIAutoButtonKey itemButton;
    public UIAutoButtonKey purchaseButton;
    int cost;
    static InventoryCollector collector;
    /// <summary>
    /// Minutes of recipe time that one Coal Ore covers; ShowRecipe divides recipe.minutes by this
    /// to size the coal cell.
    /// </summary>
    float coalEnergy = 18f;

    string variantName;

    void Awake()
    {
        // Static, so the first card to wake looks up the object tagged Inventory and every later
        // card reuses that InventoryCollector.
        collector = collector ?? GameObject.FindWithTag("Inventory").GetComponent<InventoryCollector>();
        // The base variant name is captured once here, so ShowRecipe can rebuild the name as base
        // plus recipe name instead of appending to the name it set on the previous call.
        if (number != null && number.Variant != null)
            variantName = number.Variant.variantName;
    }

    public void ShowRecipe(Recipe recipe, InventoryCollector inventory)
    {
        this.recipe = recipe;
        if (String.IsNullOrEmpty(recipe.name))
            Debug.LogWarning("DISPLAY RECIPE: Invalid recipe name", gameObject);

        var result = recipe.result;
        if (number != null && price != null)
        {
            // A reused card asks the experiment of its own recipe: the card's name and this recipe's, read anew.
            if(number.Variant != null) {
                number.Variant.Deactivate();
                number.Variant.variantName = variantName + recipe.name;
            }
            // The experiment is deactivated, given the item's base price and reactivated. Cost is
            // read from Value only after Activate, so whatever the experiment leaves there is what
            // gets charged.
            number.Deactivate();
            number.Value = result.baseItem.price;
            number.Activate();
            // A non-positive price hides the buy object and leaves the price label as it was.
            if (number.Value > 0)
            {
                // Value is truncated to int, then scaled by the stack: a Value of 2.7 on a stack
                // of 4 gives 2 × 4 = 8.
                cost = number != null ? (int)number.Value : result.price;
                cost *= result.stackCount;
                price.text = cost.ToString();
            }else
                buy.SetActive(false);
        }
        if (resultIcon != null)
        {

            resultIcon.atlas = recipe.result.baseItem.iconAtlas;
            resultIcon.spriteName = recipe.result.baseItem.iconName;

            // RYB items are tinted from their data value; all other items show untinted.
            resultIcon.color = recipe.result.baseItem.isRYB ? Blocksters.Terrain.renderer.RYBUtil.ToColor(recipe.result.data) : Color.white;
        }

        if (titleLabel != null)        
        {
            var titleText = T.ItemNames(recipe.name);
            var titleBounds = titleLabel.font.CalculatePrintedSize(titleText, true, UIFont.SymbolStyle.Colored);
            titleLabel.text = titleText;
            // Shrinks the line width to the printed width in scaled units; the Min means it never
            // grows past the width it had before this call.
            titleLabel.lineWidth = Mathf.Min(Mathf.CeilToInt(titleBounds.x * titleLabel.transform.localScale.x), titleLabel.lineWidth);
        }
        if (resultCount != null)
        {
            int count = recipe.result.stackCount;
            // A stack of one or less shows no number.
            resultCount.text = (count > 1 ? count.ToString() : String.Empty);
        }

        // inventory items
        Dictionary<string, int> itemCounts = null;
        // First pass: one inventory lookup per distinct ingredient name, using the data of the
        // first cell where that name appears.
        if (inventory != null)
        {
            itemCounts = new Dictionary<string, int>();
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < columns; j++)
                {
                    // Cells outside the recipe's own ingredient array count as empty, so a small
                    // recipe fits a larger grid.
                    if (i < recipe.ingredients.GetLength(0) && j < recipe.ingredients.GetLength(1))
                    {
                        var ingridient = recipe.ingredients[i, j];
                        if (ingridient != null)
                        {
                            if (!itemCounts.ContainsKey(ingridient.name))
                                itemCounts[ingridient.name] = inventory.Count(ingridient.name, ingridient.data);
                        }
                    }
                }
            }
        }

        // Second pass draws every cell of the rows × columns grid; buttons, craftTableIcons and
        // craftTableCounts must each hold at least rows × columns entries.
        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < columns; j++)
            {
                // Row-major index: with 3 columns, row 1 column 2 is cell 5.
                var index = i * columns + j;

                var button = buttons[index];

                var icon = craftTableIcons[index];
                UISprite indicator = null;

                // An empty indicator array turns shortage marks off entirely, while a non-empty
                // one must cover every cell. Each indicator starts hidden because the card may
                // still show an earlier recipe.
                if (craftTableIndicator.Length > 0)
                {
                    indicator = craftTableIndicator[index];
                    indicator.enabled = false;
                }
                int count = 0;
                InvGameItem ingredient = null;
                if (i < recipe.ingredients.GetLength(0) && j < recipe.ingredients.GetLength(1))
                {
                    ingredient = recipe.ingredients[i, j];
                }
                if (ingredient == null)
                {
                    icon.enabled = false;
                    if (indicator != null)
                    {
                        indicator.enabled = false;
                    }
                    craftTableCounts[index].text = String.Empty;
                }
                else
                {
                    icon.enabled = true;
                    icon.atlas = ingredient.baseItem.iconAtlas;
                    icon.spriteName = ingredient.baseItem.iconName;

                    count = ingredient.count;
                    if (itemCounts != null)
                    {
                        // Stock is spent cell by cell, so only cells past the point where it runs
                        // out are flagged. With 3 Planks held and two cells needing 2 each, the
                        // first cell leaves 1 and stays plain, and the second leaves -1 and shows
                        // its indicator.
                        itemCounts[ingredient.name] -= count;
                        if (indicator != null && itemCounts[ingredient.name] < 0)
                        {
                            indicator.enabled = true;
                        }
                    }
                    icon.color = ingredient.baseItem.isRYB ? Blocksters.Terrain.renderer.RYBUtil.ToColor(ingredient.data) : ingredient.color;

                    // An Energy ingredient is offered as a Coal Ore item on the button, while the
                    // icon keeps the ingredient's own sprite and tint.
                    if (ingredient.name != "Energy")
                    {
                        button.PassItem(ingredient, icon.color, null);
                    }
                    else
                    {
                        var Coal = InvDatabase.CreateItem("Coal Ore", 0, 1);
                        button.PassItem(Coal, icon.color, null);
                        // Coal needed is recipe time over coalEnergy, rounded up: 40 minutes gives
                        // 40 / 18 ≈ 2.22, shown as 3.
                        count = Mathf.CeilToInt((float)recipe.minutes / coalEnergy);

                    }

                    // As with the result, counts of one or less show blank.
                    craftTableCounts[index].text = (count > 1 ? count.ToString() : String.Empty);
                }
            }
        }

        if (output != null)
        {
            // The output button gets the result with the result icon's tint, or white when there
            // is no icon, plus the experiment.
            output.PassItem(recipe.result, resultIcon != null ? resultIcon.color : Color.white, number);
        }
    }

    void PurchaseResult()
    {
        // Charges the cost from the most recent ShowRecipe through the shared collector.
        RecipeItemDescription.Purchase(recipe.result, collector, cost, number);
    }

}

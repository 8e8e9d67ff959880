/*
 * A recipe book page. eRecipeType names the books; each value is the index of that book's storage
 * in RecipeBookManager.
 */
public class RecipieBookRecipe
{
	public enum eRecipeType
	{
		INVENTORY_CRAFTING,
		FURNACE,
		CAULDRON,
		ANVIL,
		COLORING_TABLE,
	}
}

/*
 * Mixes dyes. The red, yellow and blue amounts of every ingredient whose base item name contains
 * "Dye" are summed into one dye colour, and the result is a copy of the recipe that uses one of
 * each ingredient.
 */
using UnityEngine;
using Blocksters.Terrain.renderer;

public class ColoringRecipeManager : RecipeManager {
	
	protected override IRecipe matchSnow(Recipe recipe) {
		byte r = 0;
		byte y = 0;
		byte b = 0;
		foreach(var i in recipe.ingredients) {
			if(i == null || i.baseItem == null) {
				continue;
			}
			
			if(i.baseItem.name.Contains("Dye")) {
				r += RYBUtil.getR(i.data);
				y += RYBUtil.getY(i.data);
				b += RYBUtil.getB(i.data);
			}
		}
		
		if(r + y + b == 0) { return null; }
		// There is no match when no dye is present or when any channel totals more than 3.
		if(r > 3 || y > 3 || b > 3) { return null; }
		Debug.Log("RYB: " + r + "," + y + "," + b);
		byte color = RYBUtil.getRYB(r, y, b);
		Recipe result = recipe.Clone();
		foreach(var i in result.ingredients) {
			if(i != null) i.count = 1;
		}
		result.result = InvDatabase.CreateItem("Dye", color);
		return result;
	}
	
	public override IRecipe search (Recipe recipe) {
		return matchSnow(recipe);
	}
}

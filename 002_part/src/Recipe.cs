/*
 * Holds a crafting recipe as a grid of ingredient items plus a result, and compares it with other
 * grids. The constructor trims a grid to the bounding box of its filled cells, so a pattern
 * matches wherever it was placed. Equals and GetHashCode compare only shape and item IDs.
 * HasEnough checks a supplied grid's placement and counts, MaxCraft says how many crafts those
 * counts allow, and Consume removes that many. A recipe is locked while it holds lock conditions.
 */
using System.Collections.Generic;
using System;
using System.Text;
using UnityEngine;

// This represents a recipe for an item. It isn't just one.. It 
// is every possible way to unlock and craft that item.
public class Recipe: IRecipe {
	public InvGameItem[,] ingredients;
	public float mana;
	protected String _name;

	public bool custom;

	public double minutes = 0;

	public float cost = 0.0f;

	public string inheritData;

	public List<RecipeLocked> locks;

	public Recipe() {}
	// Constructor, takes a two dimensional array of 
	// items and trims them away.. This is helpful because
	// it allows us to craft items if they are in different spaces
	public Recipe(InvGameItem[,] ingredients) {
		// Minimums start past the last index and maximums at zero, so the first filled cell sets
		// both. A 3x3 grid with items only at (1,1) and (2,1) trims to width 2, height 1.
		int minX = ingredients.GetLength(0);
		int minY = ingredients.GetLength(1);
		
		int maxX = 0;
		int maxY = 0;
		for(int i = 0; i < ingredients.GetLength(0); i++) {
			for(int j = 0; j < ingredients.GetLength(1); j++) {
				if(ingredients[i,j] != null) {
					minX = minX < i ? minX : i;
					minY = minY < j ? minY : j;
					
					maxX = maxX > i ? maxX : i;
					maxY = maxY > j ? maxY : j;
				}
			}
		}
		int width = (maxX - minX) + 1;
		int height = (maxY - minY) + 1;
		// With no filled cell on a 3x3 grid, width is 0 - 3 + 1 = -2. Clamping gives an empty
		// array, and the copy loop below runs zero times.
		width = width > 0 ? width : 0;
		height = height > 0 ? height : 0;
		this.ingredients = new InvGameItem[width, height];
		
		for(int i = minX; i <= maxX; i++) {
			for(int j = minY; j <= maxY; j++) {
				this.ingredients[i-minX, j-minY] = ingredients[i,j];
			}
		}
		
	}
	

	// Properties used to wrap different fields and provide data validation
	public string name {
		get {
			return this._name;
		}
		set {
			if (string.IsNullOrEmpty(value)) {
				Debug.LogWarning("RECIPE: Attempted to set recipe name to null");
			} else {
				this._name = value;
			}
		}
	}

	public InvGameItem result {
		get;
		set;
	}

	public bool locked {
		get {
			// Locked means only that locks is non-null. Setting true merely warns, so a recipe is
			// locked by assigning locks directly.
			return locks != null;
		}
		set {
			if (!value) {
				locks = null;
			} else {
				Debug.LogWarning("RECIPE: Attempted to lock recipe " + this.name);
			}
		}
	}

	public string desc {
		get {
			StringBuilder b = new StringBuilder();
			// This reads locks.Count, so it needs a locked recipe. Descriptions are joined with
			// newlines, with none after the last.
			for (int i = 0; i < locks.Count; i++) {
				b.Append(locks[i].GetDesc());
				if (i < locks.Count - 1) {
					b.Append("\n");
				}
			}
			return b.ToString();
		}
	}
	
	// Unlock this recipe
	public void Unlock() {
		if (locked) {
			locked = false;
			// Stores 1 under a key built from the recipe name in the current character's
			// preferences.
			CharPrefs.Current().SetInt("Recipe: " + name, 1);
		}
	}
	
	// Given a recipe, how many times can this item be crafted
	public int MaxCraft(Recipe source) {		
		// Cells are read at this recipe's indices, so source must be at least as large and hold an
		// item wherever this recipe has one. Integer division floors each cell: 7 supplied against
		// 2 needed allows 3, and the smallest cell wins. No ingredients gives int.MaxValue.
		int max = int.MaxValue;
		for(int i = 0; i < this.ingredients.GetLength(0); i++) {
			for(int j = 0; j < this.ingredients.GetLength(1); j++) {
				InvGameItem sourceItem = source.ingredients[i,j];
				InvGameItem desIngredient = this.ingredients[i,j];				
				if (desIngredient != null) {
					max = Mathf.Min(max, sourceItem.count/desIngredient.count);
				}				
			}
		}
		return max;
	}
	
	// Given a count of how many times you're able to craft a recipe
	// subtract the ingredients and return the number of quantities
	// taken away
	public int Consume(Recipe source, int count) {
		for(int i = 0; i < this.ingredients.GetLength(0); i++) {
			for(int j = 0; j < this.ingredients.GetLength(1); j++) {
				InvGameItem sourceItem = source.ingredients[i,j];
				InvGameItem desIngredient = this.ingredients[i,j];		
				if (desIngredient != null) {
					// Nothing stops counts going negative, so count should not exceed MaxCraft's
					// result; the same count is returned.
					sourceItem.count -= desIngredient.count*count;
				}
				
			}
		}
		return count;
	}
	
	// Calculates the hashcode using the ingredients
	// multiplied by 31
	public override int GetHashCode() {
		int result = 0;
		// Foreach walks the grid in row-major order and multiplies after every cell, nulls
		// included, so position matters. A 1x2 grid holding ID 5 then an empty cell gives 155,
		// then 4805. Counts and data are ignored, matching Equals.
		foreach(InvGameItem item in ingredients) {
			if(item != null) {
				result ^= item.baseItemID;
			}
			result *= 31;
		}
		return result;
	}
	
	// Compares an outside recipe to check to see if all 
	// needed ingredients are fulfilled.
	public bool HasEnough(Recipe other) {
		for(int i = 0; i < this.ingredients.GetLength(0); i++) {
			for(int j = 0; j < this.ingredients.GetLength(1); j++) {
				InvGameItem desIngredient = other.ingredients[i,j];
				InvGameItem sourceItem = this.ingredients[i,j];
				// Here other is the supplied grid and this recipe the requirement. Filled cells
				// must coincide, and each supplied count must reach the needed count; item IDs are
				// not compared.
				if (desIngredient == null && sourceItem != null) {
					return false;
				}
				if (desIngredient != null && sourceItem == null) {
					return false;
				}
				
				if (desIngredient != null && sourceItem != null && desIngredient.count < sourceItem.count) {
					return false;
				}
			}
		}
		return true;
	}
	
	// Cloning a recipe is important because we don't want to 
	// deal with references when its constructed
	public Recipe Clone() {
		Recipe r = new Recipe();
		r.ingredients = new InvGameItem[this.ingredients.GetLength(0),this.ingredients.GetLength(1)];
		for(int i = 0; i < this.ingredients.GetLength(0); i++) {
			for(int j = 0; j < this.ingredients.GetLength(1); j++) {
				InvGameItem sourceItem = this.ingredients[i,j];
				if (sourceItem != null) {
					InvGameItem desItem = new InvGameItem(sourceItem.baseItemID);
					desItem.data = sourceItem.data;
					desItem.count = sourceItem.count;
					r.ingredients[i,j] = desItem;
				}
			}
		}
		
		if (this.result != null) {
			r.result = new InvGameItem(this.result.baseItemID);
			r.result.count = this.result.count;
			r.result.data = this.result.data;
		}
		// Skipping an empty name avoids the setter's warning. Locks, mana and custom keep their
		// defaults, so a clone is unlocked.
		if (!string.IsNullOrEmpty(this.name)) {
			r.name = this.name;
		}
		r.inheritData = inheritData;
		r.minutes = this.minutes;
		r.cost = this.cost;
		
		
		return r;
	}
	
	
	
	// Determine if two objects are the same, in essense
	// just compare the ingredients and whether its a recipe
	public override bool Equals(object obj) {
		
		if(obj == null)
			return false;
		
		Recipe other = obj as Recipe;
		
		if(other == null) {
			return false;
		}
		if(other.ingredients.GetLength(0) != this.ingredients.GetLength(0)) {
			return false;
		}
		
		if(other.ingredients.GetLength(1) != this.ingredients.GetLength(1)) {
			return false;
		}
		for(int i = 0; i < other.ingredients.GetLength(0); i++) {
			for(int j = 0; j < other.ingredients.GetLength(1); j++) {
				InvGameItem desIngredient = other.ingredients[i,j];
				InvGameItem sourceIngredient = this.ingredients[i,j];
				if (desIngredient == null && sourceIngredient != null) {
					return false;
				}
				if (desIngredient != null && sourceIngredient == null) {
					return false;
				}
				// Only presence and baseItemID matter, so grids differing in stack sizes or data
				// are equal.
				if (desIngredient != null && sourceIngredient != null && desIngredient.baseItemID != sourceIngredient.baseItemID) {
					return false;
				}
			}
		}
		return true;
	}
	
	// Pretty prints the recipe
	public override String ToString() {
		StringBuilder result = new StringBuilder();
		result.AppendLine("[Recipe]");
		for(int i = 0; i < this.ingredients.GetLength(0); i++) {
			for(int j = 0; j < this.ingredients.GetLength(1); j++) {
				InvGameItem sourceItem = this.ingredients[i,j];
				if (sourceItem == null) {
					result.Append("null ");
				} else {
					result.AppendFormat("{0}({1}) ", sourceItem.name, sourceItem.count);
				}
			}
			result.AppendLine(string.Empty);
		}
		result.AppendLine("result = " + this.result);
		return result.ToString();
	}
	
	// Some objects use different types of ingredients
	// This helps us overwrite its material
	public InvGameItem findIngredient(string inheritData) {
		// Returns the first match in row-major order, or null when no ingredient's base item has
		// that name.
		foreach(InvGameItem item in ingredients) {
			if (item != null && item.baseItem.name == inheritData) {
				return item;
			}
		}
		return null;
	}
}

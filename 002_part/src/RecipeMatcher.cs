/*
 * Indexes recipes by the recipe's own equality, so an ingredient grid finds its registered recipe.
 * Add keeps the first recipe for a key and only warns about later ones. search rejects a locked
 * recipe, or a grid HasEnough refuses.
 */
using System;
using System.Collections.Generic;
using Blocksters.Terrain.renderer;
using UnityEngine;

[Serializable]
public class RecipeMatcher
{
	public Dictionary<Recipe, Recipe> recipes = new Dictionary<Recipe, Recipe>();

	public RecipeMatcher()
	{
	}

	public Recipe search(Recipe recipe)
	{
		Recipe r;

		if (recipes.TryGetValue(recipe, out r)) {
			if (r.locked) return null;
			if (r.HasEnough(recipe)) return r;
		}

		return null;
	}

	public void Add(Recipe recipe)
	{
		Recipe r;

		if (recipes.TryGetValue(recipe, out r)) {
			Debug.LogWarning("Recipe " + recipe.name + " matches " + r.name);
		} else {
			recipes.Add(recipe, recipe);
		}
	}
}

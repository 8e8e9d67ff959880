/*
 * Loads crafting recipes from XML and answers which recipe a given ingredient grid produces. Awake
 * parses the built-in assets per creative category, then, when allowed, user XML files. Each
 * parsed Recipe goes into its category list, the flat recipeList and a RecipeMatcher keyed by the
 * recipe itself. search first tries the dye-mixing rule in matchSnow, otherwise asks the matcher.
 * A match comes back as a clone whose result may take its data from an ingredient.
 */
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.renderer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class RecipeManager : MonoBehaviour {

	public enum Category : byte {
		Table = 0,
		Furnace = 1,
		Cauldron = 2
	}

	[Serializable]
	public class CategorizedRecipes {
		public InvBaseItem.CreativeCategory category;
		public TextAsset[] recipes;
	}

	private static Func<RecipeXml.Row, int> rl;
	public bool useCustomRecipes = true;

	protected RecipeMatcher matcher = new RecipeMatcher();

	public static bool IsUnlocked(string recipeName)
	{
		// A recipe counts as unlocked when the current character's preference "Recipe: " plus its
		// name holds any value other than 0.
		return !(CharPrefs.Current().GetInt("Recipe: " + recipeName, 0) == 0);
	}

	public List<CategorizedRecipes> categorizedRecipes = new List<CategorizedRecipes>();

	public List<Recipe> recipeList = new List<Recipe>();
	public Dictionary<InvBaseItem.CreativeCategory, List<Recipe>> categorized = new Dictionary<InvBaseItem.CreativeCategory, List<Recipe>>();

	public ICollection<InvBaseItem.CreativeCategory> Categories() {
		return categorized.Keys;
	}
	

	protected InvGameItem ToGameItem(RecipeXml.Item xmlItem)
	{
		return InvDatabase.CreateItem(xmlItem.name, (byte)xmlItem.data, xmlItem.count);
	}

	/// <summary>
	/// Builds a rectangular grid with one line per row and as many columns as the longest row,
	/// padding shorter rows with null. For example, rows of 3 and 1 items give a 2 by 3 grid with
	/// two nulls. An empty rows array makes Max throw.
	/// </summary>
	protected InvGameItem[,] ToGameItems(RecipeXml.Row[] rows) {
		int maxIngredients = rows.Select(row => row.items.Length).Max();
		InvGameItem[,] items = new InvGameItem[rows.Length, maxIngredients];
		for (int i = 0; i < rows.Length; i++) {
			for (int j = 0; j < maxIngredients; j++) {
				items[i, j] = j < rows[i].items.Length ? ToGameItem(rows[i].items[j]) : null;
			}
		}
		return items;
	}

	/// <summary>
	/// Returns the name of the first ingredient flagged inheritData, scanning rows in order, or
	/// null. searchMatcher later copies that ingredient's data into the result.
	/// </summary>
	protected string findInherit(RecipeXml.Row[] rows) {
		foreach (RecipeXml.Row row in rows) {
			foreach (RecipeXml.Item item in row.items) {
				if (item.inheritData) {
					return item.name;
				}
			}
		}
		return null;
	}

	public Recipe parse(string text) {
		return parse(new StringReader(text));
	}

	public Recipe parse(TextReader text) {
		XmlSerializer serializer = new XmlSerializer(typeof(RecipeXml));
		XmlReaderSettings settings = new XmlReaderSettings();
		// DTD processing is prohibited and no resolver is set, so the XML cannot pull in external
		// entities.
		settings.ProhibitDtd = true;
		settings.XmlResolver = null;
		RecipeXml x = (RecipeXml)serializer.Deserialize(XmlReader.Create(text, settings));
		// Recipes with a creative element are dropped outside creative world mode. Callers skip
		// the null return.
		if (x.creative != null && TerrainLoader.Mode != Blocksters.Terrain.chunk.WorldMode.Creative) {
			return null;
		}
		if (x.result == null) {
			Debug.LogWarning("RECIPE MANAGER: Failed to create result in recipe '" + x.name + "'");
			return null;
		}
			InvGameItem result = ToGameItem(x.result);

		Recipe recipe = new Recipe() {
				name = x.name,
				mana = x.mana,
				ingredients = ToGameItems(x.rows),
				result = result,
				inheritData = findInherit(x.rows),
			};
			if (x.timed != null) {
				float m = 1;
				recipe.minutes = x.timed.minutes * m;
				recipe.cost = x.timed.cost;
			}
			// Recipes already unlocked get no locks list. Otherwise each quest or achieve entry
			// becomes a lock object, and any other kind is only logged.
			if (IsUnlocked(recipe.name)) {

            } else if (x.locked != null) {
				recipe.locks = new List<RecipeLocked>();
				foreach (RecipeXml.LockedInfo info in x.locked.info) {
					if (info is RecipeXml.Quest) {
						recipe.locks.Add(new RecipeLockedQuest((info as RecipeXml.Quest).npc));
					}
					else if (info is RecipeXml.Achieve) {
						recipe.locks.Add(new RecipeLockedAchieve((info as RecipeXml.Achieve).title));
					}
					else {
						Debug.LogWarning("RECIPE MANAGER: Recipe " + x.name + " has no description");
					}
				}
			}
			// This only warns. For example, a result count of 5 with durability 4 is not a
			// multiple, so it logs, but the recipe is still returned.
			int durability = recipe.result.baseItem.durability;
			if (durability > 1 && recipe.result.count % durability != 0) {
				Debug.LogWarning("RECIPE: Count does not match durability for " + recipe.name);
			}
			return recipe;
	}

	/// <summary>
	/// A null recipe is ignored. Otherwise it is registered in all three places, so the category
	/// list, recipeList and matcher stay in step.
	/// </summary>
	protected void AddRecipe(List<Recipe> category, Recipe recipe) {
		if (recipe == null) {
			return;
		}
		category.Add(recipe);
		recipeList.Add(recipe);
		matcher.Add(recipe);
	}

	public void AddBuiltinRecipes() {
		foreach (CategorizedRecipes cr in categorizedRecipes) {
			try {
				if (cr != null 
				    && cr.recipes != null
				    && cr.recipes.Length > 0
				) {
					List<Recipe> recipes = new List<Recipe>(); 
					foreach (TextAsset file in cr.recipes) {
						if (file != null) {
							AddRecipe(recipes, parse(file.text));
						}
					}
					// Assigning by key means a later entry with the same category replaces the
					// earlier list, while its recipes stay in recipeList and the matcher.
					categorized[cr.category] = recipes;
				}
			} catch (Exception ex) {
				Debug.LogError(ex, this);
			}
		}
		// The asset list is released once all its files are parsed.
		categorizedRecipes = null;
	}

	// additional recipes can be loaded as XML files from
	// /sdcard/BlockStory/recipe or from
	// the recipe folder in the persistent data path
	public void AddUserRecipes(string folder) {
		Debug.Log("Loading recipes from folder " + folder);
		// A missing folder is skipped. Each file is parsed inside its own try, so one bad file
		// does not stop the rest.
		if (!Directory.Exists(folder)) {
			return;
		}
		string[] xmlFiles = Directory.GetFiles(folder, "*.xml");
		foreach (string file in xmlFiles) {
			try {
				using (StreamReader r2 = new StreamReader(file)) {
					Recipe recipe = parse(r2);
					if (recipe == null) {
						continue;
					}
					recipe.custom = true;
					// The list is chosen by the result item's category. A category with no
					// built-in list makes the indexer throw, which the catch logs as a failed
					// file.
					AddRecipe(categorized[recipe.result.baseItem.category], recipe);
					Debug.Log("Custom recipe added " + recipe.name);
				}
			}
			catch (Exception ex) {
				Debug.LogError("Unable to load user recipe from file " + file);
				Debug.LogError(ex, this);
			}
		}
	}
	
	public virtual void Awake() {
		AddBuiltinRecipes();
		// User recipes load after the built-ins, so the matcher keeps the built-in recipe when a
		// user one matches it.
		if (IAPInventory.hasCreative && useCustomRecipes) {
			AddUserRecipes(Path.Combine(Application.persistentDataPath, "recipe"));
			AddUserRecipes("/sdcard/BlockStory/recipe");
		}
	}

	/// <summary>
	/// Handles dye mixing. Only dyes plus exactly one isRYB item are allowed; any other item, or a
	/// second non-dye item, fails. Red, yellow and blue from the dyes and the item's own data are
	/// summed, and any channel above 3 fails. For example, a dye with 1 red on an item holding 2
	/// red gives 3 and succeeds. The result is a new item of the same base id carrying the mixed
	/// colour, with every ingredient count set to 1.
	/// </summary>
	protected virtual IRecipe matchSnow(Recipe recipe) {
		byte reds = 0;
		byte blues = 0;
		byte yellows = 0;

		InvGameItem snow = null;

		foreach (InvGameItem item in recipe.ingredients) {
			if (item == null || item.baseItem == null) {
				continue;
			}
			if (item.baseItem.name == "Dye") {
				byte dye = item.data;
				reds += RYBUtil.getR(dye);
				blues += RYBUtil.getB(dye);
				yellows += RYBUtil.getY(dye);
			}
			else {
				if (snow != null) {
					return null;
				}
				if (item.baseItem.isRYB) {
					snow = item;
				}
				else {
					return null;
				}
			}
		}

		// Needs both a colourable item and at least some dye.
		if (snow == null || reds + blues + yellows == 0) {
			return null;
		}

		byte snowDye = snow.data;
		reds += RYBUtil.getR(snowDye);
		blues += RYBUtil.getB(snowDye);
		yellows += RYBUtil.getY(snowDye);

		if (reds > 3 || blues > 3 || yellows > 3) {
			return null;
		}

		byte recep = RYBUtil.getRYB(reds, yellows, blues);

		Recipe newRep = recipe.Clone();

		foreach (InvGameItem item in newRep.ingredients) {
			if (item != null) {
				item.count = 1;
			}
		}

		newRep.result = new InvGameItem(snow.baseItemID);
		newRep.result.data = recep;

		return newRep;
	}

	public virtual IRecipe search(Recipe recipe) {
		IRecipe snow = matchSnow(recipe);
		if (snow != null) {
			return snow;
		}
		return searchMatcher(recipe);
	}


	/// <summary>
	/// Finds the first recipe with this name. With clone set, the recipe is run through the matcher
	/// against itself, so a locked recipe yields null.
	/// </summary>
	public Recipe search(string name, bool clone = true) {
		foreach (Recipe r in recipeList) {
			if (r.name == name) {
				return clone ? searchMatcher(r) : r;
			}
		}
		return null;
	}

	private Recipe searchMatcher(Recipe recipe) {
		Recipe r = matcher.search(recipe);
		if (r != null) {
			r = r.Clone();
			if (r.inheritData != null) {
				// The result's data comes from the matching ingredient in the caller's grid, not
				// from the stored recipe.
				r.result.data = recipe.findIngredient(r.inheritData).data;
			}
		}
		return r;
	}

}

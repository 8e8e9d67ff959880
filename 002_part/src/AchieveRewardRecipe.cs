using UnityEngine;
/// <summary>
/// Unlocks a crafting recipe as a reward. The recipe is looked up by name within the category given
/// by the reward's type string.
/// </summary>
public sealed class AchieveRewardRecipe : AchieveReward
{
	Recipe recipe;

	public AchieveRewardRecipe( AchieveXml.Reward rewardXml )
	{
		// The type string is parsed as a RecipeManager.Category, which selects the manager to
		// search.
		RecipeManager.Category category = Helper.ParseEnum<RecipeManager.Category>( rewardXml.type );
		RecipeManager manager = AchievementManager.FindRecipeManager( category );
		recipe = manager.search( rewardXml.recipe, false );
		// A missing recipe only logs a warning. Activate then does nothing, and the drawable is
		// left without recipe content.
		if (recipe == null)
		{
			Debug.LogWarning("ACHIEVE REWARD: Invalid recipe "+rewardXml.recipe+" in "+rewardXml.type);
			return;
		}
	}

	public override void Activate()
	{
		if (recipe == null)
			return;
		recipe.Unlock();
		Debug.Log("ACHIEVE REWARD: Recipe "+recipe.name);
	}

	public override void CreateDrawable( Transform parent )
	{
		AchievementManager manager = AchievementManager.instance;
		GameObject obj = GameObject.Instantiate( manager.rewardRecipePrefab ) as GameObject;
		obj.transform.parent = parent;
		obj.transform.localScale = Vector3.one;
		
		DisplayRecipe display = obj.GetComponent<DisplayRecipe>();
		// The prefab is still created when there is no recipe or display, so the reward slot still
		// appears.
		if (display != null && recipe != null)
		{
			display.ShowRecipe( recipe, null );
		}
		Component.Destroy( obj.GetComponent<UIPanel>() );
	}
}

using UnityEngine;

/// <summary>
/// Holds a recipe item, its tint and optional price experiment, and on click opens their
/// description on the RecipeItemDescription at the hierarchy root.
/// </summary>
public class RecipeItemClick : MonoBehaviour 
{
    InvGameItem item;
	Color itemColor;
	NumberExperiment number;
	
	public void PassItem (InvGameItem item, Color itemColor, NumberExperiment number = null)
	{
		this.item = item;
		this.itemColor = itemColor;
		this.number = number;
	}
	
	public void OnClick()
    {
        // Nothing happens until PassItem has set an item.
        if (item != null)
		{
			RecipeItemDescription desc = transform.root.GetComponent<RecipeItemDescription>();
			desc.Initialize(item, itemColor, number);
		}
    }
}

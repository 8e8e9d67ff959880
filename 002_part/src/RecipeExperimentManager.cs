/*
 * Adds A/B experiments on each recipe's minutes and cost to the recipe manager. It clones a
 * template per recipe, reads two number experiments from the clone and overwrites the recipe
 * fields when their values are positive. While A/B testing reports disabled, it waits for OnInit
 * and unsubscribes afterwards or on destroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecipeExperimentManager : RecipeManager
{
	public string variantName;
	public GameObject template;
	public Dictionary<Recipe, ABTestingVariant> recipeVariant;
	private bool _didInit;
	// Use this for initialization
	public override void Awake()
	{
		base.Awake();
		
		if(template != null)
		{
			recipeVariant = new Dictionary<Recipe, ABTestingVariant>();
		
			if(ABTestingManager.StatusDisabled)
				ABTestingManager.OnInit += Init;
			else
				Activate();
		}
		else
			Debug.LogError("RECIPE EXPERIMENT: no template", gameObject);
	}
	
	public bool DidInit { get { return _didInit; } }
	
	private void Init()
	{
		Activate();
		
		ABTestingManager.OnInit -= Init;
	}
	
	void OnDestroy()
	{
		ABTestingManager.OnInit -= Init;
	}
	
	private void Activate()
	{
		_didInit = true;
		
		foreach(Recipe r in recipeList)
		{
			if(r == null)
			{
				Debug.LogWarning("RECIPE EXPERIMENT: invalid recipe");
				continue;
			}
			
			GameObject obj = NGUITools.AddChild(gameObject, template);
			ABTestingVariant par = obj.GetComponent<ABTestingVariant>();
			// The configured prefix plus the recipe name gives each recipe its own variant.
			par.variantName = variantName + r.name;
			NumberExperiment[] exps = obj.GetComponents<NumberExperiment>();
			
			// The template needs at least two NumberExperiment components: the first drives
			// minutes and the second drives cost.
			NumberExperiment num = exps[0];
			num.element = "minutes";
			num.Activate();
			
			// A zero or negative result keeps the recipe's existing value.
			if(num.Value > 0f)
				r.minutes = num.Value;
			
			num = exps[1];
			num.element = "cost";
			num.Activate();
			
			if(num.Value > 0f)
				r.cost = num.Value;
			
			recipeVariant[r] = par;
			
			Debug.Log("RECIPE EXPERIMENT: " + r.name + " ; minutes = " + r.minutes + " ; cost = " + r.cost);
		}
	}
}

/*
 * When enabled, names and activates each A/B experiment under this object; when disabled,
 * deactivates them.
 */
using UnityEngine;

public class StoreExperiments : MonoBehaviour
{
#region Activate Type
	public bool autoActivate = true;
#endregion
#region UnityEvents
	private void OnEnable()
	{
		int count = 1;
		
		foreach(ABTestingExperiment e in gameObject.GetComponentsInChildren<ABTestingExperiment>())
		{
			SplitforceVariant split = e.gameObject.GetComponent<SplitforceVariant>();
			// Names follow child order starting at 1, e.g. "Store - Item 1"; each experiment
			// object needs a SplitforceVariant.
			split.variantName = "Store - Item " + count;
			
			e.Activate();
			
			count++;
		}
	}
	
	private void OnDisable()
	{
		foreach(ABTestingExperiment e in gameObject.GetComponentsInChildren<ABTestingExperiment>())
			e.Deactivate();
	}
#endregion
}

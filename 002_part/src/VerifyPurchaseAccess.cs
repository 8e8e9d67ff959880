/*
 * Opens the confirmation dialog for an item experiment, refreshing its price first and logging the
 * request under verifyName.
 */
using UnityEngine;

public class VerifyPurchaseAccess : MonoBehaviour
{
	public Inventory settings;
	public string verifyName;
	public string description;
	public string errorDesc;
	
	public ItemExperiment experiment;
	
	private void Start()
	{
		settings = settings ?? GameObject.FindWithTag("Settings").GetComponent<Inventory>();
		experiment = experiment ?? GetComponent<ItemExperiment>();
	}
	
	private void VerifyPurchase()
	{
		if(experiment != null)
		{
			// Must run first so that AskItem reflects the current price.
			experiment.RefreshAsk();
			if(experiment.AskItem != null)
			{
				// A negative count shows errorDesc instead of description.
				if (experiment.AskItem.count > -1)
					settings.ShowVerifyPurchase(experiment, description);
				else
					settings.ShowVerifyPurchase(experiment, errorDesc);
				
				Analytics.LogEvent(verifyName,
									"offerName:" + experiment.OfferItem.name,
									"offerData:" + experiment.OfferItem.data,
									"offerCount:" + experiment.OfferItem.count,
									"askName:" + experiment.AskItem.name,
									"askData:" + experiment.AskItem.data,
									"askCount:" + experiment.AskItem.count);
			}
		}
	}
}

/*
 * Repair version of the speed-up whose price comes from a remaining cost value rather than a
 * clock. Activate takes costPerMinute from a number experiment and starts the experiments;
 * Deactivate stops them.
 */
using UnityEngine;

public class PurchaseSpeedUpRepair : PurchaseSpeedUp
{
	public NumberExperiment number;						// variant for number of diamond spent on repairs

	[System.NonSerialized]
	public double cost;									// remaining cost to repair

    public void Activate()
	{
		if (variant != null)
            variant.Activate ();
		if (number != null) {
            number.Activate();
            costPerMinute = number.Value;
        }
		else {
			Debug.LogWarning ("PURCHASE REPAIR: number experiment (null)");
		}
	}

	public void Deactivate()
	{
		if (number != null)
            number.Deactivate();
		if (variant != null)
            variant.Deactivate ();
	}


    protected override void Update()
	{
		// A negative cost ends the offer; a cost of exactly zero keeps it open at price 0, which
		// Purchase ignores.
		if (cost < 0)
        {
			Debug.Log("PURCHASE REPAIR: Ending timer");
			enabled = false;
            return;
        }
		
        // Same round-up as the base: costPerMinute 3 and cost 4.2 give ceil(12.6) = 13.
        currentCost = (int)System.Math.Ceiling(costPerMinute * cost);
		labelCost.text = currentCost.ToString();
	}
}

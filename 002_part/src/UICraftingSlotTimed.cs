/*
 * Turns a fuel item's energy into burn minutes at energyConsumptionRate, and burns whole items to
 * cover the minutes used.
 */
using UnityEngine;

public class UICraftingSlotTimed : UICraftingSlot
{
	public double energyConsumptionRate = 1.0;

	public virtual double TotalBurnTime
	{
		get
		{
			InvGameItem fuel = observedItem;
			if (fuel != null)
			{
				int energy = fuel.baseItem.energy;
				if (energy > 0)
				{
					// Example: energy 4, stackCount 3 and rate 2 give 6 minutes.
					return (double)energy * fuel.stackCount / energyConsumptionRate;
				}
			}
			return 0.0;
		}
	}

	public int RequiredEnergy(double minutes)
	{
		return Mathf.CeilToInt((float)(minutes * energyConsumptionRate));
	}

	public virtual void ConsumeEnergy(double minutes)
	{
		InvGameItem fuel = observedItem;
		if (fuel != null)
		{
			int energy = fuel.baseItem.energy;
			if (energy > 0)
			{
				// Each item lasts energy / rate minutes. With energy 4 and rate 2 an item lasts 2
				// minutes, so 3 minutes burn ceil(1.5) = 2 items.
				float minutesPerItem = (float)(energy / energyConsumptionRate);
				int burnt = Mathf.CeilToInt((float)minutes / minutesPerItem);
				fuel.count -= burnt;
				UpdateItem();
			}
		}
	}
}

/*
 * A fuel slot where only items named with "Hammer" count as fuel. Their usable amount is capped by
 * how much the item in repairSlot can still take.
 */
using UnityEngine;

public class UICraftingSlotTimedItem : UICraftingSlotTimed
{
	public UICraftingSlot repairSlot;

	public override double TotalBurnTime
	{
		get
		{
			InvGameItem invGameItem = observedItem;
			if (invGameItem != null && invGameItem.name.Contains("Hammer"))
			{
				InvGameItem invGameItem2 = repairSlot.observedItem;
				if (invGameItem2 != null)
				{
					// Usable hammers are min(durability − topStack, count). With durability 100,
					// topStack 90 and 4 hammers, 4 are usable, which gives 4 minutes at rate 1.
					int a = invGameItem2.durability - invGameItem2.topStack;
					int num = Mathf.Min(a, invGameItem.count);
					if (num > 0)
					{
						return (double)num / energyConsumptionRate;
					}
				}
			}
			return 0.0;
		}
	}

	public override void ConsumeEnergy(double minutes)
	{
		InvGameItem invGameItem = observedItem;
		if (invGameItem == null || !invGameItem.name.Contains("Hammer"))
		{
			return;
		}
		InvGameItem invGameItem2 = repairSlot.observedItem;
		if (invGameItem2 != null)
		{
			int a = invGameItem2.durability - invGameItem2.topStack;
			int num = Mathf.Min(a, invGameItem.count);
			if (num > 0)
			{
				float num2 = (float)(1.0 / energyConsumptionRate);
				// Each usable unit lasts 1 / rate minutes, as TotalBurnTime counts them, so 2 minutes
				// at rate 1 burn 2 hammers.
				int num3 = Mathf.CeilToInt((float)minutes / num2);
				invGameItem.count -= num3;
				UpdateItem();
			}
		}
	}
}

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
			InvGameItem hammer = observedItem;
			if (hammer != null && hammer.name.Contains("Hammer"))
			{
				InvGameItem tool = repairSlot.observedItem;
				if (tool != null)
				{
					// Usable hammers are min(durability − topStack, count). With durability 100,
					// topStack 90 and 4 hammers, 4 are usable, which gives 4 minutes at rate 1.
					int damage = tool.durability - tool.topStack;
					int usable = Mathf.Min(damage, hammer.count);
					if (usable > 0)
					{
						return usable / energyConsumptionRate;
					}
				}
			}
			return 0.0;
		}
	}

	public override void ConsumeEnergy(double minutes)
	{
		InvGameItem hammer = observedItem;
		if (hammer == null || !hammer.name.Contains("Hammer"))
		{
			return;
		}
		InvGameItem tool = repairSlot.observedItem;
		if (tool != null)
		{
			int damage = tool.durability - tool.topStack;
			int usable = Mathf.Min(damage, hammer.count);
			if (usable > 0)
			{
				float minutesPerHammer = (float)(1.0 / energyConsumptionRate);
				// Each usable unit lasts 1 / rate minutes, as TotalBurnTime counts them, so 2 minutes
				// at rate 1 burn 2 hammers.
				int burnt = Mathf.CeilToInt((float)minutes / minutesPerHammer);
				hammer.count -= burnt;
				UpdateItem();
			}
		}
	}
}

/*
 * Tries a ticket drop once per calendar day using the initial loot, and uses the normal loot on
 * other calls that day. A diamond drop is then always attempted. Village mode skips all of it, and
 * the date of the last successful initial drop is kept in PlayerPrefs.
 */
using UnityEngine;
using Blocksters.Terrain.chunk;

public class TicketLoot : MonoBehaviour
{
	public ItemDropLoot ticketLootInitial;
	public ItemDropLoot ticketLootNormal;
	public ItemDropLoot diamondLoot;
	
	public static bool initialDropped = false;

	public void TryDropTicket(Transform trans)
	{
		if(TerrainLoader.Mode == WorldMode.Village)
			return;
		
		// For premium, both ticket loot tables are switched to the diamond prefab.
		if(IfPremium.Enabled())
		{
			ticketLootInitial.lootDrop.prefab = diamondLoot.lootDrop.prefab;
			ticketLootNormal.lootDrop.prefab = diamondLoot.lootDrop.prefab;
		}
		
		System.DateTime todaysDate = System.DateTime.Today.Date;
		Debug.Log("Current Date: " + todaysDate.ToString());

		string lastDateS = PlayerPrefs.GetString("Ticket Date", string.Empty);
		// A missing date counts as a first drop, and a date that fails to parse becomes MinValue,
		// which never matches today.
		if(!string.IsNullOrEmpty(lastDateS))
		{
			System.DateTime lastDate;
			if(!System.DateTime.TryParse(lastDateS, out lastDate))
				lastDate = System.DateTime.MinValue;
			lastDate = lastDate.Date;
			Debug.Log("Last Date: " + lastDate.ToString());

			if(todaysDate.Date != lastDate.Date)
			{
				// The date is saved only when the initial drop succeeds, so a failed attempt is
				// retried on later calls.
				if(ticketLootInitial.AttemptDrop(trans))
				{
					initialDropped = true;

			        PlayerPrefs.SetString("Ticket Date", todaysDate.ToString());
					if(!IfPremium.Enabled())
						Analytics.LogEvent("Ticket Dropped");
				}
			}
			else
			{
				ticketLootNormal.AttemptDrop(trans);
			}
		}
		else
		{
			if(ticketLootInitial.AttemptDrop(trans))
			{
				initialDropped = true;       

			    PlayerPrefs.SetString("Ticket Date", todaysDate.ToString());
				if(!IfPremium.Enabled())
					Analytics.LogEvent("Ticket Dropped");
			}
		}

		diamondLoot.AttemptDrop(trans);
	}
}

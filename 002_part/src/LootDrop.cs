using UnityEngine;

/// <summary>
/// Handles creating (dropping) loot via a given chance.  Add multiple LootDrop
/// components to a single object to have multiple possible drops on that
/// object.
/// </summary>
[System.Serializable]
public class LootDrop 
{
	
	/// <summary>
	/// The prefab to drop.
	/// </summary>
	public GameObject prefab;
	
	/// <summary>
	/// The percent chance [0..1] to drop the loot when an attempt occurs.
	/// </summary>
	public float chance;


	public LootDrop()
	{

	}
		
	public bool AttemptDrop( Transform trans )
	{
		return AttemptDrop( trans.position, trans.rotation );
	}
		
	public bool AttemptDrop( Vector3 position, Quaternion rotation  )
	{

		Debug.Log( "Attempt drop of " + prefab.name + " with chance: " + chance * 100f + "%");
		if (Random.value < chance)
		{
            GameObject drop = (GameObject)GameObject.Instantiate(prefab, position + Random.insideUnitSphere * 0.3f, rotation);

            drop.SendMessage("SetCount", count);
            drop.SendMessage("SetPickup", true);

			Debug.Log(prefab.name + " dropped!");
            return true;
		}
        return false;
    }

    public int count = 1;
    }	

/*
 * Wraps a LootDrop whose chance comes from a NumberExperiment value when A/B testing is ready. If
 * ABTestingManager is disabled when the object is enabled, activation waits for OnInit; OnDisable
 * unsubscribes and deactivates the experiment. The AttemptDrop overloads pass straight to the
 * LootDrop.
 */
using UnityEngine;

public class ItemDropLoot : MonoBehaviour
{
	public LootDrop lootDrop;
    public NumberExperiment number;

    void Awake()
    {
        AdjustLootDropChance();
    }

    public void OnEnable()
    {
        if (ABTestingManager.StatusDisabled)
        {
            ABTestingManager.OnInit += Init;
        }
        else
        {
            Activate();
        }
    }

    public void OnDisable()
    {
        ABTestingManager.OnInit -= Init;
        if (number != null)
        {
            number.Deactivate();
        }
	}

    void AdjustLootDropChance()
    {
    }

    void Init()
    {
        Activate();
        // Unsubscribes right away so each enable activates the experiment only once.
        ABTestingManager.OnInit -= Init;
    }

    void Activate()
    {
        if (number == null) 
            number = GetComponent<NumberExperiment>();

        if (number != null)
        {
            number.Activate();
            // Replaces the chance set in the inspector with the experiment's value.
            lootDrop.chance = number.Value;
            AdjustLootDropChance();
        }
    }

    public virtual bool AttemptDrop (Transform trans)
	{
		return(lootDrop.AttemptDrop(trans));
	}

    public virtual bool AttemptDrop(Vector3 position, Quaternion rotation)
    {
        return (lootDrop.AttemptDrop(position, rotation));
    }
}

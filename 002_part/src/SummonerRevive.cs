/*
 * Adds a revive cooldown to a summoner. When the spawned pet's PetHealth reports death, KillPet
 * stores now plus revivalMinutes in the character's prefs under this object's name. For the active
 * pet, it also replaces the summon button with the revivalSpeedUp purchase UI. OnEnable reads the
 * stored time back, so the cooldown persists. While the purchase UI is shown, UseButton buys the
 * speed-up, and a completed purchase ends the cooldown at once.
 */
using UnityEngine;
using System;

public class SummonerRevive : Summoner
{
    public PurchaseSpeedUp revivalSpeedUp;
    public float revivalCost;
    public double revivalMinutes;
    public NumberExperiment experimentCost, experimentMinutes;

    private PetHealth health;
    private static GameObject activePet;
    
    public override void UseButton()
    {
        if (!CanRevive())
        {
            base.UseButton();
        }
        else
        {
            revivalSpeedUp.Purchase();
        }
    }

    protected override bool CanRevive()
    {
        return revivalSpeedUp.gameObject.activeInHierarchy;
    }
    
	protected override bool IsDead()
	{
        return health.IsDead();
	}

    protected override void OnEnable()
    {
        string info = CharPrefs.Current().GetString(name, string.Empty);
		DateTime storedTime;
		// Missing or unparsable text falls back to now, meaning no cooldown; this must come before
		// base.OnEnable, which calls VerifySummon.
		revivalSpeedUp.displayTime.finalTime = !string.IsNullOrEmpty(info) && DateTime.TryParse(info, out storedTime) ? storedTime : DateTime.Now;
        revivalSpeedUp.OnPurchase += OnPurchase;

        if (experimentMinutes != null)
        {
            experimentMinutes.Activate();
            revivalMinutes = experimentMinutes.Value;
            revivalSpeedUp.variant = experimentMinutes.Variant;
        }
        
        // This is applied after the minutes experiment, so when both exist the cost experiment's
        // Variant wins.
        if (experimentCost != null)
        {
            experimentCost.Activate();
            revivalCost = experimentCost.Value;
            revivalSpeedUp.variant = experimentCost.Variant;
        }

        base.OnEnable();

        // Note: To satisfy pet revival logic, we need to remember active pet explicitelly here
        // because seems like Unity loads objects in different order. Don't change it! :)

        if (prefab != null) activePet = prefab;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (revivalSpeedUp != null)
        {
            revivalSpeedUp.OnPurchase -= OnPurchase;
            revivalSpeedUp.gameObject.SetActive(false);
            revivalSpeedUp.variant = null;
        }

        if (experimentMinutes != null)
        {
            experimentMinutes.Deactivate();
        }

        if (experimentCost != null)
        {
            experimentCost.Deactivate();
        }
    }

	protected override void VerifySummon()
	{
		// Example: a death with revivalMinutes 30 sets the time 30 minutes ahead, so summoning
		// stays off until then.
		if (revivalSpeedUp.displayTime.finalTime > DateTime.Now)
        {
            DisableSummon();
        }
		else
        {
            EnableSummon();
        }
	}

    protected override void EnableSummon()
    {
        base.EnableSummon();
        revivalSpeedUp.gameObject.SetActive(false);
    }

    protected override void DisableSummon()
    {
        if (revivalSpeedUp != null)
        {
            revivalSpeedUp.costPerMinute = revivalCost;
            revivalSpeedUp.enabled = true;

            // The speed-up object is shown only while this object is active; OnDisable hides it
            // again afterwards.
            if (gameObject.activeInHierarchy)
            {
                revivalSpeedUp.gameObject.SetActive(true);
            }
        }

        base.DisableSummon();
    }

    private void KillPet()
    {
        DateTime newFinal = DateTime.Now.AddMinutes(revivalMinutes);
        CharPrefs.Current().SetString(name, newFinal.ToString());

        // activePet is static, so only the summoner whose prefab is the currently active pet
        // updates its countdown and button.
        if (activePet == prefab)
        {
            revivalSpeedUp.displayTime.finalTime = newFinal;
            DisableSummon();
        }
    }

    private void KillActive()
    {
        // The this != null test uses Unity's check for a destroyed component, since the pet's
        // event can arrive after this summoner is gone.
        if (this != null && gameObject.activeInHierarchy && summonActive != null && activePet == prefab)
        {
            EnableTool();
        }
    }

    protected override void OnUnspawn()
    {
        // This replaces the base hook, so unspawning only logs an event and does not re-enable the
        // tool here.
        Analytics.LogEvent("PetHide", new string[] { "pet:" + prefab.name });
    }
    
    protected override void OnSpawn()
    {
        activePet = prefab;

        health = prefab.GetComponent<PetHealth>();
        // Handlers are attached to each newly spawned pet's PetHealth; health stays null until a
        // first spawn, so IsDead depends on one.
        health.OnDestroyed += KillActive;
        health.OnDeath += KillPet;
    }

    private void OnPurchase()
    {
        // Storing the current time marks the cooldown as over, and VerifySummon then re-enables
        // summoning.
        CharPrefs.Current().SetString(name, DateTime.Now.ToString());
        CharPrefs.Current().Save();
        revivalSpeedUp.displayTime.finalTime = DateTime.Now;
        VerifySummon();
    }
}

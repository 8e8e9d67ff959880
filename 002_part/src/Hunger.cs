/*
 * Pet hunger that drains hungerPerSec once per second and is saved in CharPrefs under the object's
 * name. Its maximum grows by 5% per pet level, and the bar, icon and occasional hunger speech
 * follow the current value. Start also turns the foodDesired names into foodItems for CanConsume.
 * Draining needs a PetExperience component, because Start subscribes to its level-ups.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class Hunger : MonoBehaviour
{
    public float curHunger;
    public float maxHunger;
    public float hungerPerSec;
    public GameObject hungerBarObject;
    public GameObject hungerBarIcon;

    public float barObjectSize = 400f; //Default is the palyer health bars actual size
    private float hungerBarLength;

    public PetNames.Type type;

    public GameObject hitLable;
    PetExperience exp;

    /// <summary>
    /// Base maximum before level scaling; both Start and UpdateMaxHunger scale from it.
    /// </summary>
    float hunger;

    /// <summary>
    /// Holds the fraction curHunger / maxHunger, from 0 to 1.
    /// </summary>
    public float hungerDamage;

    SpeakBubbleControl speakControl;

    public InventoryCollector collector;

    public List<string> foodDesired;

    private Health _health;
    public Health health
    {
        get
        {
            return _health;
        }
    }

    private static AudioSource eatSound;

    /// <summary>
    /// The hunger and health effects are looked up by key and may be null when the item lacks them.
    /// </summary>
    private class Consumable
    {
        public InvBaseItem item;
        public InvEffect hunger;
        public InvEffect health;
    }
    private List<Consumable> foodItems;

    void Start()
    {
        if (eatSound == null)
        {
            eatSound = GameObject.FindWithTag("EatSounds").audio;
        }

        _health = GetComponent<Health>();

        if (hungerPerSec > 0)
        {
            speakControl = GetComponent<SpeakBubbleControl>();

            //Aqquiring pets experience
            exp = GetComponent<PetExperience>();
            int lvl = CharPrefs.Current().GetInt(gameObject.name + " Current Level", 0);

            hunger = maxHunger;
            // Example: base 100 at level 10 gives 1.05^10 × 100, which is about 162.9.
            maxHunger = (Mathf.Pow(1.05f, lvl)) * hunger;
            // Without a saved value the pet starts full; a saved value above the new maximum is
            // clamped to it.
            curHunger = Mathf.Min(CharPrefs.Current().GetFloat(gameObject.name + " Hunger", maxHunger), maxHunger);

            UpdateBars();
            exp.OnLevelUp += new System.Action(UpdateMaxHunger);
            StartCoroutine(PetHunger());

        }

        if (foodDesired.Count > 0)
        {
            foodItems = new List<Consumable>();
            Consumable cons;

            foreach (string name in foodDesired)
            {
                cons = new Consumable();
                cons.item = InvDatabase.FindByName(name);
                cons.hunger = cons.item.FindEffect(InvEffect.GetKey(InvEffect.Identifier.HungerMagic, InvEffect.Modifier.Added));
                cons.health = cons.item.FindEffect(InvEffect.GetKey(InvEffect.Identifier.HealthMagic, InvEffect.Modifier.Added));

                foodItems.Add(cons);
            }
        }
        else
        {
            Debug.LogWarning("HUNGER: " + name + " cannot satisfy hunger");
        }
        // Cleared after use, so the list is built only on the first Start.
        foodDesired = null;
    }

    /// <summary>
    /// Ticks every second and stops draining at zero, but the loop never ends.
    /// </summary>
    public IEnumerator PetHunger()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            if (curHunger > 0)
            {
                AddjustCurrentHunger(-hungerPerSec);
            }
        }
    }

    public bool CanConsume(InvBaseItem item)
    {
        if (foodItems == null)
            return false;

        foreach (Consumable food in foodItems)
        {
            if (food.item == item)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Clamps the value to [0, maxHunger], shows a blue label only for gains, and saves the value
    /// on every call.
    /// </summary>
    public void AddjustCurrentHunger(float adj)
    {
        curHunger += adj;
        if (curHunger >= maxHunger)
        {
            curHunger = maxHunger;
        }
        if (curHunger < 0)
        {
            curHunger = 0;
        }
        if (hitLable != null && adj > 0)
        {
            GameObject tempLable = Instantiate(hitLable, new Vector3(transform.position.x + Random.Range(-0.5f,0.5f), transform.position.y, transform.position.z + Random.Range(-0.5f,0.5f)), transform.rotation) as GameObject;
            tempLable.SendMessage("SetLable", "+" + adj.ToString("F1"), SendMessageOptions.DontRequireReceiver);
            tempLable.SendMessage("SetColor", Color.blue, SendMessageOptions.DontRequireReceiver);
            tempLable.transform.parent = transform;
            tempLable.transform.localScale *= 0.7f;
        }
        CharPrefs.Current().SetFloat(gameObject.name + " Hunger", curHunger);
        UpdateBars();
    }

    /// <summary>
    /// Example: cur 45 of max 100 gives 0.45, which is 180 wide with barObjectSize 400. The icon
    /// shows below 90%, and every update below that point may trigger Talk.
    /// </summary>
    public void UpdateBars()
    {
        if (hungerBarObject != null && hungerBarIcon != null)
        {
            hungerDamage = curHunger / maxHunger;

            //set hunger bar length
            hungerBarLength = barObjectSize * hungerDamage;

            if (hungerBarLength > 0)
            {
                Vector3 barObjectScale = hungerBarObject.transform.localScale;
                barObjectScale.x = hungerBarLength;
                hungerBarObject.transform.localScale = barObjectScale;
                hungerBarObject.SetActiveRecursively(true);
            }
            else
            {
                hungerBarObject.SetActiveRecursively(false);
            }

            //if statements to check hunger enable icon and controls talk
            if (curHunger < maxHunger * 0.9f)
            {
                hungerBarIcon.SetActive(true);
                Talk();
            }
            else
            {
                hungerBarIcon.SetActive(false);
            }
        }
    }

    public void UpdateMaxHunger()
    {
        // A level-up refills hunger to the new maximum.
        maxHunger = (Mathf.Pow(1.05f, exp.curLvl)) * hunger;
        curHunger = maxHunger;
        UpdateBars();
    }

    void Talk()
    {
        // Range(0, 30) returns the integers 0 to 29, so speech happens about once in 30 calls.
        // Above 60% the level is 0, above 30% it is 1, otherwise 2.
        int randonChance = Random.Range(0, 30);

        if (speakControl != null && randonChance == 0)
        {
            if (curHunger > maxHunger * 0.6f)
            {
                speakControl.HungerSpeak(0);
            }
            else if (curHunger > maxHunger * 0.3f)
            {
                speakControl.HungerSpeak(1);
            }
            else
            {
                speakControl.HungerSpeak(2);
            }
        }
    }
}

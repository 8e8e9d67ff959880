/*
 * Tracks a mob's hit points, heals them once per second, records how much damage each attacker
 * dealt, and drives the mob's health bar, pending-damage bar, floating hit labels and damage
 * particles. Attacked adjusts the incoming amount by the mob's own effects, makes the mob angry at
 * an attacking player, adds the capped damage to damagedBy and totalDamage, and then passes the
 * amount to AddjustCurrentHealth. When health reaches zero, AddjustCurrentHealth fires OnDeath,
 * sets killed, shares experience among player and pet attackers by their share of the damage, and
 * sets shouldDropLoot. NotifyDeath later reads that flag to decide on loot. Awake must build the
 * damage bar before Start sizes the bars.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Blocksters.Terrain.chunk;

public class Health : HealthBase
{
	public float curHealth;
	public float maxHealth;
	public float healthRecoverySpeed;
	public GameObject hitLable;
	/// <summary>
	/// Sum of all capped damage taken, stored as a negative number; it is the denominator when
	/// experience is shared out at death.
	/// </summary>
	private float totalDamage = 0;
	
    /* -- Loot Drop -- */
    [System.Serializable]
    public class LootDrop
    {
        public GameObject prefab;
        public int count = 1;
        public float probability = 1.0f;
    }

    /// <summary>
    /// Rolled entry by entry in DropLoot, and only when shouldDropLoot was set at death.
    /// </summary>
    public LootDrop[] loot = new LootDrop[0];

    private GameObject objSpawn;

    /// <summary>
    /// Sent to the object tagged Spawner in NotifyDeath so it can identify this mob.
    /// </summary>
    public int SpawnerID = 0;
    /// <summary>
    /// Zero means not yet set; Start then tries to fill it from the mob's name.
    /// </summary>
    public byte mobID;

    public GameObject barObject;
    protected GameObject damageBar;
    /// <summary>
    /// Holds the spawned particle instance, not a prefab; one is tracked at a time, and
    /// ClearEffectParticles destroys it.
    /// </summary>
    private GameObject damageParticlesPrefab;

    public UILabel HPLabel;
    public UILabel NameLabel;

    /// <summary>
    /// Start overwrites this with the bar's own x scale, which becomes the full-health width.
    /// </summary>
    private float barObjectSize = 400f; //Default is the palyer health bars actual size
    private float healthBarLength;
    private Color goodHealthLvl = new Color(0,1,0,1); //green
    private Color normalHealthLvl = new Color(1,1,0,1); //yellow
    private Color lowHealthLvl = new Color(1,0,0,1); //red
    private Color damageBarColor = new Color(1,0.5f,0,1); //orange

    /// <summary>
    /// Set by the first player hit and cleared by RemoveAngry; it also stops the OnDeath handlers
    /// from being added twice.
    /// </summary>
    public bool angry = false;

    private UISlicedSprite damageBarSprite;
    private UIWidget widget;

    private Color nameColor;

    private bool killed = false;
	
    /* -- Effects -- */
    public InvEffect[] effects = new InvEffect[0];
    /// <summary>
    /// Maps each attacker to the negative sum of the capped damage it dealt; the values are read
    /// when experience is shared at death.
    /// </summary>
    private Dictionary<HealthBase, float> damagedBy;
    /// <summary>
    /// Set at death once any player or pet dealt more than 25% of the total damage; NotifyDeath
    /// drops loot and reports the kill only when it is true.
    /// </summary>
    private bool shouldDropLoot;
    /// <summary>
    /// Damage type of the latest hit; UpdateBars picks particles from it.
    /// </summary>
    private InvEffect.Identifier effected;
    /// <summary>
    /// Type whose particles are showing now; comparing it with effected stops UpdateBars from
    /// respawning the same particles on every update.
    /// </summary>
    private InvEffect.Identifier curEffected;

    /// <summary>
    /// Passed to MasterDatabase.OnKilled in NotifyDeath when loot drops.
    /// </summary>
    protected InvBaseItem lastItemHitBy = null;

    protected virtual void Awake()
    {
        // Built here so Attacked can record hits that arrive before Start.
        damagedBy = new Dictionary<HealthBase, float>();

        InitDamageBar();
    }

    /// <summary>
    /// Spawns the pending-damage bar only once, copying barObject's parent and local transform so
    /// that the two bars overlap. Unrotated bars get a left pivot and rotated bars a right pivot,
    /// so the damage bar grows from the matching end. Requires barObject and
    /// MasterDatabase.instance to be ready.
    /// </summary>
    protected void InitDamageBar()
    {
        if (damageBar == null)
        {
            damageBar = Instantiate(MasterDatabase.instance.mobManager.damageBarPrefab) as GameObject;
            Transform damageBarTransform = damageBar.transform;

            //Set transform properties
            Transform barTransform = barObject.transform;
            damageBarTransform.parent = barTransform.parent;
            damageBarTransform.localPosition = barTransform.localPosition;
            damageBarTransform.localRotation = barTransform.localRotation;
            damageBarTransform.localScale = barTransform.localScale;

            //Set UISlicedSprite pivot
            UISlicedSprite sprite = damageBar.GetComponent<UISlicedSprite>();
            sprite.pivot = (barTransform.localRotation == Quaternion.identity) ? UIWidget.Pivot.Left : UIWidget.Pivot.Right; //right pivot for the angled bars
        }
    }

    protected override void Start ()
	{
        // The base Start hooks block-touch handling and builds the allergy table.
        base.Start();

        objSpawn = GameObject.FindWithTag("Spawner");

        // Read before UpdateBars rescales the bar, so the full-health width is the bar's width as
        // set up in the scene.
        barObjectSize = barObject.transform.localScale.x;
        widget = barObject.GetComponent<UIWidget>();
        widget.color = goodHealthLvl;

        nameColor = NameLabel.color;
        // Healing runs until killed is set.
        StartCoroutine(Heal());
		
		UpdateBars();

        //Capitalizing based on name of mob an translating name
        string mobName = name.Replace("(Clone)", string.Empty);
        // An ArgumentException from either call lands in the catch; the label then shows the
        // stripped name, and mobID keeps the value it had.
        try
        {
            if (mobID == 0)
                mobID = (byte)Helper.ParseEnum<Blocksters.Terrain.chunk.MOBTypes>(mobName);
            NameLabel.text = T.Mobs(mobName);
        }
        catch (System.ArgumentException e)
        {
            Debug.LogWarning("Expected Warning:\n" + e.Message);
            NameLabel.text = mobName;
        }
    }

    public override float GetHealth()
    {
        return curHealth;
    }

    public override float GetMaxHealth()
    {
        return maxHealth;
    }

    public string GetName()
    {
        return NameLabel.text;
    }

    /// <summary>
    /// Counts one second of game time per tick. While the inventory window is open, lastTime moves
    /// forward by each frame's deltaTime, so that time does not count toward the next tick. Each
    /// tick adds healthRecoverySpeed through AddjustCurrentHealth, which also clamps the result at
    /// maxHealth.
    /// </summary>
    public IEnumerator Heal()
    {
        float lastTime = Time.time;
        while (!killed)
        {
            while ((Time.time - lastTime) < 1)
            {
                yield return new WaitForEndOfFrame();
                if (Inventory.Instance.isWindowOpen())
                    lastTime += Time.deltaTime;
            }
            lastTime = Time.time;
            // killed is checked again because the mob may die while the inner loop is waiting.
            if (curHealth < maxHealth && !killed)
                AddjustCurrentHealth(healthRecoverySpeed);
        }
    }

    /// <summary>
    /// Subscribed to the attacking player's OnDeath, so a player's death calms the mob. It restores
    /// the name color, unhooks AngryDeath and drops all timed effects.
    /// </summary>
    private void RemoveAngry()
    {
        angry = false;
        NameLabel.color = nameColor;
        OnDeath -= AngryDeath;
        ClearTimedEffects();
    }

    /// <summary>
    /// Runs on this mob's death and unsubscribes RemoveAngry from the object tagged Player, so that
    /// player's later death no longer calls into this mob.
    /// </summary>
    private void AngryDeath()
    {
        GameObject.FindWithTag("Player").GetComponent<PlayerHealth>().OnDeath -= RemoveAngry;
    }

    public override bool IsDead()
    {
        return killed;
    }

    /// <summary>
    /// adj is negative for damage and positive for healing. Each effect whose id matches the type
    /// changes adj in array order: Added adds its amount and Percent multiplies by it. Example: adj
    /// -10 with Added +3 gives -7, then Percent 0.5 gives -3.5.
    /// </summary>
    public override void Attacked(float adj, HealthBase from, InvBaseItem hitBy, InvEffect.Identifier type = InvEffect.Identifier.NormalDamage)
    {
        lastItemHitBy = hitBy;
        effected = type;

        //Modify by the defensive effects
        if (effects.Length > 0)
        {
            foreach (InvEffect effect in effects)
            {
                if (effect.id == type)
                {
                    if (effect.modifier == InvEffect.Modifier.Added)
                    {
                        adj += effect.amount;
                    }
                    else if (effect.modifier == InvEffect.Modifier.Percent)
                    {
                        adj *= effect.amount;
                    }
                }
            }
        }

        // Only damage from a PlayerHealth causes anger, and the anger check pairs the two
        // subscriptions so that each is added once per angry spell.
        if (from != null && from is PlayerHealth && !angry && adj < 0) //only gets angry at the player
        {
            from.OnDeath += RemoveAngry;
            OnDeath += AngryDeath;
            angry = true;
        }

        //Track the damage by the HealthBases included in the damagedBy dictionary
        if (damagedBy != null && !killed && adj < 0)
        {
            // Damage is capped at the health that is left, so the shares add up. With curHealth 5
            // and adj -8 the amount recorded is -5; with curHealth 20 it is the full -8.
            float damageAmount = (curHealth > -adj) ? adj : -curHealth;

            // Hits with no attacker still count toward totalDamage, which lowers every attacker's
            // share. Example: a player deals -6 and a null source -4, so the player's share is
            // 0.6.
            if (from != null)
            {
                if (!damagedBy.ContainsKey(from))
                {
                    damagedBy[from] = damageAmount;
                }
                else
                {
                    damagedBy[from] = damagedBy[from] + damageAmount;
                }
            }

            totalDamage += damageAmount;
        }

        AddjustCurrentHealth(adj);
    }

    /// <summary>
    /// Does nothing while the object is inactive or already killed. A floating label spawns within
    /// ±0.5 units on x and z. Damage shows FloorToInt(adj), so -3.5 reads "-4". Healing shows a
    /// half-size green label such as "+2.0".
    /// </summary>
    public override void AddjustCurrentHealth(float adj)
    {
        if (gameObject.activeInHierarchy && !killed)
        {
            curHealth += adj;
            if (hitLable != null)
            {
                GameObject tempLable = Instantiate(hitLable, new Vector3(transform.position.x + Random.Range(-0.5f,0.5f), transform.position.y, transform.position.z + Random.Range(-0.5f,0.5f)),  transform.rotation) as GameObject;
                tempLable.transform.parent = transform;

                if (adj < 0)
                {
                    tempLable.SendMessage("SetLable", Mathf.FloorToInt(adj).ToString(), SendMessageOptions.DontRequireReceiver);
                    tempLable.SendMessage("SetColor", Color.red, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    tempLable.transform.localScale *= 0.5f;
                    tempLable.SendMessage("SetLable", "+" + adj.ToString("F1"), SendMessageOptions.DontRequireReceiver);
                    tempLable.SendMessage("SetColor", Color.green, SendMessageOptions.DontRequireReceiver);
                }
            }

            // Only the top is clamped, so health can go below zero; UpdateBars then hides the bar
            // because its length is not positive.
            if (curHealth >= maxHealth)
            {
                curHealth = maxHealth;
            }

            if (curHealth <= 0)
            {
                // OnDeath handlers run before killed is set, so IsDead still returns false inside
                // them.
                ActivateOnDeath();
                killed = true;

                //Update experience for players involved
                if (damagedBy != null)
                {
                    BehaviourController bc = GetComponent<BehaviourController>();

                    // Both damagedBy[hb] and totalDamage are negative, so their ratio is a
                    // positive share. Example: a player with -60 of -100 total gets 0.6 and, with
                    // experienceGain 50, receives (int)30. Each player or pet above 0.25 sets
                    // shouldDropLoot. Experience goes to an Experience component first, otherwise
                    // to a PetExperience.
                    foreach (HealthBase hb in damagedBy.Keys)
                    {
                        // Unity's equality makes destroyed attackers compare as null, so they are
                        // skipped.
                        if (hb == null)
                            continue;

                        if (hb is PlayerHealth || hb is PetHealth)
                        {
                            float percentOfDamage = (damagedBy[hb] / totalDamage);
                            if(!shouldDropLoot)
                                shouldDropLoot = (percentOfDamage > 0.25f);
                            if (bc != null && bc.experienceGain > 0)
                            {
                                int experienceGain = (int)(percentOfDamage * bc.experienceGain);
                                Experience playerExp = hb.GetComponent<Experience>();
                                if (playerExp != null)
                                {
                                    playerExp.AddjustCurrentExperience(experienceGain);
                                }
                                else
                                {
                                    PetExperience petExpp = hb.GetComponent<PetExperience>();
                                    if (petExpp != null)
                                    {
                                        petExpp.AddjustCurrentExperience(experienceGain);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            UpdateBars();
        }
    }

    /// <summary>
    /// The bar width is barObjectSize × curHealth / maxHealth; for example 400 × 30/100 = 120. The
    /// color is green at 66% or more, yellow strictly between 33% and 66%, and red at 33% or below.
    /// Nothing happens until Start has set widget.
    /// </summary>
    public void UpdateBars()
    {
        if (barObject != null && widget != null && HPLabel != null)
        {
			healthBarLength = barObjectSize*(curHealth/maxHealth);
			
			//change the bar color based on current health
            if (curHealth >= maxHealth * 0.66f)
            {
                widget.color = goodHealthLvl;
                HPLabel.color = goodHealthLvl;
            }
            else if (curHealth > maxHealth * 0.33f && curHealth < maxHealth * 0.66f)
            {
                widget.color = normalHealthLvl;
                HPLabel.color = normalHealthLvl;
            }
            else
            {
                widget.color = lowHealthLvl;
                HPLabel.color = lowHealthLvl;
            }
			
			if (healthBarLength > 0)
			{
                if (barObject != null)
                {
                    //Adjust health bar UI size and text
                    Vector3 barObjectScale = barObject.transform.localScale;
                    barObjectScale.x = healthBarLength;
                    barObject.transform.localScale = barObjectScale;
                    HPLabel.text = Mathf.FloorToInt(curHealth) + "/" + Mathf.FloorToInt(maxHealth);

                    //Adjust ui size of the damageBar to relect what hasnt worn off yet
                    if (damageBar != null)
                    {
                        // Pending timed damage is scaled the same way and clamped to [0, health
                        // bar width]. Example: maxHealth 100, pending 20 and width 400 give 80; if
                        // the health bar is only 50 wide, the damage bar is 50.
                        float damageBarLength = Mathf.Max(Mathf.Min(barObjectSize * (totalTimedDamage / maxHealth), healthBarLength), 0);
                        Vector3 damageBarScale = damageBar.transform.localScale;
                        damageBarScale.x = damageBarLength;
                        damageBar.transform.localScale = damageBarScale;

                        Vector3 barPosition = damageBar.transform.localPosition;
                        // Sets the damage bar's x to minus half of the current health bar scale.
                        barPosition.x = barObject.transform.localScale.x * -0.5f;
                        damageBar.transform.localPosition = barPosition;
                    }
                }

			    //Add Particle effects for damage
                if (totalTimedDamage > 0)
			    {
					
				     // Particles change only when the damage type changes. Types not listed here
				     // leave both the current particles and curEffected as they are.
				     if (curEffected != effected)
                     {
                         if (effected == InvEffect.Identifier.PoisonDamage)
                         {//poison
                             ClearEffectParticles();
                             AddEffectParticles(MasterDatabase.instance.mobManager.poisonDamagePrefab);
                             curEffected = effected;
                         }
                         else if (effected == InvEffect.Identifier.FireMagic)
                         {//fire
                             ClearEffectParticles();
                             AddEffectParticles(MasterDatabase.instance.mobManager.fireDamagePrefab);
                             curEffected = effected;
                         }
                         else if (effected == InvEffect.Identifier.AcidDamage)
                         {//acid
                             ClearEffectParticles();
                             AddEffectParticles(MasterDatabase.instance.mobManager.fireDamagePrefab);
                             curEffected = effected;
                         }
                         else if (effected == InvEffect.Identifier.AllergyDamage)
                         {//allergy
                             ClearEffectParticles();
                             AddEffectParticles(MasterDatabase.instance.mobManager.poisonDamagePrefab);
                             curEffected = effected;
                         }
                         else if (effected == InvEffect.Identifier.DarkMagic)
                         {//dark
                             ClearEffectParticles();
                             AddEffectParticles(MasterDatabase.instance.mobManager.darkDamagePrefab);
                             curEffected = effected;
                         }
                         else if (effected == InvEffect.Identifier.IceMagic)
                         {//ice
                             ClearEffectParticles();
                             AddEffectParticles(MasterDatabase.instance.mobManager.iceDamagePrefab);
                             curEffected = effected;
                         }
                         else if (effected == InvEffect.Identifier.LightningMagic)
                         {//lighting
                             ClearEffectParticles();
                             AddEffectParticles(MasterDatabase.instance.mobManager.lightingDamagePrefab);
                             curEffected = effected;
                         }
                         else if (effected == InvEffect.Identifier.Magic)
                         {//magic
                             ClearEffectParticles();
                             AddEffectParticles(MasterDatabase.instance.mobManager.magicDamagePrefab);
                             curEffected = effected;
                         }
                     }
			    }
			    else
			    {
			    	ClearEffectParticles();
			    	// ACTION_TYPES stands for no effect, so the next damage type always differs
			    	// and spawns its particles.
			    	curEffected = InvEffect.Identifier.ACTION_TYPES; //pre-defined identifier meaning empty
			    }
			}
			else //stop displaying the health bar
			{
                // Hides the bar, label, damage bar and particles once health is at or below zero;
                // nothing in this class turns them back on.
                barObject.SetActiveRecursively(false);
                HPLabel.gameObject.SetActiveRecursively(false);
				if (damageBar != null) { damageBar.SetActive(false); }
				ClearEffectParticles();
			}
        }
    }

    /// <summary>
    /// The new instance is parented to the mob so it follows it. The stored reference is
    /// overwritten, so callers clear the previous one first.
    /// </summary>
    public void AddEffectParticles(GameObject prefab)
    {
        damageParticlesPrefab = (GameObject)Instantiate(prefab, transform.position, transform.rotation);
        damageParticlesPrefab.transform.parent = this.gameObject.transform;
    }

    public void ClearEffectParticles()
    {
        if (damageParticlesPrefab != null)
            Destroy(damageParticlesPrefab);
    }

    /// <summary>
    /// Tells the spawner which mob died via its SpawnerID and disables the CharacterController.
    /// Loot drops and the kill is reported only when shouldDropLoot was set at death. The analytics
    /// event is logged in every case.
    /// </summary>
    public virtual void NotifyDeath(bool isPlayer)
    {
        string mobName = name.Replace("(Clone)", string.Empty);
        if (objSpawn != null)
        {
            objSpawn.BroadcastMessage("killEnemy", SpawnerID);
        }
        CharacterController controller = GetComponent<CharacterController>();

        if (controller != null)
            controller.enabled = false;

        if (shouldDropLoot)
        {
            DropLoot();
            MasterDatabase.instance.OnKilled(mobID, lastItemHitBy);
        }
        Analytics.LogEvent("Kill Enemy", "type:" + mobName);
    }

    private void setName(int sName)
    {
        SpawnerID = sName;
    }

    public void setID(byte id)
    {
        mobID = id;
    }

    /// <summary>
    /// Each entry rolls on its own against its probability. The count is uniform from 1 to count
    /// inclusive, because the upper bound of the integer Random.Range is exclusive; for example,
    /// count 3 gives 1, 2 or 3. Items spawn within 0.3 units of the mob. Afterwards, parent objects
    /// are asked to handle TryDropTicket.
    /// </summary>
    private void DropLoot()
    {
        foreach (LootDrop l in loot)
        {
            if (l.prefab != null && Random.value < l.probability)
            {
                int lootcount = Random.Range(1, l.count + 1);
                GameObject obj = (GameObject)GameObject.Instantiate(l.prefab, transform.position + Random.insideUnitSphere * 0.3f, transform.rotation);
                obj.SendMessage("SetCount", lootcount);
                obj.SendMessage("SetPickup", true);
            }
        }
        SendMessageUpwards("TryDropTicket", this.transform, SendMessageOptions.DontRequireReceiver);
    }
}

/*
 * Handles player health built on the attribute list, where health, mana and breath are scaled
 * attributes. Damage flows through Attacked, GetAttacked and AddjustCurrentHealth, with shield and
 * armour applied only to normal damage. The hittable flag gates damage: Start clears it, and
 * outside World mode it turns true ten seconds after start or respawn. OnDamaged watches the
 * health attribute and runs the death sequence once, and _RespawnPlayer resets it. A background
 * coroutine raises random earthquakes that damage a grounded player, and Sleep recovers all three
 * stats after a fade.
 */
using System;
using System.Collections;
using Blocksters.Terrain.chunk;
using UnityEngine;
using Object = UnityEngine.Object;

public class PlayerHealth : HealthBase
{
	//Variables
	public InvEquipment equipment;
	public CharacterAttributeList attributes;
	public bool vibrateWhenHit;
	public bool hittable = true;
	public int earthQuakeMinFreaquency;
	public int earthQuakeMaxFreaquency;
	public TerrainLoader worldLoader;
	public CameraEffect cameraEffect;
	public Transform Player;
	public AudioClip[] damageSounds;
	public AudioClip[] dieSounds;
	public GameObject soundSource;
	public GameObject earthQuakeSoundSource;
    public Shield equippedShield;

	private SphereCollider invCollider;
	private float baseInvColliderSize;

	public FlyController flying;
	public GUIShaking guiShaking;
	public DayTimeManager dayTime;
	public GameObject sleepPrefab;
    public GameObject mobManager;
	public BedLocator bedLocator;
    public HardcoreMode hardcore;
    public InventoryCollector inventory;
	//Methods
    public override float GetHealth()
    {
        return attributes.GetScaled(InvStat.Identifier.Health).value;
    }

    public override float GetMaxHealth()
    {
        return attributes[InvStat.Identifier.Health].maxValue;
    }

    /// <summary>
    /// Set by OnDamaged and cleared by _RespawnPlayer, so the death sequence runs only once per
    /// death.
    /// </summary>
    private bool ifDie;

    public override bool IsDead()
    {
        return ifDie;
    }

	protected override void Start()
	{
        base.Start();
	    // Damage is blocked until the Hittable coroutine sets this flag after ten seconds. In
	    // World mode that coroutine is never started here.
	    hittable = false;
        if (TerrainLoader.Mode != WorldMode.World)
        {
			attributes.GetScaled(InvStat.Identifier.Health).invincible = false;
			attributes.GetScaled(InvStat.Identifier.Mana).invincible = false;
			attributes.GetScaled(InvStat.Identifier.Breath).invincible = false;
            StartCoroutine(Hittable());
        }
        else
        {
			// In World mode all three stats are marked invincible.
			attributes.GetScaled(InvStat.Identifier.Health).invincible = true;
			attributes.GetScaled(InvStat.Identifier.Mana).invincible = true;
			attributes.GetScaled(InvStat.Identifier.Breath).invincible = true;
        }
		
	    // Every health change reaches OnDamaged, which checks for death.
	    attributes.GetScaled(InvStat.Identifier.Health).OnValueChanged += OnDamaged;
		invCollider = equipment.collider as SphereCollider;
		baseInvColliderSize = invCollider.radius;
		attributes.GetMax(InvStat.Identifier.LootDistance).OnMaxValueChanged += CalculateLootDistance;
		CalculateLootDistance();
		StartCoroutine(EarthQuake());
	}

	public void CalculateLootDistance()
	{
		// Pickup radius is the collider's starting radius plus the loot-distance attribute's max,
		// recomputed whenever that max changes.
		invCollider.radius = baseInvColliderSize + attributes.GetMax(InvStat.Identifier.LootDistance).maxValue;
	}

    public override void Attacked(float adj, HealthBase from, InvBaseItem hitBy, InvEffect.Identifier type = InvEffect.Identifier.NormalDamage)
    {
        if (type == InvEffect.Identifier.NormalDamage)
        {
            // When Protect returns true, the hit is dropped entirely.
            if (equippedShield != null && equippedShield.Protect())
            {
                return;
            }
            // Armour is added to the negative damage, and the result is capped at -5, so normal
            // hits deal at least 5. For example, -8 with 6 armour becomes -2 and then -5, while
            // -20 with 6 armour deals 14.
            adj += attributes[InvStat.Identifier.Armor].maxValue;
            if (adj >= -5)
            {
                adj = -5;
            }
        }

        GetAttacked(adj);
    }
	public void GetAttacked(float adj)
	{
		AddjustCurrentHealth(adj);

		// Feedback, the GetHit broadcast and equipment wear happen only for damage taken while
		// hittable. Wear is a tenth of the damage rounded up, so 12 damage costs 2.
		if(hittable && adj < 0)
		{
			ActivateDamageAction();
			BroadcastMessage( "GetHit", adj * 0.001f );
			EquipmentDurability(Mathf.CeilToInt(-adj * 0.1f));
		}
	}

	public override void AddjustCurrentHealth(float adj)
	{
		// Ignores zero changes, any damage while not hittable, and every change in World mode.
		if ((adj == 0) || ((!hittable) && (adj <= 0)) || TerrainLoader.Mode == WorldMode.World )
            return;

		// Positive changes pass the first check but are still applied only while hittable.
		if(hittable)
		{
			attributes.GetScaled(InvStat.Identifier.Health).value += adj;
        }
	}

    protected override void ActivateDamageAction()
	{
		PlayDamageSound();

        if(vibrateWhenHit)
        {
            Handheld.Vibrate();   
        }

		// A shake already running is not restarted.
		if(!guiShaking.shake)
		{
			StartCoroutine(GUIShake());
		}
    }

	public void PlayDamageSound(int index = -1)
	{
        if (!NGUITools.mute)
        {
            // A negative or out-of-range index picks a random clip.
            soundSource.audio.clip = damageSounds[index < 0 || index>=damageSounds.Length ? UnityEngine.Random.Range(0, damageSounds.Length) : index];
            soundSource.audio.Play();
        }
	}

	void EquipmentDurability(int damage)
	{
		AdjustDurability(equipment.GetItem(InvBaseItem.Slot.Hat), damage);
		AdjustDurability(equipment.GetItem(InvBaseItem.Slot.Neck), damage);
		AdjustDurability(equipment.GetItem(InvBaseItem.Slot.Pants), damage);
		AdjustDurability(equipment.GetItem(InvBaseItem.Slot.Boots), damage);
		AdjustDurability(equipment.GetItem(InvBaseItem.Slot.Ring), damage);
		AdjustDurability(equipment.GetItem(InvBaseItem.Slot.Shirt), damage);
	}

    void AdjustDurability(InvGameItem item, int damage)
    {
        // Wear is taken from the item's count, and only for items whose durability is above 1.
        // Empty slots are skipped.
        if (item != null && item.durability > 1)
        {
            item.count -= damage;
        }

    }

    public IEnumerator EarthQuake()
    {
        while(true)
        {
            // The int overload of Random.Range excludes the maximum, so earthQuakeMaxFreaquency
            // itself is never chosen.
            yield return new WaitForSeconds(UnityEngine.Random.Range(earthQuakeMinFreaquency, earthQuakeMaxFreaquency));
			
			Analytics.LogEvent("Earthquake");

            cameraEffect.DoEarthQuake(UnityEngine.Random.Range(0.01f, 0.1f), UnityEngine.Random.Range(0.01f, 0.1f), UnityEngine.Random.Range(10, 40));
			yield return new WaitForSeconds(2);
			// While the quake lasts, each round shows a notification, waits 2 to 5 seconds, and
			// deals 1 to 9 damage if the player is grounded.
			while(cameraEffect.isEarthQuakeActive)
			{
				Notify.Notification(T.UI("Earthquake!!!"), Color.red, 2);
				yield return new WaitForSeconds(UnityEngine.Random.Range(2, 6));
	
                if(motor.grounded)
				    GetAttacked( -UnityEngine.Random.Range(1,10));
				
				// The rumble sound plays only while m_EarthQuakeTime is above 5, and stops
				// otherwise.
				if( ( cameraEffect.isEarthQuakeActive ) && cameraEffect.m_EarthQuakeTime > 5.0f ) {
					if( !earthQuakeSoundSource.audio.isPlaying )
						earthQuakeSoundSource.audio.Play();
				} else
					if( earthQuakeSoundSource.audio.isPlaying )
						earthQuakeSoundSource.audio.Stop();
			}
        }
    }

    IEnumerator GUIShake()
    {
		guiShaking.enabled = true;
		guiShaking.shake = true;

		yield return new WaitForSeconds(1);

		guiShaking.shake = false;
		guiShaking.enabled = false;
    }

    /// <summary>
    /// Dragon Hearts in the inventory. In Survival, one is spent on death in place of a level-down.
    /// </summary>
    private int hearthCount { get { return inventory.Count("Dragon Heart"); } }
    public void OnDamaged(float adj)
    {
        // Health below 1 counts as death. ifDie makes later changes skip this block until respawn.
        if ( attributes.GetScaled(InvStat.Identifier.Health).value < 1 && ! ifDie)
        {
            ifDie = true;
            hittable = false;

            if (!NGUITools.mute)
			{
                soundSource.audio.clip = dieSounds[UnityEngine.Random.Range(0, dieSounds.Length)];
                soundSource.audio.Play(); 
			}

            var langPostfix = string.Empty;

            if (TerrainLoader.Mode == WorldMode.Survival)
            {
                // A Survival death drops the inventory either way. A carried Dragon Heart is
                // consumed instead of losing a level.
                if (hearthCount > 0)
                {
                    inventory.Collect("Dragon Heart", 0, -1);
                    inventory.DropAll();
                }
                else
                {
                    inventory.DropAll();
                    GetComponent<Experience>().LvlDown();
                    langPostfix = T.UI("Leveling down...");
                }
            }

            mobManager.BroadcastMessage("UnMount", SendMessageOptions.DontRequireReceiver);

            // langPostfix tells the death panel about the level loss and stays empty otherwise.
            GameObject.FindGameObjectWithTag("Settings").SendMessage("DiePanel", langPostfix);

            ActivateOnDeath();
        }
    }

    void _RespawnPlayer ()
    {
        Debug.Log("Respawning player");
        GameObject go = GameObject.FindWithTag("Fade");
        FadeDie fade = go.GetComponent<FadeDie>();
        fade.FadeBack(2.0f);
        ifDie = false;
        // Respawn is sent to this object's components before the stats are recovered.
        SendMessage("Respawn");
        attributes.GetScaled(InvStat.Identifier.Health).Recover();
        attributes.GetScaled(InvStat.Identifier.Mana).Recover();
        attributes.GetScaled(InvStat.Identifier.Breath).Recover();
        flying.StopFlying();
        // Re-arms the ten-second grace period that ends with hittable set to true.
        StartCoroutine(Hittable());
    	GameObject.FindGameObjectWithTag("Settings").SendMessage("GameMode");
    }

    void RespawnPlayer ()
    {
        _RespawnPlayer();

        // Without premium, LostExp is also sent to this object's components.
        if (!IfPremium.Enabled())
        {
            SendMessage("LostExp");
        }
    }

	void RewardedRespawnPlayer()
	{
        _RespawnPlayer();
    }

    public void ImmortalForSec(float sec)
    {
        StartCoroutine(Immortal(sec));
    }


    IEnumerator Immortal(float sec)
    {
        Debug.Log("Player immortal for: " + sec + " sec.");
        // Sets hittable back to true when the wait ends, whatever its value before the call.
        hittable = false;
        yield return new WaitForSeconds(sec);
        hittable = true;
    }

    IEnumerator Hittable()
    {
        yield return new WaitForSeconds(10);
        hittable = true;
    }

    public void HealthLevelUp(int adj)
    {
		CharacterAttributeScaled health = attributes.GetScaled(InvStat.Identifier.Health);
		// Raises the base maximum, refills to the resulting maxValue, then saves.
		health.baseMaxValue += adj;
        health.value = health.maxValue;
		health.Save();
    }

    public void ManaLevelUp(int adj)
    {
		CharacterAttributeScaled mana = attributes.GetScaled(InvStat.Identifier.Mana);
		mana.baseMaxValue += adj;
		mana.value = mana.maxValue;
		mana.Save();
    }

    public void Sleep(BlockHit block)
    {
        bedLocator.SetBedSpawn(block.location);
        StartCoroutine(HaveSleep());
    }

    IEnumerator HaveSleep()
    {
        // Health, mana and breath recover two seconds into the fade, after dayTime.Sleep advances
        // time.
        Fade.DoFade(Color.black, 2, 2, 2, sleepPrefab);
        yield return new WaitForSeconds(2f);

        dayTime.Sleep(0.33f);

        attributes.GetScaled(InvStat.Identifier.Health).Recover();
        attributes.GetScaled(InvStat.Identifier.Mana).Recover();
        attributes.GetScaled(InvStat.Identifier.Breath).Recover();
    }
}

/*
 * Turns one item effect record into gameplay changes. Apply switches on the effect id: damage ids
 * go through ApplyDamageStat or ApplyDamage, attribute ids go through ApplyAttribute or
 * ApplyAttributeScaled, hunger adjusts the target's Hunger, and SlowTime hands off to an
 * InvEffectSlowTime registered on the target's HealthBase. The overload that takes a location
 * handles the two area effects, radial damage and block clearing, and passes everything else to
 * the plain Apply. A positive duration makes damage and attribute changes timed, either as an
 * InvEffectTimed object on the target or as a coroutine run on the target's PlayerHealth.
 * Otherwise the change is immediate, and modifier chooses between a flat amount and a fraction of
 * a maximum.
 */
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Behave.Runtime;

[Serializable]
public class InvEffect
{
	/// <summary>
	/// Members after each upper-case group marker count up from that marker's value, so each group
	/// gets its own numeric range. MAX_TYPES keeps every id below 128, which GetKey relies on.
	/// </summary>
	public enum Identifier : byte
    {
		None = 0x00,
		DAMAGE_TYPES = 0x01,
		NormalDamage,
		FireMagic,
		EarthMagic,
		LightningMagic,
		DarkMagic,
		PoisonDamage,
		AcidDamage,
		HealingMagic,
		SwordDamage,
		BowDamage,
		GunDamage,
		Magic,
		RadialDamage,
		AllergyDamage,
		IceMagic,
		MOB_ATTACKED,
		ATTRIBUTE_TYPES = 0x19,
		HealthMagic,
		HealthRegenMagic,
		ManaMagic,
		ManaRegenMagic,
		BreathMagic,
		HungerMagic,
		Armor,
		BreathRegenMagic,
		SKILL_TYPES = 0x32,
		Speed,
		FlySpeed,
		SwimSpeed,
		LootDistance,
		JumpHeight,
		ACTION_TYPES = 0x4B,
		SlowTime,
		Explode,
		MISC_TYPES = 0x64,
		Energy,
		Gravity,
		WaterGravity,
		MAX_TYPES = 0x7F
	}
	
	/// <summary>
	/// Added uses amount as it is. Percent treats amount as a fraction that is multiplied by a
	/// maximum: max health, max hunger or an attribute's maxValue.
	/// </summary>
	public enum Modifier : byte
    {
        Added = 0x00,
        Percent = 0x01
	}
	
	public Identifier	id;
	public Modifier		modifier;
	/// <summary>
	/// Size of the effect; the damage cases negate it before it reaches HealthBase.Attacked.
	/// </summary>
	public float		amount;
	/// <summary>
	/// Seconds the effect lasts, where zero or less means instant. RadialDamage and Explode reuse
	/// it as a radius instead.
	/// </summary>
	public float		duration;
	/// <summary>
	/// Seconds between hits of timed damage, shared by every effect.
	/// </summary>
	public static float tick = 1f;
	public static byte GetKey(Identifier id, Modifier mod)
    {
		// Packs id and modifier into one byte: the id stays in the low seven bits and Percent sets
		// the top bit. For example, an id of 5 with Percent gives 5 + 128 = 133.
		return (byte)( (int)id + ((int)mod << 7) );
	}

	/// <summary>
	/// For a user with PlayerHealth the damage is modifier * (amount + the user's attribute
	/// maxValue), so amount 10 with a MagicDamage max of 5 gives -15. Other users get modifier *
	/// amount. The default modifier of -1 makes the result damage, and HealingMagic passes 1
	/// instead.
	/// </summary>
	private void ApplyDamageStat(GameObject user, GameObject target, InvBaseItem hitBy, InvStat.Identifier id, float modifier = -1f)
	{
		PlayerHealth player = user.GetComponent<PlayerHealth>();
		if (player != null)
        {
			ApplyDamage(user, target, hitBy, modifier * (amount + player.attributes[id].maxValue), duration);
		}
		else
        {
			ApplyDamage(user, target, hitBy, modifier * amount, duration);
		}
	}
	
	public void Apply(GameObject user, GameObject target, InvBaseItem hitBy)
	{
		switch (id)
		{
			case Identifier.FireMagic:
			ApplyDamageStat(user, target, hitBy, InvStat.Identifier.MagicDamage);
			break;

			case Identifier.IceMagic:
			ApplyDamageStat(user, target, hitBy, InvStat.Identifier.MagicDamage);
			break;

			case Identifier.EarthMagic:
			ApplyDamageStat(user, target, hitBy, InvStat.Identifier.MagicDamage);
			break;

			case Identifier.LightningMagic:
			ApplyDamageStat(user, target, hitBy, InvStat.Identifier.MagicDamage);
			break;

			case Identifier.DarkMagic:
			ApplyDamageStat(user, target, hitBy, InvStat.Identifier.MagicDamage);
			break;

			case Identifier.Magic:
			ApplyDamageStat(user, target, hitBy, InvStat.Identifier.MagicDamage);
			break;

			// These types ignore the user's attributes and only negate amount.
			case Identifier.NormalDamage:
			case Identifier.PoisonDamage:
			case Identifier.AcidDamage:
			case Identifier.AllergyDamage:
			ApplyDamage(user, target, hitBy, -amount, duration);
			break;
			
			case Identifier.HealingMagic:
			ApplyDamageStat(user, target, hitBy, InvStat.Identifier.MagicDamage, 1f);
			break;

			case Identifier.SwordDamage:
			ApplyDamageStat(user, target, hitBy, InvStat.Identifier.SwordDamage);
			break;

			case Identifier.BowDamage:
			ApplyDamageStat(user, target, hitBy, InvStat.Identifier.BowDamage);
			break;

			case Identifier.GunDamage:
			ApplyDamageStat(user, target, hitBy, InvStat.Identifier.GunDamage);
			break;

			// Passes amount without negation, the opposite sign to the damage cases.
			case Identifier.HealthMagic:
			ApplyDamage(user, target, hitBy, amount, duration);
			break;

			case Identifier.HealthRegenMagic:
			ApplyAttribute(user, target, InvStat.Identifier.HealthRegen, amount, duration);
			break;

			case Identifier.ManaMagic:
			ApplyAttributeScaled(user, target, InvStat.Identifier.Mana, amount, duration);
			break;

			case Identifier.ManaRegenMagic:
			ApplyAttribute(user, target, InvStat.Identifier.ManaRegen, amount, duration);
			break;

			case Identifier.BreathMagic:
			ApplyAttributeScaled(user, target, InvStat.Identifier.Breath, amount, duration);
			break;

            case Identifier.BreathRegenMagic:
            ApplyAttribute(user, target, InvStat.Identifier.BreathRegen, amount, duration);
            break;

			// Applied at once with duration ignored; Percent scales amount by maxHunger.
			case Identifier.HungerMagic:
			Hunger hunger = target.GetComponent<Hunger>();
			if (hunger != null)
            {
                if (modifier == Modifier.Added)
                {
                    hunger.AddjustCurrentHunger(amount);
                }
                else
                {
					hunger.AddjustCurrentHunger(hunger.maxHunger * amount);
                }
			}
			break;

            case Identifier.Armor:
			ApplyAttribute(user, target, InvStat.Identifier.Armor, amount, duration);
            break;
			
			case Identifier.Speed:
			break;
			
			case Identifier.FlySpeed:
			break;
			
			case Identifier.SwimSpeed:
			break;
			
			case Identifier.LootDistance:
			break;
			
			case Identifier.JumpHeight:
			break;
			
			// Keeps one slow-time effect per target: any running one is asked to stop before the
			// new one starts.
			case Identifier.SlowTime:
			HealthBase healthBase = target.GetComponent<HealthBase>();
			if (healthBase == null)
				break;
			InvEffectTimed existing = healthBase.FindTimedEffect(this);
			if (existing != null)
            {
				(existing as InvEffectSlowTime).Deactivate();
            }
			healthBase.AddTimedEffect(new InvEffectSlowTime(this, healthBase));
            break;
			
			case Identifier.Energy:
			break;
			
			case Identifier.Gravity:
			break;
			
			case Identifier.WaterGravity:
			break;
		}
	}
	
	/// <summary>
	/// RadialDamage and Explode need a position. Every other id goes to the three-argument Apply,
	/// and the location is dropped.
	/// </summary>
	public void Apply(GameObject user, GameObject target, InvBaseItem hitBy, Vector3 location)
	{
		switch (id)
		{
			case Identifier.RadialDamage:
			// duration serves as the sphere radius, and amount is negated into damage.
			ApplyRadialDamage(user, hitBy, location, duration, -amount);
			break;
			
			case Identifier.Explode:
			// duration is floored to a whole-block radius, so 2.7 clears a radius of 2.
			DestroyBlocks(location, Mathf.FloorToInt(duration));
			break;
			
			default:
			Apply(user, target, hitBy);
			break;
		}
	}
	
	
	
	/// <summary>
	/// Nothing happens unless both user and target have a HealthBase. A positive duration wraps the
	/// whole damage in an InvEffectTimedDamage that spreads it over ticks. Otherwise Added deals
	/// the damage at once, and Percent multiplies it by the target's max health, so -0.1 takes a
	/// tenth.
	/// </summary>
	private void ApplyDamage(GameObject user, GameObject target, InvBaseItem hitBy, float damage, float duration = 0)
	{
		HealthBase fromHealth = user.GetComponent<HealthBase>();
		if (fromHealth == null)
			return;

		HealthBase toHealth = target.GetComponent<HealthBase>();
		if (toHealth == null)
			return;
		
		if (duration > 0)
        {
			toHealth.AddTimedEffect(new InvEffectTimedDamage(this, damage, toHealth, fromHealth, hitBy));
        }
		else if (modifier == Modifier.Added)
        {
			toHealth.Attacked(damage, fromHealth, hitBy, id);
		}
		else
        {
			toHealth.Attacked(damage * toHealth.GetMaxHealth(), fromHealth, hitBy, id);
		}
	}
	
	/// <summary>
	/// Hits every collider in the sphere whose object has a HealthBase, always as NormalDamage.
	/// Distance is measured to the nearest point of the collider's bounds, and damage falls
	/// linearly from full at the centre to zero at the radius: with radius 4 and a distance of 1, a
	/// hit takes 0.75 of damage. fromHealth is null when the user has none.
	/// </summary>
	private void ApplyRadialDamage(GameObject user, InvBaseItem hitBy, Vector3 location, float radius, float damage)
	{
		HealthBase fromHealth = user.GetComponent<HealthBase>();
		bool is_player = fromHealth != null && fromHealth is PlayerHealth;
		
		Collider[] colliders = Physics.OverlapSphere(location, radius);
		foreach (Collider collider in colliders)
        {
			Vector3 point = collider.ClosestPointOnBounds(location);
			float dist = Vector3.Distance(point, location);
			float falloffDamage = (1f - Mathf.Clamp01(dist / radius)) * damage;
			
			HealthBase toHealth = collider.GetComponent<HealthBase>();
			if (toHealth == null) 
				continue;
			
        	toHealth.Attacked(falloffDamage, fromHealth, hitBy, Identifier.NormalDamage);
		}
	}
	
	/// <summary>
	/// Changes the current value of a scaled attribute, and only on targets with PlayerHealth. An
	/// instant Percent change adds amount * maxValue.
	/// </summary>
	private void ApplyAttributeScaled(GameObject user, GameObject target, InvStat.Identifier attribute, float amount, float duration)
	{
		PlayerHealth health = target.GetComponent<PlayerHealth>();
		if (health != null)
        {
			CharacterAttributeScaled attr = health.attributes.GetScaled(attribute);
			if (duration > 0)
            {
				health.StartCoroutine(ApplyAttributeScaledTimed(attr));
			}
			else if (modifier == Modifier.Added)
            {
				attr.value += amount;
			}
			else
            {
				attr.value += amount * attr.maxValue;
			}
		}
	}
	
	/// <summary>
	/// Adds the flat amount, waits duration seconds on the target's PlayerHealth, then removes the
	/// same amount.
	/// </summary>
	private IEnumerator ApplyAttributeScaledTimed(CharacterAttributeScaled attr)
    {
		attr.value += amount;
		yield return new WaitForSeconds(duration);
		attr.value -= amount;
	}

	/// <summary>
	/// An instant change raises baseMaxValue for good. A timed change raises maxValue and removes
	/// the same amount after duration.
	/// </summary>
	private void ApplyAttribute(GameObject user, GameObject target, InvStat.Identifier attribute, float amount, float duration)
	{
		PlayerHealth health = target.GetComponent<PlayerHealth>();
		if (health != null)
		{
			CharacterAttribute attr = health.attributes[attribute];
		    if (duration > 0)
		    {
		        health.StartCoroutine(ApplyAttributeTimed(attr));
		    }
		    else
		    {
				attr.baseMaxValue += amount;
		    }
		}
	}
	
	private IEnumerator ApplyAttributeTimed(CharacterAttribute attr)
    {
		attr.maxValue += amount;
		yield return new WaitForSeconds(duration);
		attr.maxValue -= amount;
	}

	/// <summary>
	/// Collects every block offset whose squared distance from the centre is below radius * radius
	/// + 2, then sends them all as empty blocks in one Modify call. With radius 1 the limit is 3,
	/// so the 8 corners (squared distance 3) stay and 19 blocks are cleared.
	/// </summary>
	private void DestroyBlocks(Vector3 location, int radius)
	{
		int startX = Mathf.FloorToInt(location.x);
		int startY = Mathf.FloorToInt(location.y);
		int startZ = Mathf.FloorToInt(location.z);

		// Keys are whole-block coordinates. Each offset is visited once, so Add never meets a
		// duplicate key.
		var blocks = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());
		
		int rad = radius * radius + 2;
        for (int x = -radius; x <= radius; x++)
            for (int y = -radius; y <= radius; y++)
                for (int z = -radius; z <= radius; z++)
                {   
					float dist = new Vector3(x, y, z).sqrMagnitude;
                    if (dist < rad)
						blocks.Add(new Vector3i(startX + x, startY + y, startZ + z), new Block(BlockTypes.None));
				}
		
		MasterDatabase.instance.terrain.world.Modify(blocks);
	}

}

/*
 * Base class for anything with health: subclasses supply the health values and damage entry
 * points. The shared part handles timed effects, fall damage, and effects from touching blocks the
 * character is allergic to. Start hooks OnTouch to the TerrainCharacterController and builds
 * allergyTable, so subclasses that override Start must call base.Start. totalTimedDamage reports
 * the damage still pending from active timed effects for display.
 */
using UnityEngine;
using System.Collections.Generic;
using Blocksters.Terrain.chunk;

public abstract class HealthBase : MonoBehaviour
{
    [HideInInspector]
    public TerrainCharacterController controller;
    [HideInInspector]
    public CharacterMotor motor;
    /// <summary>
    /// Raised through ActivateOnDeath by subclasses.
    /// </summary>
    public event System.Action OnDeath;
    /// <summary>
    /// Not serialized, so every instance starts at 20 whatever the inspector holds; falling faster
    /// than this causes damage.
    /// </summary>
    [System.NonSerialized]
    public float fallDamageSpeed = 20f;

    public Allergy.Effect[] allergies;
    /// <summary>
    /// Keyed by block type id; stays null when no allergies are set, and every touch then uses the
    /// global allergy rules.
    /// </summary>
    protected Dictionary<byte, InvEffect[]> allergyTable;
    /// <summary>
    /// Time of the last touch effect; it limits touch effects to one per second.
    /// </summary>
    private float lastDamage = 0;

    protected HashSet<InvEffectTimed> timedEffects = new HashSet<InvEffectTimed>();

    /// <summary>
    /// For each damaging timed effect, counts damage × timer / duration and negates it into a
    /// positive total. Example: damage -12, timer 3 and duration 4 add 9. Healing effects and null
    /// entries are skipped.
    /// </summary>
    public float totalTimedDamage
    {
        get
        {
            float damageAmount = 0;

            //calculate how much damage needs to be applied based on current timed effects
            if (timedEffects.Count > 0)
            {
                foreach (InvEffectTimed effect in timedEffects)
                {
                    if (effect == null) continue;

                    InvEffectTimedDamage damageEffect = effect as InvEffectTimedDamage;
                    if (damageEffect != null)
                    {
                        if (damageEffect.damage < 0) //we only want damage not healing
                        {
                            float damage = damageEffect.damage * (damageEffect.timer / damageEffect.duration);
                            damageAmount -= damage;
                        }
                    }
                }
            }
            return damageAmount;
        }
    }

    public abstract float GetHealth();
    public abstract float GetMaxHealth();

    public abstract bool IsDead();

    public abstract void Attacked(float adj, HealthBase from, InvBaseItem hitBy, InvEffect.Identifier type = InvEffect.Identifier.NormalDamage);

    public abstract void AddjustCurrentHealth(float adj);

    protected virtual void Start()
    {
        if (controller == null) controller = GetComponent<TerrainCharacterController>();
        if (motor == null) motor = GetComponent<CharacterMotor>();

        // Requires a TerrainCharacterController, either assigned or on the same object.
        controller.OnTouching += OnTouch;

        if (allergies.Length > 0)
        {
            allergyTable = new Dictionary<byte, InvEffect[]>();
            foreach (Allergy.Effect effect in allergies)
            {
                // The effect's type name is looked up as a block type to get its id; a later entry
                // for the same type replaces an earlier one.
                allergyTable[BlockTypes.GetByName(effect.type.ToString()).id] = effect.effects;
            }
        }

        // Cleared once the table is built, so this setup works only on the first Start.
        allergies = null;
    }

    protected void ActivateOnDeath()
    {
        if (OnDeath != null)
            OnDeath();
    }

    /// <summary>
    /// Matches by reference to the effect and returns the first match in set order, or null.
    /// </summary>
    public InvEffectTimed FindTimedEffect(InvEffect effect)
    {
        foreach (InvEffectTimed itef in timedEffects)
        {
            if (itef.effect == effect)
                return itef;
        }
        return null;
    }

    public InvEffectTimed FindTimedEffect(InvEffect.Identifier id, InvEffect.Modifier modifier)
    {
        foreach (InvEffectTimed itef in timedEffects)
        {
            if (itef.effect.id == id && itef.effect.modifier == modifier)
                return itef;
        }
        return null;
    }

    /// <summary>
    /// The effect removes itself from the set when its OnComplete fires.
    /// </summary>
    public void AddTimedEffect(InvEffectTimed effect)
    {
        timedEffects.Add(effect);
        effect.OnComplete += RemoveTimedEffect;
    }

    public void RemoveTimedEffect(InvEffectTimed effect)
    {
        effect.Deactivate();
        timedEffects.Remove(effect);
    }

    /// <summary>
    /// Every effect is deactivated before the set is emptied.
    /// </summary>
    public void ClearTimedEffects()
    {
        foreach (InvEffectTimed effect in timedEffects)
            effect.Deactivate();
        timedEffects.Clear();
    }

    protected virtual void ActivateDamageAction()
    {
        //allows for the character to have a specific method to activate when falling
    }

    /// <summary>
    /// speed is vertical and negative when falling. Example: fallDamageSpeed 20, speed -35,
    /// maxFallSpeed 60 and max health 100 give (-15/30) × 100 = -50. Damage of -1 or smaller in
    /// size is ignored.
    /// </summary>
    public void FallCheck(float speed)
    {
        if (speed < -fallDamageSpeed)
        {
            CharacterMotor.CharacterMotorMovement movement = motor.movement;

            float dmg = ((speed + fallDamageSpeed) / (movement.maxFallSpeed - 30)) * GetMaxHealth();
            if (dmg < -1)
            {
                AddjustCurrentHealth(dmg);
                ActivateDamageAction(); //activate some action like 'Owie' for players
            }
        }
    }

    void OnTerrainColliderHit(Blocksters.Terrain.collider.TerrainColliderHit hit)
    {
        // Checks for fall damage on impact using the motor's vertical velocity.
        FallCheck(motor.movement.velocity.y);
    }

    /// <summary>
    /// Acts at most once per second. A block listed in this character's allergyTable applies only
    /// those effects; any other block falls back to the global allergy rules.
    /// </summary>
    void OnTouch(Block block)
    {
        if ((Time.time - lastDamage) > 1)
        {
            if (allergyTable != null)
            {
                InvEffect[] effects;
                if (allergyTable.TryGetValue(block.type.id, out effects))
                {
                    foreach (InvEffect effect in effects)
                    {
                        effect.Apply(gameObject, gameObject, null);
                    }
                    lastDamage = Time.time;
                }
                else
                {
                    ApplyGlobalAllergy(block);
                }
            }
            else
            {
                ApplyGlobalAllergy(block);
            }
        }
    }

    private void ApplyGlobalAllergy(Block block)
    {
        Allergy.ApplyEffects(block.type.id, gameObject, gameObject);
        lastDamage = Time.time;
    }
}

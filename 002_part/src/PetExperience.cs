/*
 * Tracks a pet's level and experience. These are persisted, together with attack, fireball damage
 * and health, in CharPrefs under keys prefixed by the GameObject's name. Awake loads the saved
 * values, and if the saved level disagrees with the level implied by the saved maximum health, it
 * uses the health-derived level. AddjustCurrentExperience applies gains or losses, rolls over
 * levels, raises stats, resizes the pet, fires the level-up events, redraws the label and bar, and
 * saves. In World mode it hides the bar and label and leaves experience unchanged.
 */
using System;
using System.Collections;
using Blocksters.Terrain.chunk;
using UnityEngine;

public class PetExperience : MonoBehaviour
{
    //Exp
    public int curLvl;
    /// <summary>
    /// Experience needed to leave curLvl; recomputed by CalculateMaxExp whenever the level changes.
    /// </summary>
    public int maxExp { get; protected set; }
    public int curExp;
    public GameObject expBar;
    public UILabel label;
    public GameObject levelUpEffect;
    public bool fixedSize = false;

    private Health health;
    private BehaviourController controller;
    private AICharacterMotor motor;
    private float localSize;
    private float realSize;
    private SpeakBubbleControl speakControl;

    public float minLvlSpeed = 1.0f;
    public float maxLvlSpeed = 2.0f;
    public float minLvlAttackRange = 5.0f;
    public float maxLvlAttackRange = 8.0f;
    public float attackEachLvl = 5.0f;
    public float hpEachLvl = 20.0f;
    public float barLength = 400.0f;
    /// <summary>
    /// Highest zero-based level, shown on the label as Lvl 50.
    /// </summary>
    int maxLvl = 49;


    private static int BASE_MAX_EXP = 100;

    public event Action OnLevelUp;
    public static event Action<string, int> OnLevelUpCheck;

    //Methods
    void Awake()
    {
        curLvl = CharPrefs.Current().GetInt(gameObject.name + " Current Level", 0);

        localSize = transform.localScale.x;
        speakControl = gameObject.GetComponent<SpeakBubbleControl>();

        health = gameObject.GetComponent<Health>();
        controller = gameObject.GetComponent<BehaviourController>();
        motor = gameObject.GetComponent<AICharacterMotor>();

        //Load values
        curExp = CharPrefs.Current().GetInt(gameObject.name + " Current Experience", 0);
        maxExp = CalculateMaxExp(curLvl);

        controller.attackDamage = CharPrefs.Current().GetFloat(gameObject.name + " Attack", controller.attackDamage);
        controller.fireball.demage = CharPrefs.Current().GetFloat(gameObject.name + " Fireball", controller.fireball.demage);

        var savedMaxHealth = CharPrefs.Current().GetFloat(gameObject.name + " MaxHealth", health.maxHealth);
        var savedCurHealth = CharPrefs.Current().GetFloat(gameObject.name + " CurHealth", health.maxHealth);

        // Each level adds hpEachLvl to max health, so the level is recovered from the saved
        // surplus. For example, a saved 160 over a base of 100 at 20 per level gives level 3.
        var levelCur = (int)((savedMaxHealth - health.maxHealth)/hpEachLvl);
        if (curLvl != levelCur)
        {
            Debug.LogWarning("PET EXP: Current level does not match calculated level", gameObject);
            curLvl = levelCur;
            maxExp = CalculateMaxExp(curLvl);
        }

        health.maxHealth = savedMaxHealth;
        // A saved current health of 1 or less restarts the pet at full health.
        if (savedCurHealth > 1.0f)
        {
            health.curHealth = savedCurHealth;
        }
        else
        {
            health.curHealth = health.maxHealth;
        }
        SendMessage("UpdateBars", SendMessageOptions.DontRequireReceiver);

        // Adding zero runs the clamp, the level-up loop and the bar redraw on the loaded values,
        // then saves them.
        AddjustCurrentExperience(0);
        AdjustSize();
    }

    void OnDisable()
    {
        SaveStats();
    }

    int CalculateMaxExp(int lvl)
    {
        float maxExp = BASE_MAX_EXP;
        // Levels 1 to 10 each add 5%, levels 11 to 29 each add 10%, and later levels each add 15%.
        // For example, level 12 needs 100*1.05^10*1.10^2 ≈ 197.
        maxExp *= Mathf.Pow(1.05f, lvl >= 10 ? 10 : lvl);
        maxExp *= Mathf.Pow(1.10f, lvl >= 29 ? 19 : Mathf.Max(0, lvl - 10));
        maxExp *= Mathf.Pow(1.15f, Mathf.Max(0, lvl - 29));
        return Mathf.RoundToInt(maxExp);
    }

    void AdjustSize()
    {
        if (!fixedSize)
        {
            // Each level multiplies the starting scale by 1.0472, so level 10 is about 1.59 times
            // the original size.
            realSize = Mathf.Pow(1.0472f, curLvl)*localSize;
            transform.localScale = new Vector3(realSize, realSize, realSize);
        }
        // Speed and attack range move linearly from their minimum at level 0 to their maximum at
        // maxLvl.
        motor.movement.maxForwardSpeed = Mathf.Lerp(minLvlSpeed, maxLvlSpeed, (float)curLvl / maxLvl);
        controller.attackRange = Mathf.Lerp(minLvlAttackRange, maxLvlAttackRange, (float)curLvl / maxLvl);
    }

    public void AddjustCurrentExperience(int adj)
    {
        if (TerrainLoader.Mode == WorldMode.World)
        {
            expBar.SetActiveRecursively(false);
            label.gameObject.SetActiveRecursively(false);

            return;
        }

        curExp += adj;

        if (curExp < 0)
        {
            curExp = 0;
        }

        int oldLvl = curLvl; 

        // A level-up needs experience strictly above maxExp, so an exact match stays at the
        // current level. The surplus carries over, so one large gain can add several levels.
        while (curExp > maxExp && curLvl < maxLvl)
        {
            curExp = curExp - maxExp;
            curLvl++;
            maxExp = CalculateMaxExp(curLvl);
        }

        if (curLvl > oldLvl)
        {
            // Stat increases are multiplied by the number of levels gained in this call.
            float dCurLvl = curLvl - oldLvl;
            GameObject go = (GameObject)GameObject.Instantiate(
                levelUpEffect, 
                gameObject.transform.position, 
                gameObject.transform.rotation);
            // Parenting the effect to the pet keeps it on the pet as it moves.
            go.transform.parent = gameObject.transform;

            controller.attackDamage += attackEachLvl * dCurLvl;
            controller.fireball.demage += attackEachLvl * dCurLvl;
            health.maxHealth += hpEachLvl*dCurLvl;

            StartCoroutine(Talk());

            AdjustSize();
            if (OnLevelUp != null)
            {
                OnLevelUp();
            }
            if (OnLevelUpCheck != null)
            {
                OnLevelUpCheck(gameObject.name, curLvl);
            }
            Analytics.LogEvent("PetLvlUp", new []{"pet:" + gameObject.name, "level:" + curLvl});
        }

        if (curLvl > maxLvl)
        {
            curLvl = maxLvl;
        }
        // At the level cap the bar is shown full.
        if (curLvl == maxLvl)
        {
            curExp = maxExp;
        }
            
        //Adjust label and bar
        label.text = "Lvl " + (curLvl + 1).ToString();
        Vector3 barScale = expBar.transform.localScale;
        // Bar width is barLength times the fraction of maxExp earned. For example, 50 of 200 with
        // the default length gives 100.
        barScale.x = barLength * ((float) curExp/(float) maxExp);
        expBar.transform.localScale = barScale;

        SaveStats();
    }

    public void LostExp()
    {
        // Removes a tenth of current experience, truncated. The level never drops, because
        // AddjustCurrentExperience only raises it.
        var lost = (int) (curExp * 0.1f);
        AddjustCurrentExperience(-lost);
        SaveStats();
    }

    public void SaveStats()
    {
        CharPrefs.Current().SetInt(gameObject.name + " Current Level", curLvl);
        CharPrefs.Current().SetInt(gameObject.name + " Current Experience", curExp);

        // Level and experience are written even when the controller or health component is
        // missing.
        if (controller != null)
        {
            CharPrefs.Current().SetFloat(gameObject.name + " Attack", controller.attackDamage);
            CharPrefs.Current().SetFloat(gameObject.name + " Fireball", controller.fireball.demage);    
        }

        if (health != null)
        {				
            CharPrefs.Current().SetFloat(gameObject.name + " MaxHealth", health.maxHealth);
            CharPrefs.Current().SetFloat(gameObject.name + " CurHealth", health.curHealth);
        }

        CharPrefs.Current().Save();
    }


    IEnumerator Talk()
    {
        // The level-up speech starts two seconds after the level-up.
        yield return new WaitForSeconds(2.0f);
        if (speakControl != null)
        {
            speakControl.LvlUpSpeak();    
        }   
    }
}

/*
 * Scales a mob by its distance from the world origin. One frame after start it picks a level
 * between minLvl and maxLvl, then multiplies health, attack damage, experience reward and size by
 * factors that grow geometrically with level. It reads the player's Experience level to colour the
 * level text on the Health name label green, yellow or red.
 */
using UnityEngine;
using System.Collections;

public class MobLvl : MonoBehaviour
{
	public int lvl = 1;
	public int minLvl = 1;
	public int maxLvl = 50; 
	
	public float minLvlDistance = 200f;
	public float maxLvlDistance = 2000f;
	
	public float minStrModifier = 0.1f;
	public float maxStrModifier = 2f;

	public float minExpModifier = 1.0f;
	public float maxExpModifier = 4.0f;

	public float minSizeModifier = 0.5f;
	public float maxSizeModifier = 2.0f;

	private float lvlStrModifier = 1.0f;
	private float lvlExpModifier = 1.0f;
	private float sizeModifier = 1.0f;

	private Health health;
	private BehaviourController behave;
	private string color = string.Empty;
	private int playerLvl;

	// Use this for initialization
	IEnumerator Start ()
	{
        yield return new WaitForEndOfFrame();

        Calculate();       
	}

    void Calculate()
    {
        float distance = Vector3.Distance(gameObject.transform.position, new Vector3(0f, 0f, 0f));
        if (distance < minLvlDistance)
        {
            lvl = minLvl;
        }
        else if (distance > maxLvlDistance)
        {
            lvl = maxLvl;
        }
        else
        {
            // The level is a linear interpolation by distance, truncated. With the defaults,
            // distance 1100 gives (900/1800)*49+1 = 25.5, so level 25.
            lvl = (int)(((distance - minLvlDistance) /
                         (maxLvlDistance - minLvlDistance)) * (maxLvl - minLvl) + minLvl);
        }
        if (lvl > maxLvl)
        {
            lvl = maxLvl;
        }
        if (lvl < minLvl)
        {
            lvl = minLvl;
        }

        // pow is the per-level ratio, so the modifier reaches maxStrModifier at maxLvl. With the
        // defaults that is 20^(1/50) per level, so level 1 gives about 0.106.
        float pow = Mathf.Pow(maxStrModifier / minStrModifier, 1.0f / maxLvl);
        float powExp = Mathf.Pow(maxExpModifier / minExpModifier, 1.0f / maxLvl);
        lvlStrModifier = minStrModifier * Mathf.Pow(pow, lvl);
        // The extra 0.1 factor means the experience modifier runs from about 0.1 up to 0.4 with
        // the defaults.
        lvlExpModifier = minExpModifier * Mathf.Pow(powExp, lvl) * 0.1f;

        playerLvl = GameObject.FindGameObjectWithTag("Player").GetComponent<Experience>().curLvl;

        // Levels more than five below the player are green, levels within five either way are
        // yellow, and levels more than five above are red.
        if (playerLvl - 5 > lvl)
        {
            color = "[00FF00]";
        }
        else if (playerLvl - 5 <= lvl && playerLvl + 5 >= lvl)
        {
            color = "[FFCC00]";
        }
        else if (playerLvl + 5 < lvl)
        {
            color = "[FF0000]";
        }

        health = gameObject.GetComponent<Health>();
        behave = gameObject.GetComponent<BehaviourController>();

        health.NameLabel.pivot = UIWidget.Pivot.Bottom;
        health.NameLabel.text = health.GetName() + "\n" + color + lvl + " lvl";
        health.maxHealth = health.maxHealth * lvlStrModifier;
        health.curHealth = health.maxHealth;
        health.UpdateBars();

        behave.attackDamage = behave.attackDamage * lvlStrModifier;

        // After scaling, the experience reward never drops below 1.
        behave.experienceGain = Mathf.Max((int)(behave.experienceGain * lvlExpModifier), 1);

        float powSize = Mathf.Pow(maxSizeModifier / minSizeModifier, 1.0f / maxLvl);
        sizeModifier = minSizeModifier * Mathf.Pow(powSize, lvl);
        // The new size is based on localScale.x and applied to all three axes, so any non-uniform
        // scale becomes uniform.
        float newSize = transform.localScale.x * sizeModifier;
        transform.localScale = new Vector3(newSize, newSize, newSize);
    }
}

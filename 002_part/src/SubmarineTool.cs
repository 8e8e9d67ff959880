/*
 * While enabled, replaces the player's breathing rates and swimming gravity with values that
 * depend on burning Fuel from the inventory. Enable announces driving, waits a frame, finds the
 * inventory and player motor by tag, saves the original gravity and breath rates, shows the model
 * and counter, and starts two loops. UseCoal consumes fuel on a timer and sets enginePump;
 * MyUpdate reads enginePump once a second to apply either recovery or drain. OnDisable stops both
 * loops and restores the saved values.
 */
using UnityEngine;
using System.Collections;

public class SubmarineTool : MonoBehaviour
{
    private CharacterMotor motor;
    public Breathe breath;
    public CharacterAttributeScaled stat;
    /// <summary>
    /// These hold the values saved when driving starts, and OnDisable writes them back.
    /// </summary>
    private float prevBreath, prevLiquidDrown, prevGravity;
    public float breathRecovery = 100f;
    public float breathConsuming = -100f;

    public GameObject model;
    public AudioSource audioSource;
    public InventoryCollector inventory;
    public UILabel label;
    public GameObject coalCountObj;

    private int coalCount { get { return inventory.Count("Fuel"); } }
    private bool enginePump = false;

    /// <summary>
    /// The field is static, so one warning is shared by every instance and is created only by the
    /// first Start.
    /// </summary>
    private static Notify.TimedMessage fuelWarning;

	private void Start()
	{
        if (fuelWarning == null) fuelWarning = new Notify.TimedMessage(T.UI("Not enough Fuel!"), Color.red, 2f);
	}

	private void OnEnable()
	{
		StartCoroutine(Enable());
	}
	
	private IEnumerator Enable()
	{
        Notify.Notification(T.UI("Driving"), Color.green, 2f);
        yield return new WaitForEndOfFrame();

        coalCountObj.SetActiveRecursively(true);
        inventory = GameObject.FindWithTag("Inventory").GetComponent<InventoryCollector>();
        motor = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterMotor>();

        prevGravity = motor.swimming.gravity;
        if (breath != null)
        {
            prevBreath = breath.airBreathAdj;
            prevLiquidDrown = breath.liquidBreathAdj;

            breath.airBreathAdj = breathRecovery;
            breath.UpdateRate();
        }

        if (model != null)
        {
            model.SetActiveRecursively(true);
        }

        // UseCoal is started first and runs up to its first wait immediately, so enginePump
        // already reflects the first Consume when MyUpdate checks it.
        StartCoroutine(UseCoal());
        StartCoroutine(MyUpdate());
        
        UpdateCount();
	}

	private void OnDisable()
	{
        // A disabled component's coroutines go on: UseCoal and MyUpdate would burn fuel and undo what follows.
        StopAllCoroutines();
        if (audioSource != null)
        {
            audioSource.Stop();
        }

        if (motor != null)
        {
            motor.swimming.gravity = prevGravity;
        }

        if (breath != null)
        {
            breath.airBreathAdj = prevBreath;
            breath.liquidBreathAdj = prevLiquidDrown;
            breath.UpdateRate();
        }

        if (model != null)
        {
            model.SetActiveRecursively(false);
        }

        if (coalCountObj != null)
        {
            coalCountObj.SetActiveRecursively(false);
        }
    }

	public void UpdateCount()
    {
        if (label != null)
        {
            label.text = T.ItemNames("Fuel") + ": [00FF00]" + coalCount;
        }
    }

    private IEnumerator UseCoal()
    {
        while (true)
        {
            // One Fuel item is taken on enable and then every 10 seconds, so each item powers ten
            // seconds; enginePump takes whatever Consume returns.
            enginePump = inventory.Consume("Fuel");
            if (enginePump)
            {
                UpdateCount();
            }
            yield return new WaitForSeconds(10);
        }
    }

    IEnumerator MyUpdate()
    {
        Debug.Log("Updating diver suit");
        while (true)
        {
			yield return new WaitForEndOfFrame();
            if (enginePump)
            {
                if (breath != null)
                {
                    breath.airBreathAdj = breathRecovery;
                    breath.liquidBreathAdj = breathRecovery;
                    breath.UpdateRate();
                }

                // Swimming gravity is zero while fuelled; without fuel the saved value is negated
                // instead.
                motor.swimming.gravity = 0f;

                // The engine sound follows NGUI's global mute flag and is started or stopped as
                // the flag changes, checked once a second.
                if (!NGUITools.mute)
                {
                    if (!audioSource.audio.isPlaying) audioSource.audio.Play();
                }
                else if (audioSource.audio.isPlaying) audioSource.audio.Stop();
            }
            else
            {
                fuelWarning.Send();

                if (breath != null)
                {
                    breath.airBreathAdj = breathConsuming;
                    breath.liquidBreathAdj = breathConsuming;
                    breath.UpdateRate();
                }
                
                if (motor != null)
                {
                    motor.swimming.gravity = -prevGravity;
                }

                if (audioSource.audio.isPlaying)
                {
                    audioSource.audio.Stop();
                }
            }

            // The label is also refreshed every second, so fuel counts changed elsewhere show up
            // within a second.
            UpdateCount();
            yield return new WaitForSeconds(1);
        }
    }
}

using UnityEngine;
using System.Collections;

public class Car : Vehicle
{
	public GameObject[] wheels;
    public Animation animation;
	public string idleAnimationName, idleWipersAnimationName;
	public UIFilledSprite filledBar;
    public UILabel countLabel, speedLabel;
	public GameObject audioSource;
	public CharacterController controller;
	private static Notify.TimedMessage fuelWarning = null;
	private static Notify.TimedMessage waterWarning = null;

	public bool canDrive = false;
	private float wheelRotationSpeed;
	public float wheelRotation = 100f;

	public InventoryCollector inventory { get; protected set; }
	private int fuelCount { get { return inventory.Count ("Fuel", 0); }}
	private float fuelDurabilityFillAmount { get { return inventory.DurabilityFillAmount ("Fuel", 0); }}

    protected override void Start()
    {
		base.Start ();
		inventory = GameObject.FindWithTag ("Inventory").GetComponent<InventoryCollector>();
        // tip about insufficient fuel
        fuelWarning = fuelWarning ?? new Notify.TimedMessage(T.UI("Not enough Fuel!"), Color.red, 2);
        // this tip will be shown if character trys to drive under water
		waterWarning = waterWarning ?? new Notify.TimedMessage(T.UI("Can't drive in water!"), Color.red, 2);
		speedLabel.color = Color.red;
		UpdateFuelCount ();
    }

	protected override void OnMount()
	{
		if (mounted) return;
		base.OnMount();

        StopCoroutine("ConsumeFuel");
        StartCoroutine("ConsumeFuel");
        UpdateFuelCount();
    }

	protected override void UnMount()
	{
		if (!mounted) return;
		base.UnMount();
        StartCoroutine(StopDelay());
    }

    IEnumerator StopDelay()
    {
        // wait 10 seconds and if not already mounted hide indicators
        yield return new WaitForSeconds(10);
        if (!mounted)
        {
            // Stop audio and animation
            if (audioSource.audio.isPlaying)
                audioSource.audio.Stop();
            if (animation.animation.isPlaying)
                animation.animation.Stop();
            speedLabel.color = Color.red;
        }
    }

    protected override void LateUpdate()
    {
		if (!mounted) return;;

        base.LateUpdate();
		Vector3 dir = transform.InverseTransformDirection(vehicleMotor.GetDirection());
		foreach (var w in wheels)
			w.transform.Rotate(0f, 0f, dir.z * Time.deltaTime * wheelRotation);
		if (speedLabel != null)
        	speedLabel.text = (dir.z * 10).ToString("f0");
    }

    void UpdateFuelCount()
    {
        if (countLabel != null)
            countLabel.text = fuelCount.ToString();

        // Update fuel indicator
		if (filledBar != null) {
        	filledBar.fillAmount = fuelDurabilityFillAmount;
	        if (fuelDurabilityFillAmount > 0.6f)
	            filledBar.color = Color.green;
	        else if (fuelDurabilityFillAmount > 0.3f)
	            filledBar.color = Color.yellow;
	        else
	            filledBar.color = Color.red;
		}
    }
    
    protected override IEnumerator UpdateAudio() {
		while (true) {
			yield return new WaitForEndOfFrame ();
			
			int count = fuelCount;
			// can't drive if out of fuel, if player swims or it isn't player's car
			canDrive = count > 0 && !vehicleMotor.swimming.swimming && mounted;
			if (count <= 0 && mounted) fuelWarning.Send ();
			if (vehicleMotor.swimming.swimming && mounted) waterWarning.Send();
            
			if (canDrive) { 	// if player mounted this car and car isn't in water - play audio and animation
				if (!NGUITools.mute) {
	                // Play audio if it isn't already playing
	                if (!audioSource.audio.isPlaying)
	                    audioSource.audio.Play();
	            } else if (audioSource.audio.isPlaying) {
	                audioSource.audio.Stop();
				}
             
				// Play animation if it isn't already playing
                if (!animation.isPlaying)
                    animation.Play();
				if (!WeatherController.isWeather)
					animation.CrossFade(idleAnimationName, 0.3f);
				else
					animation.CrossFade(idleWipersAnimationName, 0.3f);
				speedLabel.color = Color.green;
			} else { 	// if the car can't drive - turn off audio and animation
				// Stop audio
				if (audioSource.audio.isPlaying)
                    audioSource.audio.Stop();
                if (animation.isPlaying)
                    animation.Stop();
				speedLabel.color = Color.red;
            }
			
			// Update fuel count indicator
			UpdateFuelCount();
			
			yield return new WaitForSeconds(1f);
		}
    }

    IEnumerator ConsumeFuel()
	{
		while (true) {
			yield return new WaitForSeconds(10);
            if (canDrive) {
                inventory.Consume("Fuel", 0, 1);
                UpdateFuelCount();
            }
		}
	}
}

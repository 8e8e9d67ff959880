/*
 * Gives the equipped shield a random chance to block. Protect rolls against the random field and,
 * when the roll succeeds, plays a block animation and sound and consumes the shield in the left
 * hand. Enabling the component registers it as the player's equippedShield.
 */
using UnityEngine;

public class Shield : MonoBehaviour {
	
	public InventoryCollector inventoryCollector;
	public float random; //user defined
	public GameObject shieldTool;
	private float percent;
    public PlayerHealth health;
	
	private Animation animationObj;
	public string[] attackedAnimationName;

	public AudioClip[] protectSounds;
	public GameObject soundSource;

	public bool Protect() {
		percent = Random.Range(0.0f, random);
        // Random.Range includes both ends for floats, so with random set to 10 about one roll in
        // five (0 to 2) blocks, and a random of 2 or less always blocks.
        if(percent <= 2) {
			UseShield();
			return true;
		}
		return false;
	}
	
	//Its show animation and consume shield
	private void UseShield() {
		if(animationObj != null) {
			animationObj.CrossFade(attackedAnimationName[Random.Range(0,attackedAnimationName.Length)], 0.1f);
		}
		if(!NGUITools.mute && soundSource != null) {
			soundSource.audio.clip = protectSounds[Random.Range(0, protectSounds.Length)];
			soundSource.audio.Play();
		}
		inventoryCollector.ConsumeLeftHand();
	}

	void OnEnable() {
        if (shieldTool != null) {
            shieldTool.SetActiveRecursively(true);
            shieldTool.SendMessage("Enable", SendMessageOptions.DontRequireReceiver);
			animationObj = shieldTool.GetComponentInChildren<Animation>();
        }
        health.equippedShield = this;
    }
	
	void OnDisable() {
		if(shieldTool != null) {
			shieldTool.BroadcastMessage("Disable", SendMessageOptions.DontRequireReceiver);
        }
        if (health.equippedShield == this) {
            health.equippedShield = null;
        }
	}
}

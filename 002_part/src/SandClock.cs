/*
 * Lets the player use a Sand Clock held in the left hand to put its slow-time effect on
 * themselves, and shows the hand tool and the time button while the component is enabled. UseClock
 * keeps the resulting timed effect until its OnComplete fires, so a second use is refused while
 * one is running.
 */
using UnityEngine;

public class SandClock : MonoBehaviour {

	public GameObject handToolObj;
	public GameObject timeButton;
	
	public InventoryCollector collector;
	
	private HealthBase health;
	
	private InvBaseItem item;
	
	private InvEffectSlowTime effect;
	
	void Awake() {
		item = InvDatabase.FindByName("Sand Clock");
		health = GameObject.FindWithTag("Player").GetComponent<HealthBase>();
	}
	
	private int count {
		get {
			return collector.Count("Sand Clock");
		}
	}
	
	public void UseClock () {
		InvGameItem i = collector.leftHand;
		// The Sand Clock item itself must be in the left hand, and no effect from this component
		// may still be running.
		if(effect == null && i != null && i.baseItem == item) {
			Debug.Log("Used sand clock");
			handToolObj.BroadcastMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			item.ApplyEffects(health.gameObject, health.gameObject);
			// Looks up the SlowTime effect that ApplyEffects just added; its OnComplete clears the
			// field so the clock can be used again.
			effect = health.FindTimedEffect(InvEffect.Identifier.SlowTime, InvEffect.Modifier.Added) as InvEffectSlowTime;
			effect.OnComplete += OnComplete;
			collector.ConsumeLeftHand();
		}
	}
	
	public void UseOffhand () {
		UseClock();
	}
	
	private void OnComplete (InvEffectTimed timed) {
		effect = null;
	}
	
	public void OnEnable () {
		if(handToolObj != null) {
            handToolObj.SetActiveRecursively(true);
			handToolObj.SendMessage("Enable", SendMessageOptions.DontRequireReceiver);
		}
		
		if(timeButton != null) {
            timeButton.SetActive(true);
        }
	}
	
	public void OnDisable () {
		if(handToolObj != null) {
			handToolObj.SendMessage("Disable", SendMessageOptions.DontRequireReceiver);
		}
		
		if(timeButton != null) {
            timeButton.SetActive(false);
        }
	}
}

/*
 * Consumes the item in the weapon slot when the use button fires. Eat plays the eat or drink
 * sound, nudges the hand tool, waits, applies the item's effects to the player, raises OnConsume
 * and removes the item through the inventory collector. Enabling and disabling the component show
 * or hide the hand tool and the use button.
 */
using System.Collections;
using UnityEngine;
using System;

public class EatTool : MonoBehaviour
{
	public InventoryCollector inventoryCollector;
	public InvEquipment equipment;
	public GameObject useButton;
	public GameObject player;
	public GameObject handTool;
	private HandTools tools;
	public bool isDrink;

	
	public float eatForce = 0.01f;
	public float eatRotationForce = 3f;
	
	
	public static event Action<string,InvBaseItem> OnConsume;
	
	/// <summary>
	/// These fields are static, so the sound sources are looked up once and shared by every
	/// instance.
	/// </summary>
	private static AudioSource eatSound;
	private static AudioSource drinkSound;
	private bool eating;
	
	
	private void Awake() {
		if(eatSound == null) {
			eatSound = GameObject.FindWithTag("EatSounds").audio;
			drinkSound = GameObject.FindWithTag("DrinkSound").audio;
		}
	}
	
	void UseButton () {
		if (!eating)
			StartCoroutine(Eat());
	}
	
	/// <summary>
	/// Food takes two 0.5 s steps with two nudges, while a drink takes one. The eating flag stays
	/// set until the end of the frame, and UseButton checks it, so a repeated press does not start
	/// a second consume.
	/// </summary>
	IEnumerator Eat () {
		eating = true;
		InvBaseItem itemBase = equipment.GetItem(InvBaseItem.Slot.Weapon).baseItem;
		if(itemBase.consumable) {
			if(!NGUITools.mute) {
				if(!isDrink) {
					eatSound.Play();
				} else {
					drinkSound.Play();
				}
			}
			if(tools != null) {
				tools.AddEatForce(-eatForce, -eatRotationForce);
			}
			yield return new WaitForSeconds(0.5f);
			if(!isDrink) {
				if(tools != null){
					tools.AddEatForce(-eatForce, -eatRotationForce);
				}
				yield return new WaitForSeconds(0.5f);
			}
			itemBase.ApplyEffects(player, player);
			if(OnConsume != null) {
				OnConsume("Player", itemBase);
			}
			inventoryCollector.Consume();
		}
		yield return new WaitForEndOfFrame();
		eating = false;
	}
	
	void OnEnable () {
		eating = false;
		if(handTool != null){
			handTool.SetActive(true);
			handTool.SendMessage("Enable", SendMessageOptions.DontRequireReceiver);
			tools = handTool.GetComponent<HandTools>();
		}	
		if(useButton != null){
			useButton.SetActive(true);
		}
	}
	
	void OnDisable () {
		eating = false;
		if(handTool != null){
			handTool.BroadcastMessage("Disable", SendMessageOptions.DontRequireReceiver);
		}	
		if(useButton != null){
			useButton.SetActive(false);
		}
	}
}

/*
 * Drives a dropped item from spawn to pickup. It registers with PetList, enables its collider
 * after an optional delay, and destroys itself after timeBeforeDestroy seconds of unpaused time. A
 * proximity check in Update or a trigger calls GetCollected, which sets collectTarget and
 * flyToPlayer. Update then moves the item toward that target and hands it to the
 * InventoryCollector, or awards it through DiamondManager. A pet that picks it up may eat some or
 * all of the stack through GetConsumeCount, and acid or lava wears the stack down one unit per
 * second.
 */
using UnityEngine;
using RAIN.Core;
using Boxit;
using System.Collections;
using System.Collections.Generic;

public class Loot : MonoBehaviour 
{	
	protected Transform t; //The Transform, made to cache references
	protected Transform player; //The Player model, made to cache references
	/// <summary>
	/// Parent of the collector's transform and the point the item flies to; once set, the proximity
	/// pickup in Update no longer fires.
	/// </summary>
	protected Transform collectTarget;
	
	protected InventoryCollector collector;
	protected ItemMotor motor;
	
	public float minDistance = 0.1f;
	public float speed = 5f;
	public float timeBeforeDestroy = 60f;
	
	public int count = 1;
	
	protected bool flyToPlayer = false;
	
	public byte data;
	public UILabel countLabel;
	public UISlicedSprite sprite;
	
	public bool delay = false;
	public float delayTime = 2f;
	
	public bool applyCountHack = true;
	
	/// <summary>
	/// When false, touching the Inventory trigger is ignored, while PetInv triggers still collect.
	/// </summary>
	protected bool collectOnTouch = false;
	
	/// <summary>
	/// Reset at the start of every Update, so trigger-driven collection runs at most once per
	/// frame.
	/// </summary>
	protected bool didCollide = false;
	
	public InvBaseItem item { get; protected set; }
	
	protected AABBCharacterController controller;
	
	/// <summary>
	/// Shared by all loot and looked up once from the LootSounds-tagged object.
	/// </summary>
	protected static AudioSource lootSound;
	
	/// <summary>
	/// Raised with the pet's hunger type name and the item whenever a pet eats part or all of this
	/// loot.
	/// </summary>
	public static event System.Action<string, InvBaseItem> OnConsume;
	
	private void Awake () 
	{ 
		var GO = GameObject.FindWithTag("Inventory");
		t = transform;
		player = GO.transform;
		
		// Loot that spawns overlapping the player cannot be collected by touch until the player
		// leaves its trigger (see OnTriggerExit), so a freshly dropped item is not picked straight
		// back up.
		collectOnTouch = collectOnTouch || !collider.bounds.Intersects(GO.collider.bounds);
	}
		
	private void Start()
	{
		controller = GetComponent<AABBCharacterController>();

		if (controller != null) {
			controller.OnTouching += HandleOnTouching;
		}
		
		motor = GetComponent<ItemMotor>();
	
		if (motor == null) {
			motor = GetComponentInParent<ItemMotor>();
		}
		
		if (motor == null) {
			Debug.LogWarning("LOOT: No motor attached");
		}
		
		if (lootSound == null) {
			lootSound = GameObject.FindWithTag("LootSounds").audio;
		}
		
		// Make item dependency less confusing
		
		if (item == null) {
			if (gameObject.name.Contains("Dye")) {
				item = InvDatabase.FindByName("Dye");
			} else {
				// Falls back to the object name with the "(Clone)" suffix removed; every name
				// containing Dye maps to the single Dye entry.
				item = InvDatabase.FindByName(gameObject.name.Replace("(Clone)", string.Empty));
			}
		}
		
		// RYB Support
		
		if (sprite != null && item != null && item.isRYB) {
			sprite.color = Blocksters.Terrain.renderer.RYBUtil.ToColor(data);
		}
		
		// The count as the item counts it, now that the item is known (a drop may have sent only its count).
		
		if (countLabel != null) {
			SetCountLabel(count);
		}
		
		// Apply Count Hack
		
		if (applyCountHack && countLabel != null) {
			countLabel.pivot = UIWidget.Pivot.Top;
			countLabel.transform.localPosition = new Vector3(0, 1, 0);
			countLabel.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
		}
		
		// Resume
		
		StartCoroutine(Kill());
		// Both coroutines wait with pause-aware timers, so paused time does not count toward
		// despawn or collider enabling.
		StartCoroutine(StartCollider());
		
		PetList.AddLoot(gameObject);
	}
	
	float damageTime;
	
	void HandleOnTouching (Blocksters.Terrain.chunk.Block block)
	{
		if (block.type == Blocksters.Terrain.chunk.BlockTypes.Acid || block.type == Blocksters.Terrain.chunk.BlockTypes.Lava) {
			var time = Time.time;
		
			// At most one unit is lost per second of contact; a stack of 3 is destroyed on the
			// third damaging touch, about two seconds after the first.
			if (time - damageTime > 1f) {
				damageTime = time;
				count--;
				
				if (count <= 0) {
					Destroy(this.gameObject);
				} else {
					SetCountLabel(count);
				}
			}
		}
	}
	
	void OnDestroy ()
	{
		PetList.RemoveLoot(gameObject);
	}
	
	void OnTriggerEnter(Collider collision)
	{	
		if (!didCollide) {
			if ((collectOnTouch && collision.transform.tag == "Inventory") || collision.transform.tag == "PetInv") {
				didCollide = true;
				GetCollected(collision.transform);
			}
		}
	}
	
	void OnTriggerExit(Collider hit)
	{
		if(hit.transform.tag == "Inventory")	
		{
			collectOnTouch = true;
		}
	}
	
	private void OnCollisionHandler(Blocksters.Terrain.collider.TerrainColliderHit hit)
	{
		Debug.LogWarning("hit check");
	}
	
	public void SetItem(InvBaseItem item)
	{
		this.item = item;
	}
	
	protected void SetData(byte data)
	{
		this.data = data;
	}
	
	protected void SetCount(int count)
	{
		this.count = count;
	}
	
	protected void SetCountLabel(int count)
	{
		if (item == null) {
			countLabel.text = count <= 1 ? string.Empty : count.ToString();
		} else {
			// Shows the stack in units of durability, rounded up: with durability 10, counts 1 to
			// 10 show nothing, 11 to 20 show 2, and 25 shows 3.
			var num = (((count-1) / item.durability) + 1);
			countLabel.text = num <= 1 ? string.Empty : num.ToString();
		}
	}
	
	public void SetPickup(bool pickup)
	{
		collectOnTouch = pickup;
	}
	
	IEnumerator Kill()
	{
		yield return StartCoroutine(Helper.WaitForSecondsWithPause(timeBeforeDestroy));
		Destroy(this.gameObject);
	}
	
	IEnumerator StartCollider()
	{
		if (delay)
		{
			yield return StartCoroutine(Helper.WaitForSecondsWithPause(delayTime));
		}
		
		gameObject.collider.enabled = true;
	}
	
	private void EndCollect()
	{
		if (!NGUITools.mute)
		{
			AudioSource.PlayClipAtPoint(lootSound.clip, transform.position);
		}
		
		// Destroys the parent when there is one, so the whole loot hierarchy goes, including a
		// motor found with GetComponentInParent.
		Destroy(transform.parent == null ? this.gameObject : transform.parent.gameObject);
	}
	
	/// <summary>
	/// Returns how many units a pet would eat to top up whichever of health or hunger needs more.
	/// Returns 0 for non-pets, for pets already full, and for food that Hunger.CanConsume rejects.
	/// </summary>
	public int GetConsumeCount(GameObject target)
	{
		if (target.CompareTag("Pet")) {
			Hunger hunger = target.GetComponent<Hunger>();
			Health health = hunger.health;
			if (health.curHealth < health.maxHealth || hunger.curHunger < hunger.maxHunger) {
				if (hunger.CanConsume(item)) {
					var ed = item.FindEffect(InvEffect.GetKey(InvEffect.Identifier.HealthMagic, InvEffect.Modifier.Added));
					var health_diff = 0;
					if (ed != null) {
						// Always adds one unit: 30 missing health at 10 per unit gives 30/10 + 1 =
						// 4, so even an exact fit costs an extra unit.
						health_diff = (int)((health.maxHealth - health.curHealth) / ed.amount) +1;
					}
					
					var hunger_diff = 0;
					// Hunger only counts toward the cost when the pet's hunger drains over time.
					if (hunger.hungerPerSec > 0) {
						ed = item.FindEffect(InvEffect.GetKey(InvEffect.Identifier.HungerMagic, InvEffect.Modifier.Added));
						if (ed != null) {
							hunger_diff = (int)((hunger.maxHunger - hunger.curHunger) / ed.amount) +1;
						}
					}
	
					var cost = Mathf.Max(health_diff, hunger_diff);
					return cost;
				}
			}
		}
		return 0;
	}
	
	public void GetCollected(Transform target)
	{
		if (!flyToPlayer)
		{
			collector = target.GetComponent<InventoryCollector>();
			
			if (collector != null)
			{
				// Set even when the collector refuses the item, which stops the proximity check in
				// Update from retrying.
				collectTarget = target.parent;
				
				// Diamonds fly even without inventory space because on arrival they go to
				// DiamondManager, not the collector.
				if (collector.CanCollect(item, data, count) || item.name == "Diamond")
				{
					flyToPlayer = true;
					PetList.RemoveLoot (gameObject);
				}
				
				var go = collectTarget.gameObject;
				
				// Tested on the collector's parent, so only a Pet-tagged parent can eat; the
				// player path gets 0 here.
				var consume_count = GetConsumeCount(go);
				
				if (consume_count > 0) {
					var hunger = collectTarget.GetComponent<Hunger>();
				
					// If the pet needs the whole stack, it eats all of it and the loot is
					// destroyed; otherwise it eats consume_count units and the rest stays on the
					// ground.
					if (count <= consume_count) {
						//full pay
						for (int i = 0; i < count; i++) {
							item.ApplyEffects(go, go);
						}
						
						EndCollect();
						
						if (!NGUITools.mute) {
							GameObject.FindWithTag("EatSounds").audio.Play();
						}
						
						if (OnConsume != null) {
							OnConsume(hunger.type.ToString(), item);
						}
						
					} else if (consume_count > 0) {
						//partial pay
						for (int i = 0; i < consume_count; i++) {
							item.ApplyEffects(go, go);
						}
						
						count -= consume_count;
						
						SetCountLabel(count);
						
						if (!NGUITools.mute) {
							GameObject.FindWithTag("EatSounds").audio.Play();
						}
						
						if (OnConsume != null) {
							OnConsume(hunger.type.ToString(), item);
						}
					}
				}
			}
		}
	}
	
	protected virtual void Update()
	{ 	
		didCollide = false;
		
		if (gameObject.collider.enabled && !flyToPlayer && collectTarget == null) 
		{			
			// A squared distance under 1 means the item is within one unit of the player.
			if ((player.position - t.position).sqrMagnitude < 1.0f)
			{
				GetCollected(player);
			}
		} 
		
		if (flyToPlayer && motor != null)
		{
			motor.enabled = false;
			
			// If the target was destroyed mid-flight, flying stops and the item stays where it is
			// with its motor still disabled.
			if (collectTarget == null) {
				flyToPlayer = false;
				return;
			}
			
			var direction = collectTarget.position - t.position;
			
			// minDistance is compared with the squared distance, so 0.1 means arrival at about
			// 0.32 units.
			if (direction.sqrMagnitude < minDistance)
			{
				if (item.name != "Diamond") {
					// Space is checked again on arrival because the inventory may have filled
					// during the flight; if it is full, the loot rejoins PetList for pets to find.
					if (collector.CanCollect(item, data, count)) {
						collector.Collect(item, data, count);
						EndCollect();
					} else {
						flyToPlayer = false;
						PetList.AddLoot(gameObject);
					}
				} else {
					DiamondManager.Award(count);
					EndCollect();
				}
			} else {
				t.position += direction.normalized * speed * Time.deltaTime;
			}
		}	
	}
}

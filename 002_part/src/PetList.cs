/*
 * Keeps static registries of enabled pets and of loot objects, and answers nearest-object queries
 * against them. Pets join and leave through their own enable and disable. Loot joins and leaves
 * through AddLoot and RemoveLoot. closestLoot filters candidates by what the attached inventory
 * can take.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetList : MonoBehaviour {
	private static HashSet<GameObject> pets = new HashSet<GameObject>();
	public InventoryCollector inventory;                
	void OnEnable() {
		pets.Add(gameObject);
	}
	
	void OnDisable() {
		pets.Remove(gameObject);
	}

	public static bool IsPet(GameObject obj) {
		return pets.Contains(obj);
	}
	
	private static HashSet<GameObject> loots = new HashSet<GameObject>();
	
	public static void AddLoot(GameObject loot) {
		loots.Add(loot);
	}
	
	public static void RemoveLoot(GameObject loot) {
		loots.Remove(loot);
	}

	public static GameObject closestPet(Vector3 position) {
		GameObject ret = null;
		float dist = 0;
		foreach(var pet in pets) {
			var health = pet.GetComponent<Health>();
            if(health != null && health.IsDead()) continue;
			var newDist = (pet.transform.position - position).sqrMagnitude;
			// Squared distances keep the order without square roots, and ret == null accepts the
			// first candidate; the method returns null when none qualify.
			if (newDist < dist || ret == null) {
				ret = pet;
				dist = newDist;
			}
		}
		return ret;
	}
	
	public GameObject closestLoot(Vector3 position) {
		GameObject ret = null;
		float dist = 0;
		foreach(var loot in loots) {
			var blockLoot = loot.GetComponent<BlockLoot>();
			if (blockLoot != null) {
				if (!inventory.CanCollect(blockLoot.lootBlock, blockLoot.count)) {
					continue;
				}
			} else {
				var item = loot.GetComponent<Loot>();
				if (item != null) {
					var canCollect = inventory.CanCollect(item.item, item.data, item.count);
					// Loot the inventory cannot hold still counts if GetConsumeCount for this
					// object is nonzero. Objects with none of the three components are always
					// eligible.
					if (!canCollect && item.GetConsumeCount(gameObject) == 0) {
						continue;
					}
				} else {
					var arrow = loot.GetComponent<Arrow>();
					if (arrow != null && !inventory.CanCollect(arrow.name, 0, arrow.count)) {
						continue;
					}
				}
			}
			var newDist = ((loot.transform.position) - position).sqrMagnitude;
			if (newDist < dist || ret == null) {
				ret = loot;
				dist = newDist;
			}
		}
		return ret;
	}
}

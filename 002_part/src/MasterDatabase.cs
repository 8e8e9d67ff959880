/*
 * Scene-wide hub that other scripts reach through the static instance: the terrain loader and its
 * current world, the mob manager, the crafting and repair output slots, and the pending "finished"
 * notices of every furnace, cauldron and anvil by block location. It also runs coroutines that must
 * outlive the objects that start them, and relays each mob kill to the OnKilledEvent listeners
 * (quests and achievements).
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;

public class MasterDatabase : MonoBehaviour
{
	public static MasterDatabase instance;

	/// <summary>
	/// Pending delayed notices by block location, one per working furnace, cauldron or anvil.
	/// </summary>
	public static Dictionary<Vector3i, Notify.DelayedMessage> furnaceLocation = new Dictionary<Vector3i, Notify.DelayedMessage>(new Vector3iEqualityComparer());
	public static Dictionary<Vector3i, Notify.DelayedMessage> cauldronLocation = new Dictionary<Vector3i, Notify.DelayedMessage>(new Vector3iEqualityComparer());
	public static Dictionary<Vector3i, Notify.DelayedMessage> anvilLocation = new Dictionary<Vector3i, Notify.DelayedMessage>(new Vector3iEqualityComparer());

	/// <summary>
	/// Raised with the killed mob's id and the item that dealt the last hit (null for bare hands).
	/// </summary>
	public event Action<byte, InvBaseItem> OnKilledEvent;

	public TerrainLoader terrain;
	public MOBManagement mobManager;
	public CraftingOutputSlotSpeedUp furnaceOutput;
	public CraftingOutputSlotSpeedUp cauldronOutput;
	public RepairSlot anvilOutput;

	/// <summary>
	/// The world the terrain loader holds now; it changes when another world is loaded.
	/// </summary>
	public IWorld world {
		get { return terrain.world; }
	}

	void Awake() {
		instance = this;
		if (terrain == null) {
			terrain = GameObject.FindGameObjectWithTag("Terrain").GetComponent<TerrainLoader>();
		}
		if (mobManager == null) {
			GameObject manager = GameObject.FindGameObjectWithTag("MOBManager");
			if (manager != null) {
				mobManager = manager.GetComponent<MOBManagement>();
			}
		}
	}

	public void OnKilled(byte mobID, InvBaseItem hitBy) {
		if (OnKilledEvent != null) {
			OnKilledEvent(mobID, hitBy);
		}
	}

	public void AddFurnace(Vector3i location, Notify.DelayedMessage message) {
		Add(furnaceLocation, location, message);
	}

	public void RemoveFurnace(Vector3i location) {
		Remove(furnaceLocation, location);
	}

	public void AddCauldron(Vector3i location, Notify.DelayedMessage message) {
		Add(cauldronLocation, location, message);
	}

	public void RemoveCauldron(Vector3i location) {
		Remove(cauldronLocation, location);
	}

	public void AddAnvil(Vector3i location, Notify.DelayedMessage message) {
		Add(anvilLocation, location, message);
	}

	public void RemoveAnvil(Vector3i location) {
		Remove(anvilLocation, location);
	}

	/// <summary>
	/// A location holds one notice: a newer one replaces and cancels the older.
	/// </summary>
	static void Add(Dictionary<Vector3i, Notify.DelayedMessage> locations, Vector3i location, Notify.DelayedMessage message) {
		Remove(locations, location);
		locations[location] = message;
	}

	static void Remove(Dictionary<Vector3i, Notify.DelayedMessage> locations, Vector3i location) {
		Notify.DelayedMessage message;
		if (locations.TryGetValue(location, out message)) {
			Notify.RemoveDelayedNotification(message);
			locations.Remove(location);
		}
	}
}

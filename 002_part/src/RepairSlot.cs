/*
 * Restores a damaged item's durability over time by spending hammers from storage slot 0 on the
 * item held in storage slot 1, one point per tick. OnEnable loads saved start and tick times for
 * the shared static location and applies any ticks that came due while the slot was disabled. From
 * then on, Update applies one tick per frame whenever a tick is due. When the slot is disabled it
 * saves the timer state and schedules a delayed "finished" notice. The notices and the latest
 * finish time across all anvils are kept in sync through MasterDatabase and PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Blocksters.MathLib;
using UnityEngine;

public class RepairSlot : UIStorageSlot
{
	/// <summary>
	/// Inspector entry that pairs a hammer item name with the minutes one point of repair takes;
	/// CheckConsume matches the hammer against these entries by name.
	/// </summary>
	[Serializable]
	public class ConsumableItem
	{
		public string name;

		public double _minutesPerTick = 1.0;

		public double minutesPerTick
		{
			get
			{
				return _minutesPerTick;
			}
		}
	}

	public List<ConsumableItem> consumables;

	private ConsumableItem consume;

	public List<string> ignoreRepair;

	/// <summary>
	/// Built in Awake from ignoreRepair and left null when that list is empty, so the setter's null
	/// check lets every item through.
	/// </summary>
	private HashSet<InvBaseItem> ignore;

	public RepairItemSlot repairItemSlot;

	private InvGameItem _repairItem;

	public PurchaseSpeedUpRepair speedUp;

	public RepairItemStorage storage;

	public UITimedFill timedFill;

	/// <summary>
	/// Time of the next one-point repair; each tick moves it forward by minutesPerTick, and
	/// OnDisable saves it to storage.
	/// </summary>
	private DateTime repairTick;

	/// <summary>
	/// False while OnEnable loads state, so ProcessRepair calls made by the repairItem setter
	/// during loading do nothing.
	/// </summary>
	private bool didInit;

	public static Vector3i location;

	/// <summary>
	/// These static delegates are rebound to the current instance in OnEnable. StopRepair and
	/// PostNotification call them, so they must be assigned before repairItem is set there.
	/// </summary>
	private static Action<Vector3i, Notify.DelayedMessage> AddLocation;

	private static Action<Vector3i> RemoveLocation;

	private static Action AddCraftTime;

	private static Action RemoveCraftTime;

	public InvGameItem hammer
	{
		get
		{
			return storage[0].item;
		}
	}

	public InvGameItem repairItem
	{
		get
		{
			return _repairItem;
		}
		// Swapping to an item of a different base type restarts the timer. An ignored base type is
		// cleared without starting a repair.
		set
		{
			InvGameItem oldItem = _repairItem;
			InvGameItem newItem = (_repairItem = value);
			if (newItem == null)
			{
				StopRepair();
				return;
			}
			if (oldItem != null && newItem.baseItem != oldItem.baseItem)
			{
				StopRepair();
			}
			if (ignore != null && ignore.Contains(newItem.baseItem))
			{
				_repairItem = null;
			}
			else
			{
				ProcessRepair();
			}
		}
	}

	private DateTime startTime
	{
		get
		{
			return timedFill.startTime;
		}
		set
		{
			timedFill.startTime = value;
		}
	}

	private DateTime finalTime
	{
		get
		{
			return timedFill.finalTime;
		}
		set
		{
			timedFill.finalTime = value;
			speedUp.displayTime.finalTime = value;
		}
	}

	private void SetTimer(bool enable)
	{
		speedUp.enabled = enable;
		timedFill.enabled = enable;
	}

	protected override void OnItemChanged(ItemSlot slot)
	{
		base.OnItemChanged(slot);
		ProcessRepair();
	}

	private void CheckConsume(InvGameItem item)
	{
		consume = null;
		if (item == null)
		{
			return;
		}
		foreach (ConsumableItem consumable in consumables)
		{
			if (item.name == consumable.name)
			{
				consume = consumable;
				break;
			}
		}
	}

	/// <summary>
	/// Example: 4 hammers, damage 10 and 1.5 minutes per tick give RepairCount 4, so the repair
	/// takes 6 minutes.
	/// </summary>
	public double ConsumptionTime
	{
		get
		{
			if (consume != null)
			{
				return (double)RepairCount * consume.minutesPerTick;
			}
			return 0.0;
		}
	}

	/// <summary>
	/// Zero when the hammer matches no consumable, no hammers remain, the slot holds no item, or
	/// the item's stack is full.
	/// </summary>
	public int RepairCount
	{
		get
		{
			if (consume != null)
			{
				InvGameItem hammers = hammer;
				if (hammers != null && hammers.count > 0 && repairItem != null && !repairItem.filledStack)
				{
					return Mathf.Min(hammers.count, repairItem.damage);
				}
			}
			return 0;
		}
	}

	/// <summary>
	/// Moves up to count points from the hammer stack to the item's count, capped by damage. With
	/// damage 5 and count 3 it moves 3; with damage 2 and count 3 it moves 2.
	/// </summary>
	public void Repair(int count)
	{
		int damage = repairItem.damage;
		if (damage > 0)
		{
			InvGameItem hammers = hammer;
			if (hammers == null)
			{
				return;
			}
			if (damage >= count)
			{
				hammers.count -= count;
				repairItem.count += count;
				return;
			}
			hammers.count -= damage;
			repairItem.count += damage;
		}
		else
		{
			Debug.LogWarning("REPAIR: Attempted to repair when item is not damaged");
		}
	}

	/// <summary>
	/// Applies every remaining repair at once and then ends the timer; used by the paid speed-up
	/// and when the saved finish time has already passed.
	/// </summary>
	public void RepairFull()
	{
		Repair(RepairCount);
		ResetTimer();
		OnComplete();
	}

	private void ResetTimer()
	{
		startTime = DateTime.Now;
		repairTick = DateTime.Now;
		finalTime = DateTime.Now;
	}

	/// <summary>
	/// Runs the load-and-catch-up path, clears the notices and the item, then saves state through
	/// OnDisable.
	/// </summary>
	public void CalculateDrop()
	{
		OnEnable();
		RemoveCraftTime();
		repairItem = null;
		OnDisable();
	}

	public void CalculateNotification()
	{
		OnEnable();
		if (repairItem != null)
		{
			PostNotification();
		}
	}

	private void Awake()
	{
		if (ignoreRepair.Count <= 0)
		{
			return;
		}
		ignore = new HashSet<InvBaseItem>();
		foreach (string item in ignoreRepair)
		{
			InvBaseItem ignored = InvDatabase.FindByName(item);
			if (ignored == null)
			{
				Debug.LogWarning("Item to ignore does not exist", base.gameObject);
				continue;
			}
			if (ignored.durability == 1)
			{
				Debug.LogWarning("Ignore repiar item has no durability: " + ignored.name);
			}
			if (!ignore.Add(ignored))
			{
				Debug.LogWarning("Duplicate item added to ignore repair list", base.gameObject);
			}
		}
		ignoreRepair = null;
	}

	private void OnEnable()
	{
		didInit = false;
		storage.LoadData(location);
		Notify.location = location;
		AddLocation = MasterDatabase.instance.AddAnvil;
		RemoveLocation = MasterDatabase.instance.RemoveAnvil;
		AddCraftTime = AddRepairTime;
		RemoveCraftTime = RemoveRepairTime;
		speedUp.OnPurchase += OnPurchase;
		timedFill.OnComplete += OnComplete;
		speedUp.Activate();
		// Assigning the item here runs the setter, but ProcessRepair returns early because didInit
		// is still false.
		repairItem = storage[1].item;
		if (repairItem != null && repairItem.count <= 0)
		{
			repairItem = null;
		}
		startTime = storage.start;
		repairTick = storage.tick;
		CheckConsume(hammer);
		CalculateRepairTime();
		// If the saved finish time is still ahead, ticks that came due while disabled are applied
		// one at a time until repairTick reaches now. If it has already passed, every remaining
		// repair is applied at once.
		if (consume != null && repairItem != null && repairItem.damage > 0)
		{
			if (finalTime > DateTime.Now)
			{
				SetTimer(true);
				while (repairTick < DateTime.Now && repairItem.damage > 0)
				{
					ActivateRepairTick();
				}
				CalculateCost();
				RemoveCraftTime();
			}
			else
			{
				RepairFull();
			}
		}
		else
		{
			StopRepair();
		}
		didInit = true;
	}

	/// <summary>
	/// Saves the timer state and, if an item is still in the slot, schedules a finished notice for
	/// its finish time.
	/// </summary>
	private void OnDisable()
	{
		speedUp.OnPurchase -= OnPurchase;
		timedFill.OnComplete -= OnComplete;
		speedUp.Deactivate();
		storage.start = startTime;
		storage.tick = repairTick;
		if (repairItem != null)
		{
			PostNotification();
		}
	}

	private void ActivateRepairTick()
	{
		repairTick = repairTick.AddMinutes(consume.minutesPerTick);
		Repair(1);
	}

	/// <summary>
	/// Applies at most one tick per frame once repairTick is reached, then updates the speed-up
	/// price.
	/// </summary>
	private void Update()
	{
		if (consume != null && repairItem != null && repairItem.damage > 0 && !(repairTick >= DateTime.Now))
		{
			ActivateRepairTick();
			CalculateCost();
		}
	}

	/// <summary>
	/// The price scales with the remaining damage: price 100, damage 25 and durability 100 give a
	/// cost of 25. The double casts keep the ratio fractional.
	/// </summary>
	private void CalculateCost()
	{
		speedUp.cost = repairItem.price * ((double)repairItem.damage / (double)repairItem.durability);
	}

	private void CalculateRepairTime()
	{
		if (repairItem != null)
		{
			Debug.Log("startTime = " + startTime);
			double consumptionTime = ConsumptionTime;
			finalTime = ((consumptionTime > 0.0) ? repairTick.AddMinutes(consumptionTime - consume.minutesPerTick) : startTime);
			CalculateCost();
			Debug.Log("finalTime = " + finalTime);
		}
	}

	private void StopRepair()
	{
		SetTimer(false);
		startTime = DateTime.Now;
		finalTime = DateTime.Now;
		StopNotification();
	}

	private void StopNotification()
	{
		RemoveCraftTime();
		RemoveLocation(location);
	}

	/// <summary>
	/// If the hammer's consumable changed, the timer restarts. A timer that is not yet running
	/// starts now, with its first tick one interval later. Any pending notice is cleared here;
	/// OnDisable posts it again.
	/// </summary>
	public void ProcessRepair()
	{
		if (!didInit)
		{
			return;
		}
		ConsumableItem previousConsume = consume;
		CheckConsume(hammer);
		if (consume != previousConsume)
		{
			StopRepair();
		}
		double consumptionTime = ConsumptionTime;
		if (consumptionTime > 0.0)
		{
			if (!speedUp.enabled)
			{
				SetTimer(true);
				startTime = DateTime.Now;
				repairTick = startTime.AddMinutes(consume.minutesPerTick);
			}
			CalculateRepairTime();
			StopNotification();
		}
		else
		{
			StopRepair();
		}
	}

	/// <summary>
	/// Recomputes the finish time and schedules a delayed notice only if that time is still ahead;
	/// otherwise this anvil's entry is removed.
	/// </summary>
	private void PostNotification()
	{
		CalculateRepairTime();
		if (finalTime > DateTime.Now)
		{
			Notify.DelayedMessage notice = Notify.DelayedNotification(finalTime, "Finished repairing...\n" + repairItem.name + "\nLocation: " + Notify.location, Color.green, 5f);
			AddLocation(location, notice);
			AddCraftTime();
		}
		else
		{
			RemoveLocation(location);
		}
	}

	/// <summary>
	/// Returns the latest trigger time among the given messages, each looked up by value in
	/// Notify.message, or DateTime.MinValue when none is found.
	/// </summary>
	private DateTime FindFinalTime(Dictionary<Vector3i, Notify.DelayedMessage>.ValueCollection messages)
	{
		DateTime result = DateTime.MinValue;
		foreach (Notify.DelayedMessage message in messages)
		{
			int index = Notify.message.IndexOfValue(message);
			if (index >= 0 && index < Notify.message.Count)
			{
				KeyValuePair<DateTime, Notify.DelayedMessage> entry = Notify.message.ElementAt(index);
				if (entry.Key > result)
				{
					result = entry.Key;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Stores the latest finish time across all anvils in PlayerPrefs, under the loaded world's
	/// name plus "Anvil".
	/// </summary>
	private void AddRepairTime()
	{
		DateTime dateTime = FindFinalTime(MasterDatabase.anvilLocation.Values);
		Debug.Log("REPAIR: Notification; " + WorldManager.loadedWorldName + " Anvil; Final = " + dateTime);
		PlayerPrefs.SetString(WorldManager.loadedWorldName + "Anvil", dateTime.ToString());
	}

	/// <summary>
	/// Cancels this anvil's pending notice. It then rewrites the stored latest finish time from the
	/// remaining anvils, or deletes the key when none remain.
	/// </summary>
	private void RemoveRepairTime()
	{
		Notify.DelayedMessage value;
		if (MasterDatabase.anvilLocation.TryGetValue(location, out value))
		{
			Notify.RemoveDelayedNotification(value);
			MasterDatabase.anvilLocation.Remove(location);
		}
		if (MasterDatabase.anvilLocation.Count > 0)
		{
			DateTime dateTime = FindFinalTime(MasterDatabase.anvilLocation.Values);
			Debug.Log("REPAIR: Notification; " + WorldManager.loadedWorldName + " Anvil; Final = " + dateTime);
			PlayerPrefs.SetString(WorldManager.loadedWorldName + "Anvil", dateTime.ToString());
		}
		else
		{
			PlayerPrefs.DeleteKey(WorldManager.loadedWorldName + "Anvil");
		}
	}

	private void OnComplete()
	{
		Debug.Log("REPAIR: Complete");
		StopRepair();
	}

	private void OnPurchase()
	{
		Debug.Log("REPAIR: Purchase");
		RepairFull();
	}
}

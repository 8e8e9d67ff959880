using System;
using System.Collections.Generic;
using UnityEngine;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.renderer;
using Blocksters.MathLib;

/// <summary>
/// Collects blocks by adding them to the player's inventory.  Also consumes
/// items by removing them from the player's inventory.
/// </summary>

public class InventoryCollector : MonoBehaviour {
	public List<ItemStorage> storage;
	public UIItemSlot equipSlot;

	public GameObject drops;
	public UIPlayerPanelSlot [] playerPanelSlots ;
	public GameObject [] craftTables;

	public InvEquipment equipment;

    public event System.Action<InvGameItem> OnCollect;

	public bool CanGroup(string name, byte data, int count) {
		InvBaseItem baseItem = InvDatabase.FindByName(name);
		foreach (ItemStorage itemStorage in storage) {
			foreach (ItemSlot itemSlot in itemStorage) {
				InvGameItem itemInSlot = itemSlot.item;
				if (itemInSlot != null && itemInSlot.baseItem != null) {
					if (itemInSlot.baseItem == baseItem) {
						if (itemInSlot.data == data) {
							if (!itemSlot.Locked) {
								return true;
							}
						}
					}
				}
			}
        }

		return false;
	}

	public int EmptyCount() {
		int count = 0;

		foreach (ItemStorage itemStorage in storage) {
			foreach (ItemSlot itemSlot in itemStorage) {
				InvGameItem itemInSlot = itemSlot.item;
				if (itemInSlot == null || itemInSlot.baseItem == null) {
					if (!itemSlot.Locked) {
						count++;
					}
				}
			}
        }

		return count;
	}

	public int Count(string name, int data = -1) {
		InvBaseItem baseItem = InvDatabase.FindByName(name);
		int count = 0;

		foreach (ItemStorage itemStorage in storage) {
			foreach (ItemSlot itemSlot in itemStorage) {
				InvGameItem itemInSlot = itemSlot.item;
				if (!itemSlot.Locked) {
					if (itemInSlot != null && itemInSlot.baseItem != null) {
						if (itemInSlot.baseItem == baseItem) {
							if (itemInSlot.data == data || data == -1) {
								count += itemInSlot.stackCount;
							}
						}
					}
				}
			}
        }

		return count;
	}

	public int Durability(string name, int data) {
		InvBaseItem baseItem = InvDatabase.FindByName(name);
		int durability = 0;

		foreach (ItemStorage itemStorage in storage) {
			foreach (ItemSlot itemSlot in itemStorage) {
				InvGameItem itemInSlot = itemSlot.item;
				if (!itemSlot.Locked) {
					if (itemInSlot != null && itemInSlot.baseItem != null) {
						if (itemInSlot.baseItem == baseItem) {
							if (itemInSlot.data == data || data == -1) {
								durability += itemInSlot.durability;
							}
						}
					}
				}
			}
        }

		return durability;
	}

	public int CurrentDurability(string name, int data) {
		InvBaseItem baseItem = InvDatabase.FindByName(name);
		int durability = 0;

		foreach (ItemStorage itemStorage in storage) {
			foreach (ItemSlot itemSlot in itemStorage) {
				InvGameItem itemInSlot = itemSlot.item;

				if (!itemSlot.Locked) {
					if (itemInSlot != null && itemInSlot.baseItem != null) {
						if (itemInSlot.baseItem == baseItem) {
							if (itemInSlot.data == data || data == -1) {
								durability += (itemInSlot.count - 1) % itemInSlot.durability + 1;
							}
						}
					}
				}
			}
        }

		return durability;
	}

	public float DurabilityFillAmount( string name, int data){
		InvBaseItem baseItem = InvDatabase.FindByName(name);
		float durability = 0;
		durability = (float)CurrentDurability(name,data)/(float)baseItem.durability;
		return durability;
	}

	public InvGameItem weapon {
		get {
			return equipment.GetItem(InvBaseItem.Slot.Weapon);
		}
    }

    public InvGameItem leftHand {
        get {
            return equipment.GetItem(InvBaseItem.Slot.LeftHand);
        }
    }

    public void Consume() {
        try {
            var item = weapon;
            if (item != null && item.baseItem.collectable) {
                if(item.count <= 1)
                    equipment.Unequip(InvBaseItem.Slot.Weapon);
                item.count--;
            }
        }catch(Exception){}
    }

	/// <summary>
	/// Consume (remove) count number of item name with data.
	// If data is -1, don't care about differing data values
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="data">Data.</param>
	/// <param name="count">Count.</param>
	public bool Consume(string name, int data = -1, int count = 1) {
		InvBaseItem baseItem = InvDatabase.FindByName(name);
		foreach (ItemStorage itemStorage in storage) {
			for (int i = 0; i < itemStorage.size; i++) {
				InvGameItem itemInSlot = itemStorage[i].item;
				if (itemInSlot != null) {
					if (itemInSlot.baseItem == baseItem) {
						if (itemInSlot.data == (byte)data || data == -1) {
							if (itemInSlot.count > count) {
								itemInSlot.count -= count;
								return true;
							} else {
								count -= itemInSlot.count;
								itemStorage[i].item = null;
								if (count == 0) {
									return true;
								}
							}
						}
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Check if consumption of count number of item name with data is possible.
	/// If data is -1, don't care about differing data values
	/// Does NOT consume.
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="data">Data.</param>
	/// <param name="count">Count.</param>
	public bool CanConsume(string name, int data, int count) {
		InvBaseItem baseItem = InvDatabase.FindByName(name);
		foreach (ItemStorage itemStorage in storage) {
			foreach (ItemSlot itemSlot in itemStorage) {
				InvGameItem itemInSlot = itemSlot.item;
				if (itemInSlot != null) {
					if (itemInSlot.baseItem == baseItem) {
						if (itemInSlot.data == (byte)data || data == -1) {
							count -= itemInSlot.count;
						}
					}
				}
			}
		}

		return count <= 0;
	}

    public void ConsumeLeftHand() {
        try {
            var item = equipment.GetItem(InvBaseItem.Slot.LeftHand);
            if (item != null && item.baseItem.collectable) {
                if (item.count <= 1)
                    equipment.Unequip(InvBaseItem.Slot.LeftHand);
                item.count--;
            }
        } catch (Exception) { }
    }

	/// <summary>
	/// Remove count number of item name with data.
	/// If data is -1, don't have one single data, remove everywhere
	/// Consumes the item
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="data">Data.</param>
	/// <param name="count">Count.</param>
	public void Remove(string name, int data, int count) {
		InvBaseItem baseItem = InvDatabase.FindByName(name);
		foreach (ItemStorage itemStorage in storage) {
			foreach (ItemSlot itemSlot in itemStorage) {
				InvGameItem itemInSlot = itemSlot.item;
				if (itemInSlot != null) {
					if (itemInSlot.baseItem == baseItem) {
						if (itemInSlot.data == (byte)data || data == -1) {
							int stackCount = itemInSlot.stackCount;
							if (stackCount > count) {
								itemInSlot.count -= itemInSlot.topStack + itemInSlot.durability * (count - 1);
								return;
							} else {
								count -= stackCount;
								itemSlot.item = null;
								if (count <= 0) {
									return;
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Determine whether this instance can remove count number of item name with data.
	/// If data is -1,  Consider all data values.
	/// Does NOT actually remove anything.
	/// </summary>
	/// <returns>True if count number of item name with data exists in collector.
	/// If count &lt;= 0, return true;</returns>
	/// <param name="name">Name.</param>
	/// <param name="data">Data.</param>
	/// <param name="count">Count.</param>
	public bool CanRemove(string name, int data, int count) {
		InvBaseItem baseItem = InvDatabase.FindByName(name);
		foreach (ItemStorage itemStorage in storage) {
			foreach (ItemSlot itemSlot in itemStorage) {
				InvGameItem itemInSlot = itemSlot.item;
				if (itemInSlot != null) {
					if (itemInSlot.baseItem == baseItem) {
						if (itemInSlot.data == (byte)data || data == -1) {
							count -= itemInSlot.stackCount;
							if (count <= 0) {
								return true;
							}
						}
					}
				}
			}
		}

		return count <= 0;
	}

	/// <summary>
	/// Determine whether count of item i can be removed
	/// Wont actually remove anything
	/// </summary>
	/// <param name="i">Item</param>
	public bool CanRemove(InvGameItem i) {
		int count = i.stackCount;
		foreach (ItemStorage itemStorage in storage) {
			foreach (ItemSlot itemSlot in itemStorage) {
				InvGameItem itemInSlot = itemSlot.item;
				if (itemInSlot != null) {
					if (itemInSlot.baseItemID == i.baseItemID) {
						if (itemInSlot.data == i.data) {
							count -= itemInSlot.stackCount;
							if (count <= 0) {
								return true;
							}
						}
					}
				}
			}
		}

		return count <= 0;
	}

	/// <summary>
	/// Collect the specified block, data, count.  Adds it to
	/// the first available inventory storage location.
	/// </summary>
	/// <param name="block">Block as chunk.Block</param>
	/// <param name="data">Data.</param>
	/// <param name="count">Count.</param>
	public bool Collect(Block block, int count) {
		return Collect( block.type.name, block.data, count);
	}

	public bool Collect(InvGameItem item) {
		return Collect(item.baseItem, item.data, item.count);
	}

	/// <summary>
	/// Collect the specified block, data, count.  Adds it to
	/// the first available inventory storage location.
	/// </summary>
	/// <param name="block">item name</param>
	/// <param name="data">Data.</param>
	/// <param name="count">Count.</param>
	///
	public bool Collect(string name, byte data, int count) {
		return Collect(InvDatabase.FindByName( name ), data, count);
	}

	public bool Collect(InvBaseItem baseItem, byte data, int count) {
        InvGameItem invItem;
        if (AddToExisting(baseItem, data, count, out invItem)) {
            if (OnCollect != null)
                OnCollect(invItem);
            return true;
		}

		// Can't add it to an item that already exists... so look for an empty slot

		// Look through all of the storage to see if something can hold the item

        if (AddToEmpty(baseItem, data, count, out invItem)) {
            if (OnCollect != null)
                OnCollect(invItem);
			return true;
		}
        // There's no where to put it, so don't collect it

		return false;
	}

	public bool CanCollect( Block block, int count)
	{
		return CanCollect( block.type.name, block.data, count );
	}

	public bool CanCollect( string name, byte data, int count)
	{
		return CanCollect( InvDatabase.FindByName( name ), data, count );
	}

	public bool CanCollect( InvGameItem item )
	{
		return CanCollect( item.baseItem, item.data, item.count );
	}

	public bool CanCollect( InvBaseItem baseItem, byte data, int count)
	{
		// Can't collect count items, if it's not possible to stack every
		// group of count in a stack

		foreach (ItemStorage itemStorage in storage) {
			foreach (ItemSlot itemSlot in itemStorage) {
				InvGameItem item = itemSlot.item;

				// If item is locked skip it
				if(itemSlot.Locked){
					continue;
				}
				if (item == null) {
					return true;
				}
				if(
					item != null && 
					item.baseItem == baseItem && 
					item.data == data &&
					(
						item.baseItem.alwaysCombine ||
						item.topStack % item.durability == 0 ||
						count % item.durability == 0
					)
				) {
					return true;
				}
			}
		}

		return false;
	}

	private bool AddToExisting(InvGameItem item, out InvGameItem invItem)
	{
		return AddToExisting(item.baseItem, item.data, item.count, out invItem);
	}

	private bool AddToExisting( string name, byte data, int count, out InvGameItem invItem)
	{
		return AddToExisting( InvDatabase.FindByName( name ), data, count, out invItem );
	}

	private bool AddToExisting(InvBaseItem baseItem, byte data, int count, out InvGameItem invItem)
	{
		// Look through all of the storage to add if there's a similar existing item
        // that can hold the extra addition
		foreach (ItemStorage itemStorage in storage) {
			foreach (ItemSlot itemSlot in itemStorage) {
				InvGameItem item = itemSlot.item;

				// If item locked skip it
				if(itemSlot.Locked){
					continue;
				}
				if(
					item != null && 
					item.baseItem == baseItem && 
					item.data == data
				) {
					if(
						item.baseItem.alwaysCombine ||
						item.topStack % item.durability == 0 ||
						count % item.durability == 0
					) {
						// Found one
						Debug.Log("AddToExisting block: " + name + "; Data: " + data + "; Count: " + count);
						item.count += count;
						invItem = item;
						return true;
					}
				}
			}
		}
        invItem = null;
		return false;
	}

	private bool AddToEmpty(InvGameItem item, out InvGameItem invItem)
	{
		return AddToEmpty(item.baseItem, item.data, item.count, out invItem);
	}

	private bool AddToEmpty(string name, byte data, int count, out InvGameItem invItem)
	{
		return AddToEmpty(InvDatabase.FindByName(name), data, count, out invItem);
	}

	private bool AddToEmpty(InvBaseItem baseItem, byte data, int count, out InvGameItem newItem)
	{
		// First, create an instance of the item for the player inventory
		newItem = InvDatabase.CreateItem(baseItem, data, count);
		if (newItem == null) {
			Debug.LogError("Tried to collect block " + name + " but it was not in item database");
			return false;
		}

		// Look through all of the storage to see if something can hold the item
		foreach (ItemStorage itemStorage in storage) {
			for(int i = 0; i < itemStorage.size; i++) {
				InvGameItem item = itemStorage[i].item;
					// If item is locked skip it
				if(itemStorage[i].Locked){
					continue;
				}
				if (item == null) {
					// Found one
					Debug.Log("AddToEmpty block: " + name + "; Data: " + data + "; Count: " + count + "; Index: " + i);
					itemStorage[i].item = newItem;
					return true;
				}
			}
		}
        newItem = null;
		return false;
	}

	/// <summary>
	/// Drops the loot.
	/// </summary>
	public void DropLoot(Vector3 currentBlock, InvBaseItem baseItem, byte data, int count, bool pickup) {
		string name = baseItem.name;

		GameObject loot = null;
		
		Debug.Log("Dropping loot: " + name + "; Data: " + data + "; Count: " + count);

		// First check if the baseItem has its own drops; if so, use it
		if(baseItem.loot != null) {

			try {
				// Rotate for doors and trapdoors
				BlockType type = BlockTypes.GetByName( name );
				if (type.shape == BlockType.Shape.Door) {
					data = RYBUtil.setFace(data, 2); // 0, 90, 180, or 270 degrees ccw
				}
			} catch(Exception){
			}//If block cant be found in BlockTypes it should still work here

			loot = Instantiate(baseItem.loot, currentBlock + new Vector3(0.5f, 0, 0.5f), transform.rotation) as GameObject;
			loot.BroadcastMessage("SetData", data, SendMessageOptions.DontRequireReceiver);

		// If not, just use a generic block loot and tell it what block and data to use
		} else {
			loot = Instantiate(drops, currentBlock, transform.rotation) as GameObject;

			Block block = new Block( BlockTypes.GetByName(name), data);
			loot.BroadcastMessage("SelectBlock", block);
		}
		loot.BroadcastMessage("SetCount", count);
		loot.BroadcastMessage("SetCountLabel", count, SendMessageOptions.DontRequireReceiver);
		loot.BroadcastMessage("SetPickup", pickup);
	}

	public void DropLoot(Vector3 currentBlock, InvGameItem item, bool pickup) {
		DropLoot(currentBlock, item.name, item.data, item.count, pickup);
	}

	public void DropLoot(Vector3i currentBlock, InvGameItem item, bool pickup) {
		DropLoot(currentBlock, item.name, item.data, item.count, pickup);
	}

	public void DropLoot(Vector3i currentBlock, string name, byte data, int count, bool pickup = true) {
		InvBaseItem baseItem = InvDatabase.FindByName( name );
		if (baseItem != null && baseItem.collectable) {
			Vector3 currPos = new Vector3(currentBlock.X, currentBlock.Y, currentBlock.Z);
            if (MasterDatabase.instance.terrain.world[currentBlock].IsSolid) {
				currPos = transform.parent.position - new Vector3(0.5f, 0, 0.5f);
			}

			DropLoot(currPos, baseItem, data, count, pickup);
		}
	}

	public void DropLoot(Vector3 currentBlock, string name, byte data, int count, bool pickup) {
		InvBaseItem baseItem = InvDatabase.FindByName( name );
		if (baseItem != null && baseItem.collectable) {
			Vector3 currPos = currentBlock;
			Vector3i v = new Vector3i(Mathf.FloorToInt(currentBlock.x), Mathf.FloorToInt(currentBlock.y), Mathf.FloorToInt(currentBlock.z));
            if (MasterDatabase.instance.terrain.world[v].IsSolid) {
				currPos = transform.parent.position - new Vector3(0.5f, 0, 0.5f);
			}

			DropLoot(currPos, baseItem, data, count, pickup);
		}
	}


	// ************************    Drop all inventory contents & INVENTORY MANAGEMENT ***********************************
	public void DropAll() {
		_DropAll();
		foreach(UIPlayerPanelSlot togPanel in playerPanelSlots){
			togPanel.OnLeftClick();
		}
		_DropAll();
	}
	void _DropAll() {
		foreach (ItemStorage itemStorage in storage) {
			foreach (ItemSlot itemSlot in itemStorage) {
				InvGameItem item = itemSlot.item;
				if (item != null && item.baseItem.name != "Dragon Heart") {
					Debug.Log("Dropping item with name: " + item.name);
					DropLoot(transform.parent.position, item, false);
					itemSlot.item = null;
				}
			}
		}
	}



	public void Convert(string fromName, int fromData, string toName, int toData) {
		foreach(ItemStorage itemStorage in this.storage) {
			itemStorage.Convert(fromName, fromData, toName, toData);
		}
	}
}

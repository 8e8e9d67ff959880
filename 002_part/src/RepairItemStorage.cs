/*
 * Stores slot contents as a StorageData object in terrain world data at a block position. LoadData
 * must run with that position first, and ItemChanged then writes each edit back there. Setting
 * start or tick saves immediately.
 */
using Blocksters.MathLib;
using Blocksters.Terrain;


using System;
using System.Collections.Generic;

using UnityEngine;

public class RepairItemStorage : ItemStorage
{
	[Serializable]
	public class StorageData {
		public List<LootItem> lootList;
		
		public DateTime start;
		public DateTime tick;
	}
	
	public TerrainLoader terrain;
	
	private Vector3i position;
	private StorageData data = new StorageData();
	
	private bool loading;
	
	public List<LootItem> lootList { get { return this.data.lootList; } }
	public DateTime start { get { return this.data.start; } set { this.data.start = value; Save(); } }
	public DateTime tick { get { return this.data.tick; } set { this.data.tick = value; Save(); } }
	
	public void LoadData(Vector3i position) {
		loading = true;
		
		Debug.Log(string.Format("Loading storage at position {0},{1},{2}", position.X, position.Y, position.Z));
		
		this.position = position;
		// The as cast yields null when the position holds nothing or a different type, and fresh
		// data replaces it.
		this.data = terrain.world.GetData(position) as StorageData;
		
		if (this.data == null) {
			this.data = new StorageData();
		}
		
		if (this.data.lootList == null) {
			this.data.lootList = new List<LootItem>();
		}
		
		int i = 0;
		foreach (LootItem loot in this.data.lootList) {
			// A count of 0 restores an empty slot, and slots beyond the list's length are cleared
			// below.
			if (loot.count == 0) {
				this[i++].item = null;
			} else {
				this[i++].item = InvDatabase.CreateItem(loot.name, loot.data, loot.count);
			}
		}
		
		while (i < size) {
			this[i++].item = null;
		}
		
		loading = false;
	}
	
	protected override void Load()
	{
		//Do Nothing
	}
	
	public void Save()
	{
		terrain.world.SetData(this.position, this.data);
	}
	
	protected override void ItemChanged(ItemSlot slot)
	{
		// Skips writes while LoadData fills the slots, which would otherwise save the data back as
		// it loads.
		if (loading) return;
	
		var item = slot.item;
		
		var loot = item == null ? new LootItem() { name = string.Empty } :
			new LootItem() {
				name = item.baseItem.name,
				count = item.count,
				data = item.data
			};
		
		// Pads the list so slot.Key is a valid index: a 3-entry list with size 8 grows to 8
		// entries before key 5 is written.
		while (this.data.lootList.Count < this.size) {
			this.data.lootList.Add(new LootItem() { name = string.Empty });
		}
		
		this.data.lootList[slot.Key] = loot;
		terrain.world.SetData(this.position, this.data);
	}
}

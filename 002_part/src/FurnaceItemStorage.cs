/*
 * Backs a furnace block: its slot contents, two timestamps and an output item are held in one
 * FurnaceData object stored in the world data at the block's position. LoadData must run first: it
 * sets the position, replaces furnaceData with the stored object or a new one, and fills the slots
 * while loading is set. After that, each setter of start, output and slotStart, and each slot
 * change, writes the same whole object back.
 */
using UnityEngine;
using System.Collections.Generic;

using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;

public class FurnaceItemStorage : ItemStorage {

    [System.Serializable]
    public class FurnaceData {
        /// <summary>
        /// Slot contents in slot order, where an entry with count zero stands for an empty slot.
        /// </summary>
        public List<LootItem> lootList;

        public System.DateTime start;

        /// <summary>
        /// A single item kept outside the slot list and exposed through the output property.
        /// </summary>
        public LootItem output;

        public System.DateTime slotStart;
    }

    public TerrainLoader terrain;

    private Vector3i position;

    private bool loading = false;

    FurnaceData furnaceData = new FurnaceData();

    /// <summary>
    /// Every assignment saves the whole FurnaceData immediately.
    /// </summary>
    public System.DateTime start {
        get { return furnaceData.start; }
        set {
            furnaceData.start = value;
            Save();
        }
    }

    public InvGameItem output {
        get {
            var lootItem = furnaceData.output;
            // Each read builds a new item from the stored LootItem, so changing the returned item
            // stores nothing unless it is assigned back.
            return InvDatabase.CreateItem(lootItem.name, lootItem.data, lootItem.count);
        }
        set {
            // Assigning null stores a default LootItem, whose count is 0.
            LootItem v = new LootItem();

            if (value != null) {
                v = new LootItem() {
                    name = value.baseItem.name,
                    count = value.count,
                    data = value.data,
                };
            }

            furnaceData.output = v;
            Save();
        }
    }


    public System.DateTime slotStart {
        get { return furnaceData.slotStart; }
        set {
            furnaceData.slotStart = value;
            Save();
        }
    }

    /// <summary>
    /// Returns the live list, which is null until LoadData assigns one.
    /// </summary>
    public List<LootItem> lootList {
        get { return furnaceData.lootList; }
    }

    public void LoadData(Vector3i position) {
        loading = true;

        Debug.Log(string.Format("Loading storage at position {0},{1},{2}", position.X, position.Y, position.Z));

        this.position = position;

        // The as cast gives null when nothing is stored or the stored object is of another type,
        // and a fresh FurnaceData is used in that case.
        furnaceData = terrain.world.GetData(position) as FurnaceData;

        if (furnaceData == null) {
            furnaceData = new FurnaceData();
        }

        // A stored object may carry no list, so one is created before the slot loop reads it.
        if (furnaceData.lootList == null) {
            furnaceData.lootList = new List<LootItem>();
        }

        int i = 0;
        foreach (LootItem p in furnaceData.lootList) {
            if (p.count == 0) {
                this[i++].item = null;
            } else {
                this[i++].item = InvDatabase.CreateItem(p.name, p.data, p.count);
            }
        }

        // Clears slots beyond the stored list so that contents from an earlier load do not remain.
        while (i < size) {
            this[i++].item = null;
        }

        loading = false;
    }



    protected override void Load() {


    }

    /// <summary>
    /// Writes to the position set by LoadData, and it stores the whole object, not only the field
    /// that changed.
    /// </summary>
    public void Save() {

        terrain.world.SetData(position, furnaceData);
    }

    protected override void ItemChanged(ItemSlot slot) {



        // Slot assignments made during LoadData come through here, and this guard keeps them from
        // saving.
        if (loading) return;

        InvGameItem item = slot.item;

        LootItem ip;
        if (item == null) {
            ip = new LootItem() {
                name = string.Empty
            };
        } else {
            ip = new LootItem() {
                name = item.baseItem.name,
                count = item.count,
                data = item.data
            };
        }

        // Grows the list with empty entries so slot.Key is a valid index.
        while (furnaceData.lootList.Count < size) {
            furnaceData.lootList.Add(new LootItem() {
                name = string.Empty
            });
        }

        furnaceData.lootList[slot.Key] = ip;

        terrain.world.SetData(position, furnaceData);
    }



}

/*
 * Mirrors a list of LootItem kept in the world data at one block position into this storage's
 * slots, and writes the list back whenever a slot changes. LoadData must run first: it records the
 * position, fetches the list and fills the slots while the loading flag keeps ItemChanged from
 * writing back. ItemChanged then pads the list to the slot count, replaces the entry at the slot's
 * key and stores the whole list again.
 */
using UnityEngine;
using System.Collections.Generic;

using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;

public class BlockItemStorage : ItemStorage {

    public TerrainLoader terrain;

    private Vector3i position;

    private bool loading = false;

    private List<LootItem> lootList = new List<LootItem>();

    public void LoadData(Vector3i position) {

        loading = true;

        Debug.Log (string.Format ("Loading storage at position {0},{1},{2}", position.X, position.Y, position.Z));

        this.position = position;

        // The as cast yields null when nothing is stored there or the stored object is not a list,
        // and that case is treated as an empty list.
        lootList = terrain.world.GetData(position) as List<LootItem>;

        if(lootList == null) {
            lootList = new List<LootItem>();
        }

        int i = 0;
        // List index i maps to slot i, and entries with count zero become empty slots.
        foreach(LootItem p in lootList) {
            if(p.count == 0) {
                this [i++].item = null;
            } else {
                this [i++].item = InvDatabase.CreateItem(p.name, p.data, p.count);
            }

        }
        // Clears every slot past the end of the list so nothing from an earlier load stays behind.
        while(i < size) {
            this [i++].item = null;
        }

        loading = false;

    }



    protected override void Load() {

        // Chests are loaded directly when opened!

    }



    protected override void ItemChanged(ItemSlot slot) {

        if(loading) return;

        InvGameItem item = slot.item;

        LootItem ip;
        if(item == null) {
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
        // Padding keeps the key in range: a stored list of 2 entries with size 9 grows to 9 before
        // key 5 is assigned.
        while(lootList.Count < size) {
            lootList.Add(new LootItem() {
                    name = string.Empty
                });
        }
        lootList[slot.Key] = ip;
        // The whole list is stored again on every change, not just the changed entry.
        terrain.world.SetData(position, lootList);
    }

}

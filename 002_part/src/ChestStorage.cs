/*
 * Keeps a chest's slots in sync with the chest content that the world stores at one position, and
 * moves items from older key-value storage into it. LoadChest sets the position, fetches the list
 * and runs loadLegacyChest. That pass fills empty entries and then appends new ones up to the slot
 * count, taking items from the legacy chest keys in PlayerPrefs first and then from the legacy
 * inventory keys in CharPrefs. It deletes each migrated slot's keys as it goes. If anything moved,
 * the list is saved, and the slots are then filled while the loading flag suppresses write-back.
 * ItemChanged writes the full list back after each slot change.
 */
using UnityEngine;
using System.Collections.Generic;

using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;
using Blocksters.Performance;

public class ChestStorage : ItemStorage {

    public TerrainLoader terrain;
    /// <summary>
    /// Legacy inventory keys take the form prefix_name_i, prefix_count_i and prefix_data_i. The
    /// scan runs from legacyInvStart up to but not including legacyInvSlots, so slots 29 to 43 with
    /// the defaults.
    /// </summary>
    public string legacyInvName = "Inventory";
    public int legacyInvSlots = 44;
    public int legacyInvStart = 29;
    public string legacyChestName;
    public int legacyChestSlots;


    private Vector3i position;
    private bool loading;
    private List<LootItem> lootList = new List<LootItem>();

    // Legacy Code to convert old Chest-Inventory to new one

    private void RemoveLegacyChestItem(string name, int index) {
        // Removes all three keys of one legacy chest slot.
        PlayerPrefs.DeleteKey(name + "_name_" + index);
        PlayerPrefs.DeleteKey(name + "_count_" + index);
        PlayerPrefs.DeleteKey(name + "_data_" + index);
    }

    /// <summary>
    /// Scans from index up to but not including lastSlot and returns the first slot with a positive
    /// count. It leaves index pointing at that slot, so the caller deletes that slot's keys, and
    /// the next call reads count 0 there and moves on. When nothing remains it returns a default
    /// LootItem whose count is 0.
    /// </summary>
    private LootItem GetItemFromLegacyChest(string name, ref int index, int lastSlot) {
        while(index < lastSlot) {
            string iname = PlayerPrefs.GetString(name + "_name_" + index, null);
            int count = PlayerPrefs.GetInt(name + "_count_" + index, 0);
            // The stored int is cast to byte, so only its low eight bits survive.
            byte data = (byte)PlayerPrefs.GetInt(name + "_data_" + index, 0);
            if(count > 0) {
                return new LootItem() {
                        name = iname,
                        data = data,
                        count = count
                    };
            }
            index++;
        }
        return new LootItem();
    }

    private void RemoveLegacyInv(string name, int index) {

        CharPrefs.Current().DeleteKey(name + "_name_" + index);
        CharPrefs.Current().DeleteKey(name + "_count_" + index);
        CharPrefs.Current().DeleteKey(name + "_data_" + index);
    }

    /// <summary>
    /// The same scan as for the legacy chest, but it reads from CharPrefs.Current() instead of
    /// PlayerPrefs.
    /// </summary>
    private LootItem GetItemFromLegacyInv(string name, ref int index, int lastSlot) {
        while(index < lastSlot) {
            string iname = CharPrefs.Current().GetString(name + "_name_" + index, null);
            int count = CharPrefs.Current().GetInt(name + "_count_" + index, 0);
            byte data = (byte)CharPrefs.Current().GetInt(name + "_data_" + index, 0);
            if(count > 0) {
                return new LootItem() {
                        name = iname,
                        data = data,
                        count = count
                    };
            }
            index++;
        }
        return new LootItem();
    }

    bool loadLegacyChest(List<LootItem> current) {
        // Worlds in Custom mode never migrate, so the list is left untouched.
        if(TerrainLoader.Mode == WorldMode.Custom) {
            return false;
        }
        // found reports whether any item was moved, and LoadChest uses it to decide whether to
        // save.
        bool found = false;
        int cind = 0;
        int iind = this.legacyInvStart;
        // First pass: each entry with count zero is filled in place, from the chest keys if any
        // remain and otherwise from the inventory keys.
        for(int i = 0; i < current.Count; i++) {
            LootItem p = current[i];
            if(p.count == 0) {
                p = GetItemFromLegacyChest(legacyChestName, ref cind, legacyChestSlots);
                if(p.count > 0) {
                    found = true;
                    RemoveLegacyChestItem(legacyChestName, cind);
                    current[i] = p;
                } else {
                    p = GetItemFromLegacyInv(legacyInvName, ref iind, legacyInvSlots);
                    if(p.count > 0) {
                        found = true;
                        RemoveLegacyInv(legacyInvName, iind);
                        current[i] = p;
                    } else {

                        // Both sources are exhausted, so the method stops early, and the append
                        // pass below is skipped too.
                        return found;
                    }
                }
            }
        }
        // Second pass: appends migrated items until the list reaches the storage size, again
        // trying chest keys before inventory keys.
        for(int i = current.Count; i < this.size; i++) {
            LootItem p = GetItemFromLegacyChest(legacyChestName, ref cind, legacyChestSlots);
            if(p.count > 0) {
                found = true;
                RemoveLegacyChestItem(legacyChestName, cind);
                current.Add(p);
            } else {
                p = GetItemFromLegacyInv(legacyInvName, ref iind, legacyInvSlots);
                if(p.count > 0) {
                    found = true;
                    RemoveLegacyInv(legacyInvName, iind);
                    current.Add(p);
                } else {
                    return found;
                }
            }
        }

        return found;
    }

    public void LoadChest(Vector3i position) {


        loading = true;

        Debug.Log (string.Format ("Loading chest at position {0},{1},{2}", position.X, position.Y, position.Z));

        this.position = position;

        lootList = terrain.world.GetChestContent(position);

        // The content is written back only when migration changed the list.
        if(loadLegacyChest(lootList)) {
            terrain.world.SetChestContent(position, lootList);
        }

        int i = 0;
        // List index i fills slot i, and entries with count zero leave the slot empty.
        foreach(LootItem p in lootList) {
            if(p.count == 0) {
                this [i++].item = null;
            } else {
                this [i++].item = InvDatabase.CreateItem(p.name, p.data, p.count);
            }

        }
        // Clears the slots past the end of the list so a previously opened chest's items do not
        // linger.
        while(i < size) {
            this [i++].item = null;
        }

        loading = false;

    }



    protected override void Load() {

        // Chests are loaded directly when opened!

    }



    protected override void ItemChanged(ItemSlot slot) {

        // Slots set by LoadChest also reach here, and this guard stops them from writing back
        // mid-load.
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
        // Pads with empty entries so that slot.Key indexes a valid element.
        while(lootList.Count < size) {
            lootList.Add(new LootItem() {
                    name = string.Empty
                });
        }
        lootList[slot.Key] = ip;
        // Stores the entire list at the chest's position on every slot change.
        terrain.world.SetChestContent(position, lootList);
    }



}

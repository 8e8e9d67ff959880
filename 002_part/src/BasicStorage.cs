/*
 * An ItemStorage whose load and item-change hooks both do nothing.
 */
using UnityEngine;

public class BasicStorage : ItemStorage {

    protected override void Load() {

    }

    protected override void ItemChanged(ItemSlot slot) {

    }


}

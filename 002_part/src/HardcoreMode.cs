/*
 * In hardcore worlds, grants a one-time gift on a character's first start and offers a reset that
 * deletes the loaded world and the character's preferences. In any other mode the component
 * disables itself.
 */
using UnityEngine;
using Blocksters.Terrain.chunk;

public class HardcoreMode : MonoBehaviour 
{
    WorldManager worldManager;
    InventoryCollector inventory;
    bool justStarted = true;
	
    void Start () 
    {
        if (TerrainLoader.Mode != WorldMode.Hardcore)
        {
            enabled = false;
            return;
        }

        justStarted = CharPrefs.Current().GetInt("JustStarted", 1) == 1;

        inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<InventoryCollector>();
        worldManager = GameObject.FindGameObjectWithTag("Terrain").GetComponent<WorldManager>();

        if (justStarted)
        {
            justStarted = false;
            inventory.Collect("Dragon Heart", 0, 9);
            // Writing 0 back makes later starts skip the gift.
            CharPrefs.Current().SetInt("JustStarted", justStarted ? 1 : 0);
        }

    }

    public void HardcoreReset()
    {
        // Needs Start to have run in hardcore mode, which is where worldManager is set.
        worldManager.Delete(WorldManager.loadedWorldName);
        CharPrefs.Current().Reset();
    }
}

/*
 * Loads and periodically saves the player's session state. Start reads the autosave interval from
 * PlayerPrefs, loads day start and tilt calibration at the end of the first frame, and starts a
 * loop that broadcasts SaveCharacterData every saveEvery seconds while autoSave is on. Saving
 * writes tilt calibration and diamonds to PlayerPrefs, asks terrain, plants, experience, stats,
 * time, spawner and quests to save themselves, then flushes CharPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Blocksters.Terrain.chunk;
using UnityEngine;
using Object = UnityEngine.Object;

public class PlayerStateSave : MonoBehaviour 
{
    public Transform player;
    public TouchLook[] touchLook;
    public TerrainLoader terrain;
    public StatsCollector stats;
    public DayTimeManager time;
    public GameSettings settings;
    public Inventory inventory;
    public TerrainAwareSpawner playerSpawner;
    public QuestManager quest;
    public bool autoSave = true;
    public float saveEvery = 300;

    private Vector3 pos;

    void Start () 
    {
        // A stored interval overrides the inspector value.
        saveEvery = PlayerPrefs.GetFloat("Save Every", saveEvery);
        StartCoroutine(Load());
        StartCoroutine(AutoSave());
    }

    IEnumerator Load ()
    {
        yield return new WaitForEndOfFrame();
        LoadCharacterData();
    }

    public void StopCoroutines()
    {
        // Stops both the pending load and the autosave loop.
        StopAllCoroutines();
    }

    private IEnumerator AutoSave()
    {
        while(true)
        {
            yield return new WaitForSeconds(saveEvery);

			if(autoSave)
			{
				Debug.Log("Saving character data");

                // Uses BroadcastMessage, so every component on this object or its children that
                // has SaveCharacterData is called.
                BroadcastMessage("SaveCharacterData");

				CharPrefs.Current().Save();
			}
        }
    }

    public void SaveCharacterData()
    {
        //Save character and inventory data into PlayerPrefs
        GameObject player = GameObject.FindWithTag("Player");
        var xp = player.GetComponent<Experience>();

        var touchControl = player.GetComponent<TouchControl>();
        PlayerPrefs.SetFloat("Tilt Calibrate X", touchControl.tilt.calibrate.x);
        PlayerPrefs.SetFloat("Tilt Calibrate Y", touchControl.tilt.calibrate.y);
        PlayerPrefs.SetFloat("Tilt Calibrate Z", touchControl.tilt.calibrate.z);
        PlayerPrefs.SetInt("Save Diamond", DiamondManager.value);

        GrowingPlant.SaveData();
        terrain.Save();
        xp.Save();
        stats.Save();
        SaveTime();
        playerSpawner.SaveLastPos();
        // Quests are saved only when a QuestManager instance exists; the quest field is not used
        // here.
        if (QuestManager.instance != null)
        {
            QuestManager.instance.Save();
        }

		//notification "saved" at bottom left of display
		Notify.Notification(T.UI("Saving..."), Color.green, 2);
		CharPrefs.Current().Save();
		Debug.Log("Saved Succesfully");
    }

    public void LoadCharacterData()
    {
        //Load character and inventory data from PlayerPrefs
        LoadTime();
        GameObject player = GameObject.FindWithTag("Player");

        var touchControl = player.GetComponent<TouchControl>();
        // Each missing calibration axis defaults to zero.
        touchControl.tilt.calibrate.x = PlayerPrefs.GetFloat("Tilt Calibrate X", 0.0f);
        touchControl.tilt.calibrate.y = PlayerPrefs.GetFloat("Tilt Calibrate Y", 0.0f);
        touchControl.tilt.calibrate.z = PlayerPrefs.GetFloat("Tilt Calibrate Z", 0.0f);

		Notify.Notification(T.UI("Load Successful"), Color.green, 2);
		Debug.Log("Load Succesfull");
    }

    public void DeleteCharacterData()
    {
        // Only logs; no data is removed.
        Debug.Log("Attempted to delete character data", gameObject);
    }

    public void LoadTime()
    {
        IWorldPersistence comp = terrain.world.persistence;
        // Any exception while loading time.dat is caught, and dayStart keeps its current value.
        try
		{
            time.dayStart = comp.LoadFloat("time.dat");
        } catch (Exception)
    	{
        }   
    }

    public void SaveTime()
    {
        IWorldPersistence comp = terrain.world.persistence;
        // Saves the current time, which LoadTime later reads back into dayStart.
        comp.Save("time.dat", time.time);
    }
}

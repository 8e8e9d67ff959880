/*
 * Two quest nodes act on mob spawning. One spawns a single mob of a type named in XML in front of
 * the player. The other switches the mob manager's general spawning on or off.
 */
using System;
using UnityEngine;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;

public class QuestSpawn : QuestOptionNode
{
    private MOBTypes mobId;
    private float distance;

    public QuestSpawn(QuestXml.Spawn spawnXml)
    {
        mobId = Helper.ParseEnum<MOBTypes>(spawnXml.mob);
        distance = spawnXml.distance;
    }

    public override void Activate()
    {
        QuestManager manager = QuestManager.instance;
        MOBManagement mobManager = manager.mobManager;
        Transform player = manager.player;

        // The spawn point lies distance units along the player's facing, and the mob's yaw is the
        // player's yaw negated.
        Vector3 spawnPos = player.position + player.forward * distance;
        Vector3 playerRot = player.rotation.eulerAngles;
        mobManager.ForceSpawn(Helper.Convert(spawnPos), mobId, 
                              64, null, Quaternion.Euler(new Vector3(0, -playerRot.y, 0)));

        Debug.Log("QUEST SPAWN: " + mobId.ToString());
    }
}

public class QuestSpawnMobs : QuestOptionNode
{
    private bool spawn;

    public QuestSpawnMobs(QuestXml.SpawnMobs clearXml)
        : base(clearXml)
    {
        spawn = clearXml.value;
    }

    public override void Activate()
    {
        MOBManagement mobManager = QuestManager.instance.mobManager;
        mobManager.spawnMobs = spawn;
        Debug.Log("QUEST SPAWN MOBS: " + spawn.ToString());
    }
}

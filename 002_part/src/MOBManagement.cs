using UnityEngine;
using System.Collections;
using System.Text;
using Blocksters.Terrain;
using chunk = Blocksters.Terrain.chunk;
using Blocksters.MathLib;

public partial class MOBManagement : MonoBehaviour
{
    public TerrainLoader terrainLoader;
    public WorldManager manager;
    public DayTimeManager timeManager;
    public GameObject summonEffect;
    public Transform player;

    public GameObject damageBarPrefab;
    public GameObject poisonDamagePrefab;
    public GameObject fireDamagePrefab;
    public GameObject darkDamagePrefab;
    public GameObject iceDamagePrefab;
    public GameObject lightingDamagePrefab;
    public GameObject magicDamagePrefab;
    public MobSpec[] mobs;

    public int maxSpawnDistance = 32;
    public int minSpawnDistance = 10;
    public int maxMobs = 20;
    public bool spawnMobs = true;
    private StringBuilder resourceName=new StringBuilder(64);

    void Start()
	{
		StartCoroutine(SpawnMobs());
	}

    public void ClearMobs()
    {
        Helper.DestroyChildren(gameObject,false);
    }

    void CleanMobs()
    {
        foreach (MobSpec mob in mobs)
            mob.count = 0;

        for (int i = 0; i < transform.childCount; i++)
        {
		    Transform child = transform.GetChild(i);
            if (child == null)
                continue;

            if ((child.position - player.position).sqrMagnitude > 60 * 60)
            {
                Destroy(child.gameObject);
                continue;
            }

            Health ent = child.GetComponent<Health>();
            if (ent != null)
            {
                mobs[ent.mobID].count++;
            }
        }
    }

    UnityEngine.Color32 toRGB(chunk.BlockLight light)
    {
        Color sun = timeManager.realSun;
        return new Color32((byte)Mathf.Clamp((light.R + sun.r * light.S) * 16, 0, 255), (byte)Mathf.Clamp((light.G + sun.g * light.S) * 16, 0, 255), (byte)Mathf.Clamp((light.B + sun.b * light.S) * 16, 0, 255), 255);
    }

    IEnumerator SpawnMobs()
    {
        for (; ; )
        {
            yield return new WaitForSeconds(3);
            CleanMobs();
        }
    }

    bool InRange(float min, float max, float value)
    {
        if (min <= max)
            return (min <= value) && (value <= max);
        else
            return (value <= min) || (value >= max);

    }

    public bool InRange(Color32 minLight, Color32 maxLight, Color32 light)
    {
        return InRange(minLight.r, maxLight.r, light.r) &&
               InRange(minLight.g, maxLight.g, light.g) &&
               InRange(minLight.b, maxLight.b, light.b);
    }

    IEnumerator Spawn(chunk.MOBTypes mobId, Vector3i position, System.Action<GameObject> mobFunc, Quaternion rotation)
    {
        if (transform.childCount >= maxMobs)
            yield break;

        MobSpec mob = mobs[(int)mobId];
        mob.count++;   

        Vector3 mobPosition = new Vector3(position.X, position.Y, position.Z) + mob.spawnOffset;
        resourceName.Length = 0;
        resourceName.Append(mob.resource.ToString());
        resourceName.Append('/');
        resourceName.Append(System.Enum.GetName(typeof(chunk.MOBTypes), mobId));
        ResourceRequest resourceLoading = Resources.LoadAsync(resourceName.ToString());
        yield return resourceLoading;
        while (Inventory.isPaused)
            yield return new WaitForEndOfFrame();

        GameObject sumgo = (GameObject)Instantiate(summonEffect, mobPosition, Quaternion.identity);
        if (sumgo != null)
            sumgo.transform.parent = transform;
        else
            yield break;


        yield return StartCoroutine(Helper.WaitForSecondsWithPause(1));
        GameObject monster;
        if (sumgo != null)
        {
            Debug.Log(string.Format("Spawning {0}",mobId),this);
            monster = (GameObject)Instantiate(resourceLoading.asset, mobPosition, rotation);
        
            if (monster != null)
            {
                monster.transform.parent = transform;

                Health m_health = monster.GetComponent<Health>();
                m_health.setID((byte)mobId);
            }
            else
            {
                if (sumgo != null)
                    Destroy(sumgo);
                yield break;
            }

        }
        else
            yield break;

        yield return StartCoroutine(Helper.WaitForSecondsWithPause(1));
        if (sumgo != null)
            sumgo.SetActive(true);
        else
            yield break;

        yield return StartCoroutine(Helper.WaitForSecondsWithPause(0.1f));

        if(monster!=null)
        {
            monster.SetActive(true);
            if (mobFunc != null)
                mobFunc(monster);

        }

    }

    public void TrySpawn(Vector3i spawnerPos, chunk.MOBTypes mobId, int spawnerDistance = -1, System.Action<GameObject> mobFunc = null)
    {
        #if !PWE
        if (TerrainLoader.Mode == chunk.WorldMode.Coop && !GameSettings.enableCreatures||!spawnMobs)
            return;
        #endif
        if (transform.childCount >= maxMobs)
            return;


        MobSpec mob = mobs[(int)mobId];

        if (mob.count >= mob.maxCount)
            return;

        int maxDist = maxSpawnDistance * maxSpawnDistance;
        int minDist = minSpawnDistance * minSpawnDistance;
        float playerDist = (player.position-new Vector3(spawnerPos.X,spawnerPos.Y,spawnerPos.Z)).sqrMagnitude;
        if (playerDist > maxDist)
            return;
        if (playerDist < minDist)
            return;

        Vector3i spawnPos = new Vector3i();

        if (spawnerDistance == -1)
            spawnerDistance = mob.spawnerDistance;

        switch (mob.spawnStrategy)
        {
            case SpawnStrategy.Aquatic:
                if (!findAquaticPosition(spawnerPos, spawnerDistance, out spawnPos))
                    return;
                break;
            case SpawnStrategy.Terrestrial:
                if (!findTerrestrialPosition(spawnerPos, spawnerDistance, out spawnPos))
                    return;
                break;
            case SpawnStrategy.WaterSurface:
                if (!findWaterSurfacePosition(spawnerPos, spawnerDistance, out spawnPos))
                    return;
                break;
        }

        chunk.Block block = terrainLoader.world[spawnPos];

        if (!InRange(mob.MinLight, mob.MaxLight, toRGB(block.light)))
            return;

        StartCoroutine(Spawn(mobId, spawnPos, mobFunc, Quaternion.Euler(new Vector3(0, Random.Range(0f, 360f), 0))));
    }

    public void ForceSpawn(Vector3i spawnerPos, chunk.MOBTypes mobId, int spawnerDistance = -1, System.Action<GameObject> mobFunc = null, Quaternion rotation = default(Quaternion))
	{
        MobSpec mob = mobs[(int)mobId];

        Vector3i spawnPos = new Vector3i();

        if (spawnerDistance == -1)
            spawnerDistance = mob.spawnerDistance;

        switch (mob.spawnStrategy)
        {
            case SpawnStrategy.Aquatic:
                if (!findAquaticPosition(spawnerPos, spawnerDistance, out spawnPos))
                    return;
                break;
            case SpawnStrategy.Terrestrial:
                if (!findTerrestrialPosition(spawnerPos, spawnerDistance, out spawnPos))
                    return;
                break;
            case SpawnStrategy.WaterSurface:
                if (!findWaterSurfacePosition(spawnerPos, spawnerDistance, out spawnPos))
                    return;
                break;
        }

        StartCoroutine(Spawn(mobId, spawnPos, mobFunc,rotation));
    }

    public Vector3i FindSpawnPosition(Vector3i spawnerPos, chunk.MOBTypes mobId, int spawnerDistance = -1)
    {
        MobSpec mob = mobs[(int)mobId];

        Vector3i spawnPos = new Vector3i();

        if (spawnerDistance == -1)
            spawnerDistance = mob.spawnerDistance;

        switch (mob.spawnStrategy)
        {
            case SpawnStrategy.Aquatic:
                findAquaticPosition(spawnerPos, spawnerDistance, out spawnPos);
                break;
            case SpawnStrategy.Terrestrial:
                findTerrestrialPosition(spawnerPos, spawnerDistance, out spawnPos);
                break;
            case SpawnStrategy.WaterSurface:
                findWaterSurfacePosition(spawnerPos, spawnerDistance, out spawnPos);
                break;
        }
        return spawnPos;
    }

    public GameObject closest(Vector3 position, System.Predicate<GameObject> predicate)
    {
        GameObject best = null;
        float bestDist = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child == null)
                continue;

            Health h = child.GetComponent<Health>();
            if (h != null && h.IsDead())
                continue;

            float dist = (child.transform.position - position).sqrMagnitude;
            if (dist < bestDist || best == null)
            {
                if (!predicate(child.gameObject))
                    continue;
                best = child.gameObject;
                bestDist = dist;
            }

        }
        return best;
    }

    public void MaxMobsCount(int count)
    {
        maxMobs = count;
    }

    #region data structures

    public enum ResourceType : byte
    {
        MobsPrefabs,
        BossPrefabs,
        NPCPrefabs,
        PetPrefabs

    }
    public enum SpawnStrategy : byte
    {
        Terrestrial,
        WaterSurface,
        Aquatic
    }

    [System.Serializable]
    public class MobSpec
    {
        public ResourceType resource;
        public int spawnerDistance = 5;
        public SpawnStrategy spawnStrategy;
        public Vector3 spawnOffset = new Vector3(0.5f, 2.5f, 0.5f);
        public Color32 MinLight = new Color32(0, 0, 0, 255);
        public Color32 MaxLight = new Color32(255, 255, 255, 255);
        public float MinDist2ToOrigin;
        public int maxCount=3;
        internal int count=0;

    }
    #endregion



}

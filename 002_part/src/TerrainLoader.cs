/*
 * Streams terrain around the player. SetGenerator picks a chunk generator from the saved world's
 * seed and version (or a default seed), builds a PriorityWorld and subscribes to its load and drop
 * events. Those events may arrive off the main thread, so each handler packs its scene work into a
 * job for the FGWorker, keyed by chunk origin. The job runs later on the main thread. Chunk
 * objects come from a small pool of ChunkLoaders held in chunksGO and are tracked in chunkMap.
 * Update asks the world to follow the player once they have moved far enough. LoadWorld tears all
 * of this down and builds it again for another save.
 */
using System.Collections.Generic;
using UnityEngine;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.generator;
using Blocksters.Terrain.renderer;
using Blocksters.MathLib;
using Blocksters.Terrain;

[RequireComponent(typeof(FGWorker))]
public class TerrainLoader : MonoBehaviour {
    /// <summary>
    /// Raised from the main-thread job after every chunk load, with the chunk origin, whether or
    /// not the chunk got a mesh.
    /// </summary>
    public delegate void ChunkLoaded(int cx, int cy, int cz);
    public event ChunkLoaded chunkLoaded;
	public string Seed; 
	public Transform player;
	public IWorld world;
	public IWorldPersistence persistence;
    public static IWorldPersistence GlobalPersistence = null;
		
	public WorldManager manager;
	public ChunkLoader chunkPrefab;
    public IChunkGenerator generator;
    public StructureLoader structureLoader;
    public GameObject mobManager;
    public int horDistance = 60;
    public int verDistance = 60;

    public void ApplyHorDistance(int horDist)
    {
        horDistance = horDist;
        SetVisibleRadius();
    }

    public void ApplyVerDistance(int verDist)
    {
        verDistance = verDist;
        SetVisibleRadius();
    }

    /// <summary>
    /// The outer radii are 16 larger on every axis, so the defaults give (60,60,60) and (76,76,76).
    /// </summary>
    public void SetVisibleRadius()
    {
        if(world != null)
        {
            world.SetVisibleRadii(
                new Vector3i(horDistance, verDistance, horDistance),
                new Vector3i(horDistance + 16, verDistance + 16, horDistance + 16));
        }
    }
    
	/// <summary>
	/// Inactive ChunkLoaders kept for reuse; chunkMap holds the active ones by chunk origin, and
	/// both are only touched from FGWorker jobs or main-thread methods.
	/// </summary>
	Stack<ChunkLoader> chunksGO = new Stack<ChunkLoader>();
	Dictionary<Blocksters.MathLib.Vector3i, ChunkLoader> chunkMap = new Dictionary<Blocksters.MathLib.Vector3i, ChunkLoader>(new Vector3iEqualityComparer());

    IChunkRenderer ChunkRenderer = new ChunkRendererRLE3();

	[HideInInspector]
	private FGWorker fgworker;

	// Changes whenever LoadWorld replaces the world; load jobs queued for an earlier world skip
	// their scene work.
	private volatile int worldGeneration = 0;

    /// <summary>
    /// Runs through the normal queue; a later job for the same origin replaces this one if it has
    /// not run yet.
    /// </summary>
    public void OnChunkDropped(Chunk chunk)
    {
		Vector3i key = chunk.Origin;
		fgworker.submit(key, () => 
			{
			ChunkLoader chunkLoader = null;
			if(chunkMap.TryGetValue(key, out chunkLoader)) {
				// move to 0
				GameObject chunkGo = chunkLoader.gameObject;
				chunkGo.active = false;
				chunkGo.name = "Chunk";
				
				// recycle
				chunkLoader.Clear();
                // Keeps at most four pooled loaders here; beyond that the dropped object is
                // destroyed.
                if (chunksGO.Count > 3)
                {
                    GameObject.Destroy(chunkGo);
                }
                else
                {
                    chunksGO.Push(chunkLoader);
                }
 				
				chunkMap.Remove(key);
			}
            // The mob manager hears about the drop even if no scene object existed for the chunk.
            if(mobManager != null)
            {
                mobManager.BroadcastMessage("OnChunkDropped", chunk, SendMessageOptions.DontRequireReceiver);
            }
		});
    }

    public void OnChunkLoaded(Chunk chunk, int priority)
    {
		Vector3i key = chunk.Origin;
		string chunkName = "Chunk " + key.ToString();
		// The mesh is built on the calling thread; only the scene changes wait for the main
		// thread.
		MeshParams chunkMesh = ChunkRenderer.Render(chunk);

        int generation = worldGeneration;
        FGWorker.Job job = () =>
        {
            if (generation != worldGeneration)
            {
                return;
            }
            ChunkLoader chunkLoader = null;
            // Cases: already shown and now empty, so it is recycled; not shown and has a mesh, so
            // it takes a pooled loader or a new instance; shown and has a mesh, so the same loader
            // is reloaded below.
            if (chunkMap.TryGetValue(key, out chunkLoader))
            {
                if (chunkMesh == null)
                {
                    Debug.Log("This should be rare " + key.ToString());
                    // move to 0
                    GameObject chunkGo = chunkLoader.gameObject;
                    chunkGo.SetActive(false);

                    // recycle
                    chunkLoader.Clear();
                    chunksGO.Push(chunkLoader);

                    chunkMap.Remove(key);
                }
            }
            else if (chunkMesh != null)
            {
                if (chunksGO.Count > 0)
                {
                    chunkLoader = chunksGO.Pop();
                    chunkLoader.gameObject.name = chunkName;
                }
                else
                {
                    chunkLoader = (ChunkLoader)Instantiate(chunkPrefab);
                    chunkLoader.gameObject.name = chunkName;
                    chunkLoader.transform.parent = this.transform;
                }
            }

            if (chunkMesh != null)
            {
                chunkLoader.Load(key.X, key.Y, key.Z, chunk, chunkMesh);
                chunkLoader.gameObject.SetActive(true);

				chunkMap[key] = chunkLoader;
            }
            if(chunkLoaded != null)
            {
                chunkLoaded(key.X, key.Y, key.Z);
            }
        };

        // Priorities above 5 jump to the front of the worker queue; others wait at the back.
        if (priority > 5)
        {
            fgworker.submitHi(key, job);
        }
        else
        {
            fgworker.submit(key, job);
        }
    }

	Vector3i lastPosition = new Vector3i(0,0,0);
	public void Update()
	{       
		Vector3 p = player.position;
		Vector3i pos = new Vector3i(
			Mathf.RoundToInt(p.x),
			Mathf.RoundToInt(p.y),
			Mathf.RoundToInt(p.z)
		);
		
		// Squared distance over 64 means moved more than 8 blocks: going from (0,0,0) to (8,0,1)
		// gives 65 and triggers a follow, while (8,0,0) gives exactly 64 and does not.
		if((lastPosition - pos).LengthSquared() > 64 || firstTime)
		{
            world.FollowPlayer(pos);
			lastPosition = pos;
		}
		firstTime = false;
	}
	
	void OnTriggerExit(Collider other)
	{
		// request load at new location
		if(player.gameObject == other.gameObject)
		{
			int x = Mathf.RoundToInt(player.position.x);
			int y = Mathf.RoundToInt(player.position.y);
			int z = Mathf.RoundToInt(player.position.z);
            world.FollowPlayer(new Vector3i(x,y,z));
		}
	}

    /// <summary>
    /// Walks the cells the trace yields from start towards end and returns true at the first solid
    /// one. It gives up once a cell centre lies farther from start than end does. For example, from
    /// (0,0,0) to (3,0,0) the limit is 9, and the cell at x=3 has its centre at 3.5 (12.25), so
    /// that cell is never tested.
    /// </summary>
    public bool RayCastForSolid(Vector3 start, Vector3 end)
    {
        Vector3 direction = end - start;
        float maxDistanceSquared = direction.sqrMagnitude;
        foreach (RayTracer.Hit hit in RayTracer.trace(start, direction))
        {
            double dx = hit.x + 0.5 - start.x;
            double dy = hit.y + 0.5 - start.y;
            double dz = hit.z + 0.5 - start.z;
            double distanceSquared = dx * dx + dy * dy + dz * dz;
            if (distanceSquared > maxDistanceSquared)
            {
                return false;
            }
            if (world[hit.x, hit.y, hit.z].IsSolid)
            {
                return true;
            }
        }
        return false;
    }
	
	public bool firstTime = true;

    /// <summary>
    /// Free when no world has been loaded through persistence.
    /// </summary>
    public static WorldMode Mode
    {
        get
        {
            if (GlobalPersistence  == null)
            {
                return WorldMode.Free;
            }
            return GlobalPersistence.Mode;
        }
    }

    /// <summary>
    /// Unlike OnChunkDropped, this works directly on the main thread and pools every loader without
    /// destroying any.
    /// </summary>
    private void DropAllChunks()
	{
        foreach (var kv in chunkMap)
		{
            var loader = kv.Value;
            if (mobManager != null)
            {
                mobManager.BroadcastMessage("OnChunkDropped", loader.chunk, SendMessageOptions.DontRequireReceiver);
            }
            // move to 0
            GameObject chunkGo = loader.gameObject;
            chunkGo.SetActive(false);
            chunkGo.name = "Chunk";

            // recycle
            loader.Clear();
            chunksGO.Push(loader);
        }

        chunkMap.Clear();
	}

    void NotifyWorldReload()
    {
        // Sends to every GameObject that FindObjectsOfType returns, which covers only active ones.
        GameObject[] gameObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        foreach (GameObject go in gameObjects)
        {
            go.SendMessage("OnReloadWorld", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Order matters: the old world's handlers are detached and the world is stopped before its
    /// chunks are dropped. SetGenerator then builds and subscribes a new world. Setting firstTime
    /// makes the next Update call FollowPlayer on the new world straight away.
    /// </summary>
    public void LoadWorld(string name)
    {
        Debug.Log("Loading world " + name);
        persistence = manager.Load(name);

        GlobalPersistence = persistence; // Save for other scenes
       
		// Removing with a fresh delegate works because delegates compare equal by target and
		// method.
		world.ChunkLoadedEvent -= new ChunkLoadedEventHandler(OnChunkLoaded);
        world.ChunkDroppedEvent -= new ChunkDroppedEventHandler(OnChunkDropped);
       
		world.Stop();
        worldGeneration++;
        StopAllCoroutines();

        DropAllChunks();

        SetGenerator();


        NotifyWorldReload();
        firstTime = true;
    }

    /// <summary>
    /// A saved world uses its own seed: version "2" with seed "flat" gets the flat generator, any
    /// other seed gets V2 with structures, and any other version gets the older generator. Without
    /// a saved world, an empty seed becomes "default" and the world lives in memory, marked as
    /// version "2".
    /// </summary>
    void SetGenerator()
    {
        if(GlobalPersistence != null)
        {
            Seed = GlobalPersistence.seed;
            if (GeneratorVersion.version == "2")
            {
                if (Seed == "flat")
                {
                    generator = new ChunkGeneratorFlat(Seed);
                }
                else
                {
                    // Reading structureLoader.index here parses all structure assets if that has
                    // not happened yet.
                    generator = new ChunkGeneratorV2(Seed, structureLoader.index);
                }
            }
            else
            {
                generator = new Blocksters.Terrain.generator.ChunkGenerator(Seed);
            }
            this.persistence = GlobalPersistence;
        }
        else
        {
            Debug.Log("Creating default world");
            if (string.IsNullOrEmpty(Seed))
            {
                Seed = "default";
            }

            generator = new ChunkGeneratorV2(Seed, structureLoader.index);
            this.persistence = new MemoryWorldPersistence(Seed);
            persistence.Save("version", "2");
        }
 
        world = new PriorityWorld(generator, new Vector3i(horDistance, verDistance, horDistance), 
            new Vector3i(horDistance + 16, verDistance + 16, horDistance + 16), this.persistence);
       
		world.ChunkLoadedEvent += new ChunkLoadedEventHandler(OnChunkLoaded);
        world.ChunkDroppedEvent += new ChunkDroppedEventHandler(OnChunkDropped);
        GrowingPlant.world = world;
        GrowingPlant.LoadData();

        Debug.Log("GeneratorVersion = " + GeneratorVersion.version);
        Debug.Log("Seed = " + Seed);
        Analytics.LogEvent("Load World", new string[] { "Premium:" + "true", "Type:" + world.Mode.ToString() });
   }

    /// <summary>
    /// Runs before any Update, so world exists by the time Update uses it. It also picks up a
    /// GlobalPersistence left by an earlier scene.
    /// </summary>
    void Awake()
    {
        Debug.Log(string.Format("Sizeof(SurfaceProperties) == {0}", System.Runtime.InteropServices.Marshal.SizeOf(typeof(SurfaceProperties))));
        if (mobManager == null) mobManager = GameObject.FindGameObjectWithTag("MOBManager");

        fgworker = GetComponent<FGWorker>();
        SetGenerator();
        firstTime = true;
    }

    public void Save()
    {
        world.Save();
    }

    public IWorld getWorld()
    {
        return world;
    }

    /// <summary>
    /// The world is stopped on both disable and destroy, so it may receive Stop twice.
    /// </summary>
    void OnDestroy()
    {
       world.Stop();
    }

    void OnDisable()
    {
        world.Stop();
    }
}

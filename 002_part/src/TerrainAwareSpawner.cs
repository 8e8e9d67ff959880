/*
 * On start, puts this object back at its saved last position, or spawns it fresh when none loads.
 * A spawn point comes from the stored spawn.pos, raised to the first two-block gap above it. If
 * that load fails, it comes from a search along the column at x 0, z 0. Any exception from
 * persistence.Load counts as no saved value.
 */
using Blocksters.MathLib;
using UnityEngine;
using Blocksters.Terrain;
using Blocksters.Terrain.generator;

public class TerrainAwareSpawner : MonoBehaviour {
	public TerrainLoader terrain;
	public int spawnOffset;
	public PlayerStateSave state;
		
	public GameObject bedNamePanel;
	public UILabel bedNameLable;
	
	private Vector3i GetSpawnPoint() {
		//load last spawn point
		try {
			Vector3 spawnPos = terrain.world.persistence.Load<Vector3>("spawn.pos");
			
			return AdjustSpawnPosition((int) spawnPos.x, (int) spawnPos.y, (int) spawnPos.z);
		} catch {
			return AdjustFirstStartingPosition();
		}
	}
	
	/// <summary>
	/// Climbs until cells y-1 and y are both non-solid and returns the upper one: saved (5, 10, 5)
	/// with 10 solid and 11 and 12 free returns y 12.
	/// </summary>
	private Vector3i AdjustSpawnPosition(int x, int y, int z) {
		IChunkGenerator generator = terrain.generator;
		var current = generator.get(x, y, z);
		++y;
		var next = generator.get(x, y, z);
		
		// find free space two blocks high
		while (current.IsSolid || next.IsSolid) {
			++y;
			current = next;
			next = generator.get(x, y, z);
		}
		
		return new Vector3i(x, y, z);
	}
	
	private Vector3i AdjustFirstStartingPosition() {
		IChunkGenerator generator = terrain.generator;
		int x = 0;
		int y = Mathf.FloorToInt(terrain.generator.GetTerrainHeight(0, 0));
		int z = 0;
		
		Vector3i candidate = new Vector3i(x, y, z);
		Debug.Log("try spawn @ " + candidate);
		
		var current = generator.get(x, y, z);
		var next = generator.get(x, ++y, z);
		
		var activeFirst = current.IsSolid || next.IsSolid;
		var liquidFirst = current.IsLiquid || next.IsLiquid;
		
		// When both probe cells are neither solid nor liquid, the search walks downward instead of
		// up.
		if (!activeFirst && !liquidFirst) {
			// The surface coordinate was not solid, nor a liquid.
			Debug.Log("in air");
			y -= 2;

			next = generator.get(x, y, z);
			// Descends until the pair at y and y+1 holds a solid or liquid cell, then returns that
			// y.
			while (!current.IsSolid && !next.IsSolid &&
				!current.IsLiquid && !next.IsLiquid) {
				current = next;
				next = generator.get(x, --y, z);
			}
			
			candidate = new Vector3i(x, y, z);
			Debug.Log("spawn @ " + candidate);
			return candidate;
		}
		
		// Otherwise climbs until cells y-1 and y are both free of solid and liquid; only this
		// first-start search treats liquid as blocked.
		while (current.IsSolid || next.IsSolid ||
			current.IsLiquid || next.IsLiquid) {
			current = next;
			next = generator.get(x, ++y, z);
		}

		candidate = new Vector3i(x, y, z);
		Debug.Log("spawn @ " + candidate);
		return candidate;
	}
	
	private void Respawn() {
		Vector3i spawnPos = GetSpawnPoint();
		// Centres on the cell and adds 2 to the height, so a returned y of 12 places the object at
		// 14.
		Vector3 pos = new Vector3(spawnPos.X + 0.5f, spawnPos.Y + 2f, spawnPos.Z + 0.5f);
		transform.position = pos;
		terrain.world.FollowPlayer(new Vector3i(Mathf.FloorToInt(pos.x), Mathf.FloorToInt(pos.y), Mathf.FloorToInt(pos.z)));
	}
	
	private void RespawnAt(Bed bed) {
		Vector3i bedPos = bed.coord;

		Vector3i spawnPos = AdjustSpawnPosition(bedPos.X, bedPos.Y, bedPos.Z);
		Vector3 pos = new Vector3(spawnPos.X + 0.5f, spawnPos.Y + 2f, spawnPos.Z + 0.5f);

		// When mounted, the mount is moved instead. FollowPlayer then uses this object's own
		// position, read back, rather than pos.
		if(PlayerMounted.isMounted) {
			PlayerMounted.mounted.transform.position = pos;
		} else{
			transform.position = pos;
		}
		pos = this.transform.position;
		terrain.world.FollowPlayer(new Vector3i(Mathf.FloorToInt(pos.x), Mathf.FloorToInt(pos.y), Mathf.FloorToInt(pos.z)));
	}
	
	void Start () {
		// last saved position
		try {
			transform.position = terrain.world.persistence.Load<Vector3>("last.pos");
		} catch {
			/// this is the first start!!
			Respawn();
		}
	}
	
	public void SaveLastPos() {
		// Skips saving when the terrain or its world is missing.
		if (terrain != null && terrain.world != null) {
			terrain.world.persistence.Save("last.pos", transform.position);
		}
	}
}

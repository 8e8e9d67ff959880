/*
 * At start, puts its object on the ground of the column it stands in, whatever the land's height
 * there: from the generator's height of the land, up past anything solid to the first two free
 * blocks, as the player's spawn is found (TerrainAwareSpawner). The villager stands by the start
 * this way.
 */
using UnityEngine;
using Blocksters.Terrain.generator;

public class StandOnTerrain : MonoBehaviour {
	public TerrainLoader terrain;

	void Start () {
		IChunkGenerator generator = terrain.generator;
		Vector3 pos = transform.position;
		int x = Mathf.FloorToInt(pos.x);
		int z = Mathf.FloorToInt(pos.z);
		int y = Mathf.FloorToInt(generator.GetTerrainHeight(x, z));
		while (generator.get(x, y, z).IsSolid || generator.get(x, y + 1, z).IsSolid) {
			++y;
		}
		transform.position = new Vector3(pos.x, y + 2f, pos.z);
	}
}

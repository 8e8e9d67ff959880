/*
 * The scene object of one loaded chunk (TerrainLoader's chunkPrefab). Load places it at the
 * chunk's world origin and keeps the chunk it shows, so the mob manager can be told which chunk
 * was dropped; Clear lets go of it before the object is pooled for another chunk. Nothing is
 * drawn here, so the mesh the renderer built is not kept.
 */
using UnityEngine;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.renderer;

public class ChunkLoader : MonoBehaviour
{
	public Chunk chunk { get; private set; }

	public void Load(int x, int y, int z, Chunk chunk, MeshParams mesh) {
		this.chunk = chunk;
		transform.position = new Vector3(x, y, z);
	}

	public void Clear() {
		chunk = null;
	}
}

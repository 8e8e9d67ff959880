/*
 * The scene object of one loaded chunk (TerrainLoader's chunkPrefab). Load places it at the
 * chunk's world origin and keeps the chunk it shows, so the mob manager can be told which chunk
 * was dropped; Clear lets go of it before the object is pooled for another chunk. Nothing is
 * drawn here, so the mesh the renderer built is not kept. A model or door block (a chest...) whose model
 * has a prefab in models gets a copy of it at its place, as its part of the chunk.
 */
using System.Collections.Generic;
using UnityEngine;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.renderer;

public class ChunkLoader : MonoBehaviour
{
	public Chunk chunk { get; private set; }

	/// <summary>
	/// Prefabs by BlockType.model.
	/// </summary>
	public GameObject[] models = new GameObject[0];

	private List<GameObject> shownModels = new List<GameObject>();

	public void Load(int x, int y, int z, Chunk chunk, MeshParams mesh) {
		Clear();
		this.chunk = chunk;
		transform.position = new Vector3(x, y, z);
		for (int i = 0; i < chunk.blocks.Length; i++) {
			BlockType type = chunk.blocks[i].type;
			if ((type.shape == BlockType.Shape.Model || type.shape == BlockType.Shape.Door) && type.model < models.Length && models[type.model] != null) {
				Vector3 at = new Vector3(x + (i & Chunk.Mask), y + (i >> (2 * Chunk.LogSize)), z + ((i >> Chunk.LogSize) & Chunk.Mask));
				GameObject model = (GameObject)Instantiate(models[type.model], at + Vector3.one * 0.5f, Quaternion.identity);
				model.transform.parent = transform;
				shownModels.Add(model);
			}
		}
	}

	public void Clear() {
		chunk = null;
		foreach (GameObject model in shownModels) {
			Destroy(model);
		}
		shownModels.Clear();
	}
}

/*
 * Each frame, looks up the terrain block at the transform's floored position and fires EnterBlock
 * once whenever that block differs from the last one seen.
 */
using UnityEngine;
using Blocksters.Terrain.chunk;

public class TerrainNavigator : MonoBehaviour
{
	public delegate void BlockEnterDelegate(Block block);
	
	public event BlockEnterDelegate EnterBlock;

	public Block block;
		
	public TerrainLoader terrain;
	
	Transform tr;

	void Start() {
		this.tr = transform;
	}
	
	void Update() {
		Block block = terrain.world[Mathf.FloorToInt(tr.position.x), Mathf.FloorToInt(tr.position.y), Mathf.FloorToInt(tr.position.z)];
		if(block != this.block) {
			this.block = block;
			if(EnterBlock != null)
				EnterBlock(block);
		}
	}
}

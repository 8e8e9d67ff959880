using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using UnityEngine;

namespace Blocksters.Terrain.collider
{
	/// <summary>A block that stopped a move: the cell, its block, the face normal it was met on and the point of contact; overlap when the box was already inside it.</summary>
	public class TerrainColliderHit
	{
		public Vector3i voxel;
		public Block block;
		public Vector3i normal;
		public Vector3 point;
		public bool overlap;
	}
}

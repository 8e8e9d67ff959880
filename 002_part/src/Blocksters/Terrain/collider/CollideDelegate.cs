/*
 * Within each axis move, AABBTerrainCollider passes cells it overlapped first, then the stopping
 * cell.
 */
namespace Blocksters.Terrain.collider
{
	public delegate void CollideDelegate(TerrainColliderHit hit);
}

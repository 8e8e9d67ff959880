/*
 * Implements the world interface with fixed terrain: every voxel below y = 0 reads as rock and
 * every other voxel reads as empty. All writes are discarded, and the size and pending-work
 * queries return constants. This lets terrain-dependent code run without loaded chunks or stored
 * data.
 */
using UnityEngine;
using System.Collections.Generic;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain;
using System;

public class FakeWorld : IWorld {

	#region IWorld implementation
	
	public event ChunkDroppedEventHandler ChunkDroppedEvent;
	
	
	public event ChunkLoadedEventHandler ChunkLoadedEvent;
	
	public  event BlockPlacedDelegate BlockPlacedEvent;

	public event OnBedChangedDelegate BedChanged;

	/// <summary>
	/// Builds a new Block on every read, with no storage behind it. For example, wy = -1 gives rock
	/// and wy = 0 gives empty, whatever x and z are. The setter ignores the value, so a read never
	/// reflects an earlier write.
	/// </summary>
	public Block this[int wx, int wy, int wz] {
		get {
			if (wy < 0) {				
				return new Block(BlockTypes.Rock);
			}
			else {
				return new Block(BlockTypes.None);
			}
		}
		set {
		}
	}
	
	/// <summary>
	/// Forwards to the integer indexer, so both access paths follow the same below-zero rule.
	/// </summary>
	public Block this[Vector3i voxel] {
		get {
			return this[voxel.X, voxel.Y, voxel.Z];
		}
		set {
			this[voxel.X, voxel.Y, voxel.Z] = value;
		}
	}

	/// <summary>
	/// Both radii are fixed at 100 on each axis, and SetVisibleRadii leaves them unchanged.
	/// </summary>
	public Vector3i MinVisibleRadius { 
		get {
			return new Vector3i(100, 100, 100);
		}		
	}
	public Vector3i MaxVisibleRadius {
		get {
			return new Vector3i(100, 100, 100);
		}
	}

	public void SetVisibleRadii(Vector3i MinVisibleRadius, Vector3i MaxVisibleRadius)
	{
	}

	public void InitPlayer(Vector3i point)
	{
	}

	public void FollowPlayer(Vector3i point)
	{
	}


	public void Save()
	{
	}

	public void Stop()
	{		
	}

	/// <summary>
	/// Reports no queued work and no chunks, so code that waits for loading finishes at once.
	/// </summary>
	public int Pending()
	{
		return 0;
	}
	public int ChunkCount { 
		get { return 0; }
	}
	
	/// <summary>
	/// The auto-property is the only member here whose setter keeps the assigned value.
	/// </summary>
	public WorldMode Mode { get; set; }

	public void AddBed(Bed bed)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Always reports no vertical adjustment and default surface properties, whatever the voxel.
	/// </summary>
	public SurfaceProperties GetEnvironment(Vector3i voxel, out int yadj)
	{
		yadj = 0;
		return new SurfaceProperties();
	}

	public void removeBed(Vector3i bed)
	{
		throw new NotImplementedException();
	}

	public List<Bed> GetBeds()
	{
		throw new NotImplementedException();
	}

	public List<LootItem> GetChestContent(Vector3i chestCoord)
	{
		throw new NotImplementedException();
	}

	public void SetChestContent(Vector3i chestCoord, List<LootItem> items)
	{
		throw new NotImplementedException();
	}

	public void DeleteChest(Vector3i chestCoord)
	{
		throw new NotImplementedException();
	}

	public object GetData(Vector3i chestCoord)
	{
		throw new NotImplementedException();
	}

	public void SetData(Vector3i chestCoord, object obj)
	{
		throw new NotImplementedException();
	}

	public void DeleteData(Vector3i chestCoord)
	{
		throw new NotImplementedException();
	}

	public object GetData(string key)
	{
		throw new NotImplementedException();
	}

	public void SetData(string key, object obj)
	{
		throw new NotImplementedException();
	}

	public void DeleteData(string key)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Each read creates a new MemoryWorldPersistence instance, and assignments are ignored.
	/// </summary>
	public IWorldPersistence persistence { 
		get {
			return new MemoryWorldPersistence("seed");
		}
		set {
		}
	}

	public void Modify(Dictionary<Vector3i, Block> blocks)
	{
		throw new NotImplementedException();
	}

	public void Modify(Dictionary<Vector3i, Block> blocks, Action OnComplete)
	{
		throw new NotImplementedException();
	}
	#endregion
}

/*
 * Gives access to a world's blocks by world voxel coordinates, the events it raises, its beds,
 * chests and keyed data, and the IWorldPersistence it saves through.
 */
using System;
using System.Collections.Generic;
using Blocksters.MathLib;

namespace Blocksters.Terrain.chunk
{
	/// <summary>The blocks of a world as chunks stream in around the player, and what the world keeps beside them.</summary>
	public interface IWorld
	{
		event ChunkDroppedEventHandler ChunkDroppedEvent;
		event ChunkLoadedEventHandler ChunkLoadedEvent;
		event BlockPlacedDelegate BlockPlacedEvent;
		event OnBedChangedDelegate BedChanged;

		/// <summary>
		/// These are world voxel coordinates, not chunk-local ones; Chunk.OriginOf gives the origin
		/// of the chunk that holds such a voxel.
		/// </summary>
		Block this[int wx, int wy, int wz] { get; set; }
		Block this[Vector3i voxel] { get; set; }

		Vector3i MinVisibleRadius { get; }
		Vector3i MaxVisibleRadius { get; }
		void SetVisibleRadii(Vector3i MinVisibleRadius, Vector3i MaxVisibleRadius);

		void InitPlayer(Vector3i point);
		void FollowPlayer(Vector3i point);
		void Save();
		void Stop();
		int Pending();
		int ChunkCount { get; }
		WorldMode Mode { get; set; }

		void AddBed(Bed bed);
		void removeBed(Vector3i bed);
		List<Bed> GetBeds();
		SurfaceProperties GetEnvironment(Vector3i voxel, out int yadj);

		List<LootItem> GetChestContent(Vector3i chestCoord);
		void SetChestContent(Vector3i chestCoord, List<LootItem> items);
		void DeleteChest(Vector3i chestCoord);

		/// <summary>
		/// Data is keyed either by a block position or by a string, and each key form has its own
		/// get, set and delete.
		/// </summary>
		object GetData(Vector3i chestCoord);
		void SetData(Vector3i chestCoord, object obj);
		void DeleteData(Vector3i chestCoord);
		object GetData(string key);
		void SetData(string key, object obj);
		void DeleteData(string key);

		/// <summary>
		/// The setter lets the store behind a world be swapped, for example for a
		/// MemoryWorldPersistence.
		/// </summary>
		IWorldPersistence persistence { get; set; }

		void Modify(Dictionary<Vector3i, Block> blocks);
		void Modify(Dictionary<Vector3i, Block> blocks, Action OnComplete);
	}
}

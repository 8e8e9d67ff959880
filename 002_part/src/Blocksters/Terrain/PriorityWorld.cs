using System;
using System.Collections.Generic;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.generator;
using Blocksters.Terrain.light;

namespace Blocksters.Terrain
{
	/// <summary>
	/// The world that streams around the player. FollowPlayer loads (from the saved copy, else
	/// from the generator) every chunk that reaches within the inner radii of the player, nearest
	/// first, raising ChunkLoadedEvent with a priority that falls with distance, and drops the
	/// chunks that lie wholly beyond the outer radii, saving the changed ones and raising
	/// ChunkDroppedEvent. Cells of chunks that are not loaded read as Unknown. Loading happens on
	/// the caller's thread, so nothing is ever left pending.
	/// Beds, chest contents and data by position or key live with the world and are written,
	/// with the changed chunks, by Save.
	/// </summary>
	public class PriorityWorld : IWorld
	{
		public event ChunkDroppedEventHandler ChunkDroppedEvent;
		public event ChunkLoadedEventHandler ChunkLoadedEvent;
		public event BlockPlacedDelegate BlockPlacedEvent;
		public event OnBedChangedDelegate BedChanged;

		/// <summary>Priority of a chunk reloaded because its blocks changed.</summary>
		private const int ChangedPriority = 10;

		private readonly IChunkGenerator generator;
		private readonly object sync = new object();
		private readonly Dictionary<Vector3i, Chunk> chunks = new Dictionary<Vector3i, Chunk>();
		private readonly HashSet<Vector3i> shown = new HashSet<Vector3i>();
		private Vector3i minRadius;
		private Vector3i maxRadius;
		private bool stopped;

		private List<Bed> beds;
		private Dictionary<string, List<LootItem>> chests;
		private Dictionary<string, object> blockData;
		private Dictionary<string, object> keyData;

		public PriorityWorld(IChunkGenerator generator, Vector3i minRadius, Vector3i maxRadius, IWorldPersistence persistence)
		{
			this.generator = generator;
			this.minRadius = minRadius;
			this.maxRadius = maxRadius;
			this.persistence = persistence;
			beds = LoadOr("beds", new List<Bed>());
			chests = LoadOr("chests", new Dictionary<string, List<LootItem>>());
			blockData = LoadOr("blockdata", new Dictionary<string, object>());
			keyData = LoadOr("worlddata", new Dictionary<string, object>());
		}

		private T LoadOr<T>(string key, T fallback)
		{
			return persistence.Has(key) ? persistence.Load<T>(key) : fallback;
		}

		public IWorldPersistence persistence { get; set; }

		public WorldMode Mode {
			get { return persistence.Mode; }
			set { persistence.Mode = value; }
		}

		public Block this[int wx, int wy, int wz] {
			get {
				Chunk c;
				lock (sync) {
					if (!chunks.TryGetValue(Chunk.OriginOf(wx, wy, wz), out c)) {
						return new Block(BlockTypes.Unknown);
					}
				}
				return c[wx & Chunk.Mask, wy & Chunk.Mask, wz & Chunk.Mask];
			}
			set {
				Chunk c = SetBlock(wx, wy, wz, value);
				if (c != null) {
					Shown(c, ChangedPriority);
				}
			}
		}

		public Block this[Vector3i voxel] {
			get { return this[voxel.X, voxel.Y, voxel.Z]; }
			set { this[voxel.X, voxel.Y, voxel.Z] = value; }
		}

		/// <summary>Sets a block (loading its chunk if needed) and raises BlockPlacedEvent; returns the chunk when it is shown.</summary>
		private Chunk SetBlock(int wx, int wy, int wz, Block block)
		{
			Chunk c;
			bool isShown;
			lock (sync) {
				c = GetOrLoad(Chunk.OriginOf(wx, wy, wz));
				c[wx & Chunk.Mask, wy & Chunk.Mask, wz & Chunk.Mask] = block;
				c.changed = true;
				isShown = shown.Contains(c.Origin);
			}
			BlockPlacedDelegate placed = BlockPlacedEvent;
			if (placed != null) {
				placed(new Vector3i(wx, wy, wz), block);
			}
			return isShown ? c : null;
		}

		private Chunk GetOrLoad(Vector3i origin)
		{
			Chunk c;
			if (chunks.TryGetValue(origin, out c)) {
				return c;
			}
			c = new Chunk(origin);
			if (!persistence.LoadChunk(c)) {
				generator.Generate(c);
				SkyLight.Light(c);
			}
			chunks.Add(origin, c);
			return c;
		}

		private void Shown(Chunk c, int priority)
		{
			ChunkLoadedEventHandler loaded = ChunkLoadedEvent;
			if (loaded != null) {
				loaded(c, priority);
			}
		}

		public Vector3i MinVisibleRadius { get { return minRadius; } }
		public Vector3i MaxVisibleRadius { get { return maxRadius; } }

		public void SetVisibleRadii(Vector3i MinVisibleRadius, Vector3i MaxVisibleRadius)
		{
			minRadius = MinVisibleRadius;
			maxRadius = MaxVisibleRadius;
		}

		public void InitPlayer(Vector3i point)
		{
			FollowPlayer(point);
		}

		public void FollowPlayer(Vector3i point)
		{
			if (stopped) {
				return;
			}
			Vector3i lo = Chunk.OriginOf(point.X - minRadius.X, point.Y - minRadius.Y, point.Z - minRadius.Z);
			Vector3i hi = Chunk.OriginOf(point.X + minRadius.X, point.Y + minRadius.Y, point.Z + minRadius.Z);
			Vector3i center = Chunk.OriginOf(point.X, point.Y, point.Z);
			var wanted = new List<Vector3i>();
			lock (sync) {
				for (int x = lo.X; x <= hi.X; x += Chunk.Size) {
					for (int y = lo.Y; y <= hi.Y; y += Chunk.Size) {
						for (int z = lo.Z; z <= hi.Z; z += Chunk.Size) {
							Vector3i o = new Vector3i(x, y, z);
							if (!shown.Contains(o)) {
								wanted.Add(o);
							}
						}
					}
				}
			}
			wanted.Sort((a, b) => (a - center).LengthSquared().CompareTo((b - center).LengthSquared()));
			foreach (Vector3i o in wanted) {
				Chunk c;
				lock (sync) {
					c = GetOrLoad(o);
					shown.Add(o);
				}
				Vector3i d = (o - center).ShiftRight(Chunk.LogSize);
				int far = Math.Max(Math.Abs(d.X), Math.Max(Math.Abs(d.Y), Math.Abs(d.Z)));
				Shown(c, Math.Max(0, ChangedPriority - far));
			}
			DropBeyond(point);
		}

		private void DropBeyond(Vector3i p)
		{
			var dropped = new List<Chunk>();
			lock (sync) {
				foreach (Chunk c in chunks.Values) {
					Vector3i o = c.Origin;
					if (o.X + Chunk.Size <= p.X - maxRadius.X || o.X > p.X + maxRadius.X
						|| o.Y + Chunk.Size <= p.Y - maxRadius.Y || o.Y > p.Y + maxRadius.Y
						|| o.Z + Chunk.Size <= p.Z - maxRadius.Z || o.Z > p.Z + maxRadius.Z) {
						dropped.Add(c);
					}
				}
				foreach (Chunk c in dropped) {
					if (c.changed) {
						persistence.SaveChunk(c);
						c.changed = false;
					}
					chunks.Remove(c.Origin);
				}
			}
			foreach (Chunk c in dropped) {
				bool wasShown;
				lock (sync) {
					wasShown = shown.Remove(c.Origin);
				}
				ChunkDroppedEventHandler handler = ChunkDroppedEvent;
				if (wasShown && handler != null) {
					handler(c);
				}
			}
		}

		public void Save()
		{
			lock (sync) {
				foreach (Chunk c in chunks.Values) {
					if (c.changed) {
						persistence.SaveChunk(c);
						c.changed = false;
					}
				}
				persistence.Save("beds", beds);
				persistence.Save("chests", chests);
				persistence.Save("blockdata", blockData);
				persistence.Save("worlddata", keyData);
			}
		}

		/// <summary>No more chunks are loaded after this.</summary>
		public void Stop()
		{
			stopped = true;
		}

		public int Pending()
		{
			return 0;
		}

		public int ChunkCount {
			get { lock (sync) { return shown.Count; } }
		}

		public SurfaceProperties GetEnvironment(Vector3i voxel, out int yadj)
		{
			yadj = 0;
			return generator.GetEnvironment(voxel.X, voxel.Z);
		}

		public void AddBed(Bed bed)
		{
			beds.RemoveAll(b => b.coord == bed.coord);
			beds.Add(bed);
			BedsChanged();
		}

		public void removeBed(Vector3i bed)
		{
			if (beds.RemoveAll(b => b.coord == bed) > 0) {
				BedsChanged();
			}
		}

		private void BedsChanged()
		{
			OnBedChangedDelegate changed = BedChanged;
			if (changed != null) {
				changed(beds);
			}
		}

		public List<Bed> GetBeds()
		{
			return beds;
		}

		private static string Key(Vector3i v)
		{
			return v.X + "," + v.Y + "," + v.Z;
		}

		/// <summary>The chest's items, or an empty list when it has none saved (its callers fill and walk the list).</summary>
		public List<LootItem> GetChestContent(Vector3i chestCoord)
		{
			List<LootItem> items;
			return chests.TryGetValue(Key(chestCoord), out items) ? items : new List<LootItem>();
		}

		public void SetChestContent(Vector3i chestCoord, List<LootItem> items)
		{
			chests[Key(chestCoord)] = items;
		}

		public void DeleteChest(Vector3i chestCoord)
		{
			chests.Remove(Key(chestCoord));
		}

		public object GetData(Vector3i chestCoord)
		{
			object o;
			return blockData.TryGetValue(Key(chestCoord), out o) ? o : null;
		}

		public void SetData(Vector3i chestCoord, object obj)
		{
			blockData[Key(chestCoord)] = obj;
		}

		public void DeleteData(Vector3i chestCoord)
		{
			blockData.Remove(Key(chestCoord));
		}

		public object GetData(string key)
		{
			object o;
			return keyData.TryGetValue(key, out o) ? o : null;
		}

		public void SetData(string key, object obj)
		{
			keyData[key] = obj;
		}

		public void DeleteData(string key)
		{
			keyData.Remove(key);
		}

		public void Modify(Dictionary<Vector3i, Block> blocks)
		{
			Modify(blocks, null);
		}

		/// <summary>Sets every block of the delta (each raising BlockPlacedEvent), shows each changed chunk once, then calls OnComplete.</summary>
		public void Modify(Dictionary<Vector3i, Block> blocks, Action OnComplete)
		{
			var changed = new List<Chunk>();
			foreach (KeyValuePair<Vector3i, Block> kv in blocks) {
				Chunk c = SetBlock(kv.Key.X, kv.Key.Y, kv.Key.Z, kv.Value);
				if (c != null && !changed.Contains(c)) {
					changed.Add(c);
				}
			}
			foreach (Chunk c in changed) {
				Shown(c, ChangedPriority);
			}
			if (OnComplete != null) {
				OnComplete();
			}
		}
	}
}

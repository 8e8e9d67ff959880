/*
 * Keeps a world's values and chunk copies in two dictionaries, so nothing outlives the object.
 * Values pass through ValueSerializer as text, as in FSWorldPersistence, so Load returns a new
 * object rather than the one that was saved.
 */
using System.Collections.Generic;
using Blocksters.MathLib;

namespace Blocksters.Terrain.chunk
{
	/// <summary>A world kept only in memory: its values and changed chunks last as long as the object.</summary>
	public class MemoryWorldPersistence : IWorldPersistence
	{
		private readonly Dictionary<string, string> values = new Dictionary<string, string>();
		private readonly Dictionary<Vector3i, Block[]> chunks = new Dictionary<Vector3i, Block[]>();

		public MemoryWorldPersistence(string seed)
		{
			this.seed = seed;
			// A new memory world starts in Free mode, and the mode is not written anywhere.
			Mode = WorldMode.Free;
		}

		public string seed { get; private set; }

		public WorldMode Mode { get; set; }

		public void Save(string key, object value)
		{
			values[key] = ValueSerializer.Write(value);
			if (key == "version") {
				GeneratorVersion.version = value.ToString();
			}
		}

		public T Load<T>(string key)
		{
			string text;
			if (!values.TryGetValue(key, out text)) {
				throw new KeyNotFoundException("Nothing saved under " + key);
			}
			return (T)ValueSerializer.Read(text);
		}

		public float LoadFloat(string key)
		{
			return System.Convert.ToSingle(Load<object>(key));
		}

		public bool Has(string key)
		{
			return values.ContainsKey(key);
		}

		public void Delete(string key)
		{
			values.Remove(key);
		}

		public void SaveChunk(Chunk chunk)
		{
			// Block is a value type, so the clone holds its own blocks, and later edits to the
			// chunk leave the saved copy unchanged.
			chunks[chunk.Origin] = (Block[])chunk.blocks.Clone();
		}

		public bool LoadChunk(Chunk chunk)
		{
			Block[] saved;
			if (!chunks.TryGetValue(chunk.Origin, out saved)) {
				return false;
			}
			// The blocks are copied into the chunk's existing array rather than replacing it,
			// because that field is readonly.
			System.Array.Copy(saved, chunk.blocks, saved.Length);
			return true;
		}
	}
}

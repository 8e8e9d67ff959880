namespace Blocksters.Terrain.chunk
{
	/// <summary>Where a world keeps its seed, mode, saved values and changed chunks.</summary>
	public interface IWorldPersistence
	{
		string seed { get; }
		WorldMode Mode { get; set; }

		/// <summary>Keeps a value under a key ("version" also sets GeneratorVersion.version).</summary>
		void Save(string key, object value);
		/// <summary>Throws when nothing is saved under the key.</summary>
		T Load<T>(string key);
		float LoadFloat(string key);
		bool Has(string key);
		void Delete(string key);

		void SaveChunk(Chunk chunk);
		/// <summary>Fills the chunk from its saved copy; false when none is saved.</summary>
		bool LoadChunk(Chunk chunk);
	}
}

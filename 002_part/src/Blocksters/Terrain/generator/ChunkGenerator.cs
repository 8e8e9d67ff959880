namespace Blocksters.Terrain.generator
{
	/// <summary>
	/// The first generator, kept for worlds saved before version "2": gentle hills in one biome.
	/// The shape of the land is a plain stand-in; only its dependence on the seed is real.
	/// </summary>
	public class ChunkGenerator : ColumnGenerator
	{
		public ChunkGenerator(string seed) : base(seed, "v1")
		{
		}

		public override float GetTerrainHeight(int x, int z)
		{
			return 6f + 8f * noise.Noise(x / 48f, 0.5f, z / 48f);
		}

		protected override Biome GetBiome(int x, int z)
		{
			return Biome.borialForest;
		}
	}
}

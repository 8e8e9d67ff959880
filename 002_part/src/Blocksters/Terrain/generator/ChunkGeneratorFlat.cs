namespace Blocksters.Terrain.generator
{
	/// <summary>Flat land: the surface is at height 2 everywhere, in one biome.</summary>
	public class ChunkGeneratorFlat : ColumnGenerator
	{
		public ChunkGeneratorFlat(string seed) : base(seed, "flat")
		{
		}

		public override float GetTerrainHeight(int x, int z)
		{
			return 2f;
		}

		protected override Biome GetBiome(int x, int z)
		{
			return Biome.borialForest;
		}
	}
}

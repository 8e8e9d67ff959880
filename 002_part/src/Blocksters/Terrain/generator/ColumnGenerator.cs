using Blocksters.MathLib;
using Blocksters.Terrain.chunk;

namespace Blocksters.Terrain.generator
{
	/// <summary>
	/// Shared by the generators: terrain made column by column from a surface height and a biome.
	/// Below the surface lie the biome's top block, three blocks of dirt, then rock; between the
	/// surface and sea level (0) lies water.
	/// </summary>
	public abstract class ColumnGenerator : IChunkGenerator
	{
		protected const int SeaLevel = 0;
		protected const int CaveDepth = -64;

		protected readonly string seed;
		protected readonly Noise3D noise;

		protected ColumnGenerator(string seed, string salt)
		{
			this.seed = seed ?? string.Empty;
			noise = new Noise3D(new Prng(this.seed + salt));
		}

		public abstract float GetTerrainHeight(int x, int z);

		protected abstract Biome GetBiome(int x, int z);

		/// <summary>A block that overrides the column's own (a structure), or null.</summary>
		protected virtual Block? Override(int x, int y, int z, int surface, Biome biome)
		{
			return null;
		}

		public SurfaceProperties GetEnvironment(int x, int z)
		{
			return new SurfaceProperties {
				biome = GetBiome(x, z),
				height = UnityEngine.Mathf.FloorToInt(GetTerrainHeight(x, z)),
				depth = CaveDepth
			};
		}

		public Block get(int x, int y, int z)
		{
			int surface = UnityEngine.Mathf.FloorToInt(GetTerrainHeight(x, z));
			Biome biome = GetBiome(x, z);
			return Column(x, y, z, surface, biome);
		}

		private Block Column(int x, int y, int z, int surface, Biome biome)
		{
			Block? o = Override(x, y, z, surface, biome);
			if (o.HasValue) {
				return o.Value;
			}
			if (y >= surface) {
				return new Block(y < SeaLevel ? BlockTypes.Water : BlockTypes.None);
			}
			if (y == surface - 1) {
				return new Block(TopOf(biome, surface));
			}
			if (y >= surface - 4) {
				return new Block(BlockTypes.Dirt);
			}
			return new Block(BlockTypes.Rock);
		}

		private static BlockType TopOf(Biome biome, int surface)
		{
			if (surface <= SeaLevel || biome == Biome.desert || biome == Biome.mesa) {
				return BlockTypes.Sand;
			}
			if (biome == Biome.tundra || biome == Biome.taiga) {
				return BlockTypes.Snow;
			}
			return BlockTypes.Sod;
		}

		public void Generate(Chunk chunk)
		{
			Vector3i o = chunk.Origin;
			for (int lx = 0; lx < Chunk.Size; lx++) {
				for (int lz = 0; lz < Chunk.Size; lz++) {
					int x = o.X + lx, z = o.Z + lz;
					int surface = UnityEngine.Mathf.FloorToInt(GetTerrainHeight(x, z));
					Biome biome = GetBiome(x, z);
					for (int ly = 0; ly < Chunk.Size; ly++) {
						chunk[lx, ly, lz] = Column(x, o.Y + ly, z, surface, biome);
					}
				}
			}
		}
	}
}

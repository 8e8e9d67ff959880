using Blocksters.MathLib;
using Blocksters.Terrain.chunk;

namespace Blocksters.Terrain.generator
{
	/// <summary>
	/// The current generator: hills, lakes and biomes from seeded noise, with structures from the
	/// index placed at most one per 32×32 cell, where the cell's draw says so. The shape of the land
	/// is a plain stand-in; its dependence on the seed and the structure placement are real.
	/// </summary>
	public class ChunkGeneratorV2 : ColumnGenerator
	{
		private const int CellLog = 5;
		private readonly StructureIndex index;
		private readonly Noise3D biomeNoise;
		private readonly System.Collections.Concurrent.ConcurrentDictionary<long, Placement> placements = new System.Collections.Concurrent.ConcurrentDictionary<long, Placement>();

		public ChunkGeneratorV2(string seed, StructureIndex index) : base(seed, "v2")
		{
			this.index = index;
			biomeNoise = new Noise3D(new Prng(this.seed + "biome"));
		}

		public override float GetTerrainHeight(int x, int z)
		{
			float h = noise.Noise(x / 96f, 0.25f, z / 96f) * 16f + noise.Noise(x / 24f, 0.75f, z / 24f) * 4f;
			return 6f + h;
		}

		protected override Biome GetBiome(int x, int z)
		{
			float n = (biomeNoise.Noise(x / 256f, 0.5f, z / 256f) + 1f) * 0.5f;
			int i = (int)(n * 8f);
			return (Biome)(i < 0 ? 0 : (i > 7 ? 7 : i));
		}

		protected override Block? Override(int x, int y, int z, int surface, Biome biome)
		{
			if (index == null) {
				return null;
			}
			int cx = x >> CellLog, cz = z >> CellLog;
			long key = ((long)cx << 32) ^ (uint)cz;
			Placement p;
			if (!placements.TryGetValue(key, out p)) {
				p = PlacementIn(cx, cz);
				placements[key] = p;
			}
			if (p.structure == null) {
				return null;
			}
			int sx = x - p.x, sy = y - p.y, sz = z - p.z;
			if (sx < 0 || sy < 0 || sz < 0 || sx >= p.structure.SizeX || sy >= p.structure.SizeY || sz >= p.structure.SizeZ) {
				return null;
			}
			Block b = p.structure.Get(sx, sy, sz);
			if (b.id == BlockTypes.None.id) {
				return null;
			}
			return b;
		}

		private struct Placement
		{
			public CompressedStructure structure;
			public int x, y, z;
		}

		/// <summary>The structure of a cell, drawn from the seed and the cell: layer 0 sits on the surface, each deeper layer 16 blocks lower.</summary>
		private Placement PlacementIn(int cx, int cz)
		{
			Prng prng = new Prng(seed + "/" + cx + "/" + cz);
			int size = 1 << CellLog;
			int ax = (cx << CellLog) + size / 2, az = (cz << CellLog) + size / 2;
			StructureIndex.Entry e = index.Pick(GetBiome(ax, az), prng);
			Placement p = new Placement();
			if (e == null) {
				return p;
			}
			CompressedStructure s = e.structure;
			int freeX = System.Math.Max(1, size - s.SizeX), freeZ = System.Math.Max(1, size - s.SizeZ);
			p.x = (cx << CellLog) + prng.Next(freeX);
			p.z = (cz << CellLog) + prng.Next(freeZ);
			p.y = UnityEngine.Mathf.FloorToInt(GetTerrainHeight(p.x, p.z)) - 16 * e.layer;
			p.structure = s;
			return p;
		}
	}
}

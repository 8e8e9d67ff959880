using System.Collections.Generic;
using Blocksters.MathLib;

namespace Blocksters.Terrain.generator
{
	/// <summary>The structures that may be placed in each biome, with their layer and their chance (percent) per placement cell.</summary>
	public class StructureIndex
	{
		public class Entry
		{
			public byte layer;
			public byte probability;
			public CompressedStructure structure;
		}

		private readonly Dictionary<Biome, List<Entry>> byBiome = new Dictionary<Biome, List<Entry>>();

		public void Add(Biome biome, byte layer, byte probability, CompressedStructure structure)
		{
			List<Entry> list;
			if (!byBiome.TryGetValue(biome, out list)) {
				list = new List<Entry>();
				byBiome.Add(biome, list);
			}
			list.Add(new Entry { layer = layer, probability = probability, structure = structure });
		}

		/// <summary>One draw of 0..99 against the biome's entries in turn: the first whose chances cover it, or null.</summary>
		public Entry Pick(Biome biome, Prng prng)
		{
			List<Entry> list;
			if (!byBiome.TryGetValue(biome, out list)) {
				return null;
			}
			int roll = prng.Next(100);
			int sum = 0;
			foreach (Entry e in list) {
				sum += e.probability;
				if (roll < sum) {
					return e;
				}
			}
			return null;
		}
	}
}

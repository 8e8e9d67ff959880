namespace Blocksters.Terrain
{
	/// <summary>The kinds of land; the game indexes its per-biome tables (sounds, creatures) by the value.</summary>
	public enum Biome
	{
		tundra,
		taiga,
		borialForest,
		elvenForest,
		elvenSpace,
		rainForest,
		desert,
		mesa,
		Cave,
		UNDERGROUND
	}
}

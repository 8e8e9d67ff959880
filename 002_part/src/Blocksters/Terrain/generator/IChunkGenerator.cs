using Blocksters.Terrain.chunk;

namespace Blocksters.Terrain.generator
{
	/// <summary>Makes the untouched terrain of a world from its seed: the same seed always gives the same blocks.</summary>
	public interface IChunkGenerator
	{
		Block get(int x, int y, int z);
		float GetTerrainHeight(int x, int z);
		SurfaceProperties GetEnvironment(int x, int z);
		void Generate(Chunk chunk);
	}
}

namespace Blocksters.Terrain
{
	/// <summary>What the land is like at a column: its biome, the height of its surface and the depth of its cave floor.</summary>
	public struct SurfaceProperties
	{
		public Biome biome;
		public int height;
		public int depth;
	}
}

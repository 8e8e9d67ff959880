using Blocksters.Terrain.chunk;

namespace Blocksters.Terrain.light
{
	/// <summary>
	/// Stand-in for light propagation: within a chunk, cells down to the first solid block of each
	/// column get full sky light and the rest none; no coloured light and no spreading.
	/// </summary>
	public static class SkyLight
	{
		public static void Light(Chunk chunk)
		{
			for (int x = 0; x < Chunk.Size; x++) {
				for (int z = 0; z < Chunk.Size; z++) {
					bool open = true;
					for (int y = Chunk.Size - 1; y >= 0; y--) {
						Block b = chunk[x, y, z];
						if (b.type.solid) {
							open = false;
						}
						b.light = open ? BlockLight.SUN : BlockLight.DARK;
						chunk[x, y, z] = b;
					}
				}
			}
		}
	}
}

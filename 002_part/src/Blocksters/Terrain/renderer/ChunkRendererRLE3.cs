using Blocksters.Terrain.chunk;

namespace Blocksters.Terrain.renderer
{
	/// <summary>
	/// Stand-in for the chunk mesh renderer: it counts the faces it would draw (a solid or liquid
	/// block's face towards a cell of another kind inside the chunk, or at the chunk's edge) and
	/// draws nothing.
	/// </summary>
	public class ChunkRendererRLE3 : IChunkRenderer
	{
		public MeshParams Render(Chunk chunk)
		{
			MeshParams mesh = new MeshParams();
			int n = Chunk.Size;
			for (int y = 0; y < n; y++) {
				for (int z = 0; z < n; z++) {
					for (int x = 0; x < n; x++) {
						BlockType t = chunk[x, y, z].type;
						if (!t.solid && !t.liquid) {
							continue;
						}
						int faces = Open(chunk, t, x + 1, y, z) + Open(chunk, t, x - 1, y, z) + Open(chunk, t, x, y + 1, z)
							+ Open(chunk, t, x, y - 1, z) + Open(chunk, t, x, y, z + 1) + Open(chunk, t, x, y, z - 1);
						if (t.liquid) {
							mesh.liquidFaces += faces;
						} else {
							mesh.solidFaces += faces;
						}
					}
				}
			}
			return mesh.Faces == 0 ? null : mesh;
		}

		private static int Open(Chunk chunk, BlockType t, int x, int y, int z)
		{
			if (x < 0 || y < 0 || z < 0 || x >= Chunk.Size || y >= Chunk.Size || z >= Chunk.Size) {
				return 1;
			}
			BlockType n = chunk[x, y, z].type;
			if (t.liquid) {
				return n.solid || n.liquid ? 0 : 1;
			}
			return n.solid ? 0 : 1;
		}
	}
}

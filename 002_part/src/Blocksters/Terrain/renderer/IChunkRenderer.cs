using Blocksters.Terrain.chunk;

namespace Blocksters.Terrain.renderer
{
	public interface IChunkRenderer
	{
		/// <summary>The mesh of a chunk, or null when it shows nothing.</summary>
		MeshParams Render(Chunk chunk);
	}
}

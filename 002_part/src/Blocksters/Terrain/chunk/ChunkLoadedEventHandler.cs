using System.Collections.Generic;
using Blocksters.MathLib;

namespace Blocksters.Terrain.chunk
{
	/// <summary>A chunk came into the world or changed; a higher priority is nearer the player.</summary>
	public delegate void ChunkLoadedEventHandler(Chunk chunk, int priority);
}

/*
 * Handlers of IWorld.ChunkDroppedEvent receive the chunk that was dropped.
 */
using System.Collections.Generic;
using Blocksters.MathLib;

namespace Blocksters.Terrain.chunk
{
	public delegate void ChunkDroppedEventHandler(Chunk chunk);
}

/*
 * Signature of the event raised with the world cell and the block just set.
 */
using System.Collections.Generic;
using Blocksters.MathLib;

namespace Blocksters.Terrain.chunk
{
	public delegate void BlockPlacedDelegate(Vector3i coord, Block block);
}

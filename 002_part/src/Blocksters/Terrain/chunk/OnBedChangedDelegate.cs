/*
 * Handlers of IWorld.BedChanged receive a list of beds.
 */
using System.Collections.Generic;
using Blocksters.MathLib;

namespace Blocksters.Terrain.chunk
{
	public delegate void OnBedChangedDelegate(List<Bed> beds);
}

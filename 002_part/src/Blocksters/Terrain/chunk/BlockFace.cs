using Blocksters.MathLib;

namespace Blocksters.Terrain.chunk
{
	/// <summary>The six faces of a cell: 0 top, 1 bottom, 2 north (+Z), 3 east (+X), 4 south (-Z), 5 west (-X).</summary>
	public static class BlockFace
	{
		public const int Top = 0, Bottom = 1, North = 2, East = 3, South = 4, West = 5;

		/// <summary>Outward normal of each face.</summary>
		public static readonly Vector3i[] normal = {
			new Vector3i(0, 1, 0), new Vector3i(0, -1, 0),
			new Vector3i(0, 0, 1), new Vector3i(1, 0, 0),
			new Vector3i(0, 0, -1), new Vector3i(-1, 0, 0)
		};
	}
}

namespace Blocksters.Terrain.renderer
{
	/// <summary>Face numbers for BlockType.GetSurface, as in BlockFace.</summary>
	public static class SurfaceType
	{
		public const int TOP = 0;
		public const int BOTTOM = 1;
		public const int FRONT = 2;
		public const int RIGHT = 3;
		public const int BACK = 4;
		public const int LEFT = 5;
	}
}

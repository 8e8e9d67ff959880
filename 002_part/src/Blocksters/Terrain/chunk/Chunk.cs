using Blocksters.MathLib;

namespace Blocksters.Terrain.chunk
{
	/// <summary>A cube of Size³ blocks whose lowest corner is Origin (in voxels, a multiple of Size on each axis).</summary>
	public class Chunk
	{
		public const int LogSize = 4;
		public const int Size = 1 << LogSize;
		public const int Mask = Size - 1;

		public readonly Vector3i Origin;
		public readonly Block[] blocks = new Block[Size * Size * Size];

		/// <summary>Changed since it was generated or loaded, so it is saved.</summary>
		public bool changed;

		public Chunk(Vector3i origin)
		{
			Origin = origin;
		}

		/// <summary>The chunk holding a voxel has this origin.</summary>
		public static Vector3i OriginOf(int x, int y, int z)
		{
			return new Vector3i(x & ~Mask, y & ~Mask, z & ~Mask);
		}

		public static int Index(int lx, int ly, int lz)
		{
			return (ly << (2 * LogSize)) | (lz << LogSize) | lx;
		}

		/// <summary>By coordinates local to the chunk (0..Size-1).</summary>
		public Block this[int lx, int ly, int lz] {
			get { return blocks[Index(lx, ly, lz)]; }
			set { blocks[Index(lx, ly, lz)] = value; }
		}

		public override string ToString()
		{
			return "Chunk " + Origin;
		}
	}
}

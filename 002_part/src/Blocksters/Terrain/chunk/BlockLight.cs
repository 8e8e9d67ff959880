/*
 * Holds four light channels per cell with value equality over all four. DARK is all zero, and SUN
 * has only full sky light.
 */
using System;

namespace Blocksters.Terrain.chunk
{
	/// <summary>The light in a cell: coloured light R, G, B and sky light S, each 0..15.</summary>
	[Serializable]
	public struct BlockLight
	{
		public byte R;
		public byte G;
		public byte B;
		public byte S;

		public static readonly BlockLight DARK = new BlockLight(0, 0, 0, 0);
		public static readonly BlockLight SUN = new BlockLight(0, 0, 0, 15);

		public BlockLight(byte r, byte g, byte b, byte s)
		{
			R = r;
			G = g;
			B = b;
			S = s;
		}

		public static bool operator ==(BlockLight a, BlockLight b) { return a.R == b.R && a.G == b.G && a.B == b.B && a.S == b.S; }
		public static bool operator !=(BlockLight a, BlockLight b) { return !(a == b); }

		public override bool Equals(object obj)
		{
			return obj is BlockLight && this == (BlockLight)obj;
		}

		public override int GetHashCode()
		{
			// Four bits per channel, so with every channel in 0..15 no two lights share a hash;
			// e.g. R 1, S 15 gives 0xF001.
			return R | (G << 4) | (B << 8) | (S << 12);
		}
	}
}

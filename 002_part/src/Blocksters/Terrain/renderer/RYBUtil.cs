using System.Collections.Generic;
using UnityEngine;

namespace Blocksters.Terrain.renderer
{
	/// <summary>
	/// Packing of a block's data byte: the low six bits are a RYB colour (blue in bits 0-1, yellow
	/// in bits 2-3, red in bits 4-5, each 0..3 parts of dye, so that a Blue Dye is 1, a Yellow 4 and
	/// a Red 16) and the high two bits the facing of an oriented block (faces 2..5 of BlockFace; 0
	/// and 1 read back as 4 and 5).
	/// </summary>
	public static class RYBUtil
	{
		public static byte getR(byte data) { return (byte)((data >> 4) & 3); }
		public static byte getY(byte data) { return (byte)((data >> 2) & 3); }
		public static byte getB(byte data) { return (byte)(data & 3); }

		public static byte getRYB(byte r, byte y, byte b)
		{
			return (byte)((b & 3) | ((y & 3) << 2) | ((r & 3) << 4));
		}

		/// <summary>The colour bits alone.</summary>
		public static byte getColor(byte data)
		{
			return (byte)(data & 63);
		}

		public static int getFace(byte data)
		{
			int v = (data >> 6) & 3;
			return v < 2 ? v + 4 : v;
		}

		public static byte setFace(byte data, int face)
		{
			return (byte)((data & 63) | ((face & 3) << 6));
		}

		/// <summary>
		/// The colour that the dye mix gives, mixed subtractively (RYB cube corners interpolated
		/// over the parts of each dye); no dye is white.
		/// </summary>
		public static Color ToColor(byte data)
		{
			float r = getR(data) / 3f, y = getY(data) / 3f, b = getB(data) / 3f;
			// Corners of the RYB cube in RGB.
			Vector3 c000 = new Vector3(1, 1, 1), c100 = new Vector3(1, 0, 0), c010 = new Vector3(1, 1, 0), c001 = new Vector3(0.163f, 0.373f, 0.6f);
			Vector3 c110 = new Vector3(1, 0.5f, 0), c101 = new Vector3(0.5f, 0, 0.5f), c011 = new Vector3(0, 0.66f, 0.2f), c111 = new Vector3(0.2f, 0.094f, 0);
			Vector3 x00 = Vector3.Lerp(c000, c100, r), x10 = Vector3.Lerp(c010, c110, r);
			Vector3 x01 = Vector3.Lerp(c001, c101, r), x11 = Vector3.Lerp(c011, c111, r);
			Vector3 v = Vector3.Lerp(Vector3.Lerp(x00, x10, y), Vector3.Lerp(x01, x11, y), b);
			return new Color(v.x, v.y, v.z, 1f);
		}

		public static Color32 ToRGB32(this byte hue)
		{
			return ToColor(hue);
		}

		/// <summary>Where each of the 64 colours sits in the 8×8 colour palette texture (x, y).</summary>
		public static IEnumerable<Vector2> RGBEnc {
			get {
				for (int i = 0; i < 64; i++) {
					yield return new Vector2(i % 8, i / 8);
				}
			}
		}
	}
}

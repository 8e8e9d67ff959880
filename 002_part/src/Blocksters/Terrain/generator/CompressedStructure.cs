using System.IO;
using Blocksters.Terrain.chunk;

namespace Blocksters.Terrain.generator
{
	/// <summary>
	/// A block structure read from a structure asset: three little-endian int32 sizes (X, Y, Z),
	/// then runs of (count, block id, data) bytes filling the box in x, then z, then y order.
	/// </summary>
	public class CompressedStructure
	{
		public readonly int SizeX;
		public readonly int SizeY;
		public readonly int SizeZ;
		private readonly byte[] ids;
		private readonly byte[] data;

		public CompressedStructure(BinaryReader input)
		{
			SizeX = input.ReadInt32();
			SizeY = input.ReadInt32();
			SizeZ = input.ReadInt32();
			if (SizeX <= 0 || SizeY <= 0 || SizeZ <= 0 || (long)SizeX * SizeY * SizeZ > 1 << 24) {
				throw new InvalidDataException("Bad structure size " + SizeX + "x" + SizeY + "x" + SizeZ);
			}
			int n = SizeX * SizeY * SizeZ;
			ids = new byte[n];
			data = new byte[n];
			int i = 0;
			while (i < n) {
				int count = input.ReadByte();
				byte id = input.ReadByte();
				byte d = input.ReadByte();
				if (BlockTypes.GetById(id) == null) {
					throw new InvalidDataException("Unknown block id " + id);
				}
				for (int k = 0; k < count && i < n; k++, i++) {
					ids[i] = id;
					data[i] = d;
				}
			}
		}

		public Block Get(int x, int y, int z)
		{
			int i = (y * SizeZ + z) * SizeX + x;
			return new Block(BlockTypes.GetById(ids[i]), data[i]);
		}
	}
}

using System;

namespace Blocksters.Terrain.chunk
{
	/// <summary>One cell of the world: its type id, its data byte (colour, facing, creature…) and its light. Equal when type and data are (light is the world's lighting of the cell, not part of what the block is).</summary>
	[Serializable]
	public struct Block
	{
		public byte id;
		public byte data;
		public BlockLight light;

		/// <summary>Throws for a type that is not in BlockTypes.</summary>
		public Block(BlockType type) : this(type, 0, BlockLight.DARK)
		{
		}

		public Block(BlockType type, byte data) : this(type, data, BlockLight.DARK)
		{
		}

		/// <summary>A spawner block, its data naming the creature.</summary>
		public Block(BlockType type, MOBTypes mob) : this(type, (byte)mob, BlockLight.DARK)
		{
		}

		public Block(BlockType type, byte data, BlockLight light)
		{
			if (type == null || BlockTypes.GetById(type.id) != type) {
				throw new ArgumentException("Not a block type: " + (type == null ? "null" : type.name));
			}
			id = type.id;
			this.data = data;
			this.light = light;
		}

		public BlockType type { get { return BlockTypes.GetById(id); } }

		public bool IsSolid { get { return type.solid; } }

		public bool IsLiquid { get { return type.liquid; } }

		public static bool operator ==(Block a, Block b) { return a.id == b.id && a.data == b.data; }
		public static bool operator !=(Block a, Block b) { return !(a == b); }

		public override bool Equals(object obj)
		{
			return obj is Block && this == (Block)obj;
		}

		public override int GetHashCode()
		{
			return id | (data << 8);
		}

		public override string ToString()
		{
			return type.name + ":" + data;
		}
	}
}

using System;

namespace Blocksters.Terrain
{
	/// <summary>A stack kept in a chest or device: item name, data and count (count 0 is an empty slot).</summary>
	[Serializable]
	public struct LootItem
	{
		public string name;
		public byte data;
		public int count;
	}
}

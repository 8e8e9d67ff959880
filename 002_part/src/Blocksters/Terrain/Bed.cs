using System;
using Blocksters.MathLib;

namespace Blocksters.Terrain
{
	/// <summary>A bed placed in the world: where it stands and the name the player gave it.</summary>
	[Serializable]
	public class Bed
	{
		public Vector3i coord;
		public string name;

		public Bed(Vector3i coord, string name)
		{
			this.coord = coord;
			this.name = name;
		}

		public override string ToString()
		{
			return name + " " + coord;
		}
	}
}

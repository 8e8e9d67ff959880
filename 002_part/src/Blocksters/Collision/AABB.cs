using UnityEngine;

namespace Blocksters.Collision
{
	/// <summary>An axis-aligned box, relative to the position of what it encloses.</summary>
	public struct AABB
	{
		public Vector3 min;
		public Vector3 max;

		public AABB(Vector3 min, Vector3 max)
		{
			this.min = min;
			this.max = max;
		}
	}
}

using UnityEngine;

namespace Blocksters.MathLib
{
	public static class BoundsExtensions
	{
		/// <summary>
		/// True when the bounds overlap the unit cell at voxel (touching faces do not count);
		/// normal gets the axis of least penetration, pointing from the cell towards the bounds.
		/// </summary>
		public static bool IntersectVoxel(this Bounds b, Vector3i voxel, out Vector3 normal)
		{
			Vector3 min = b.min;
			Vector3 max = b.max;
			float[] push = {
				(voxel.X + 1) - min.x, max.x - voxel.X,
				(voxel.Y + 1) - min.y, max.y - voxel.Y,
				(voxel.Z + 1) - min.z, max.z - voxel.Z
			};
			normal = Vector3.zero;
			int best = -1;
			for (int i = 0; i < 6; i++) {
				if (push[i] <= 0f) {
					return false;
				}
				if (best < 0 || push[i] < push[best]) {
					best = i;
				}
			}
			float sign = (best % 2 == 0) ? 1f : -1f;
			if (best < 2) {
				normal = new Vector3(sign, 0, 0);
			} else if (best < 4) {
				normal = new Vector3(0, sign, 0);
			} else {
				normal = new Vector3(0, 0, sign);
			}
			return true;
		}
	}
}

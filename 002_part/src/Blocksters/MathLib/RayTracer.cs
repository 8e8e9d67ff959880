using System.Collections.Generic;
using UnityEngine;

namespace Blocksters.MathLib
{
	/// <summary>
	/// Walks the unit cells that a ray passes through, in order, starting with the cell that
	/// holds the origin (voxel traversal). The walk never ends by itself: callers stop it.
	/// Faces are numbered as in Blocksters.Terrain.chunk.BlockFace (0 top, 1 bottom, 2 north +Z,
	/// 3 east +X, 4 south -Z, 5 west -X).
	/// </summary>
	public class RayTracer
	{
		public struct Hit
		{
			public int x;
			public int y;
			public int z;
			/// <summary>The face of this cell that the ray came in through (its normal points back at the ray).</summary>
			public int face;
			/// <summary>The face the ray came in through at the previous cell.</summary>
			public int prevFace;
		}

		public static IEnumerable<Hit> trace(Vector3 pos, Vector3 dir)
		{
			int x = Mathf.FloorToInt(pos.x), y = Mathf.FloorToInt(pos.y), z = Mathf.FloorToInt(pos.z);
			int stepX = dir.x > 0 ? 1 : (dir.x < 0 ? -1 : 0);
			int stepY = dir.y > 0 ? 1 : (dir.y < 0 ? -1 : 0);
			int stepZ = dir.z > 0 ? 1 : (dir.z < 0 ? -1 : 0);
			int faceX = stepX > 0 ? 5 : 3, faceY = stepY > 0 ? 1 : 0, faceZ = stepZ > 0 ? 4 : 2;

			double tMaxX = Boundary(pos.x, x, stepX, dir.x), tMaxY = Boundary(pos.y, y, stepY, dir.y), tMaxZ = Boundary(pos.z, z, stepZ, dir.z);
			double tDeltaX = stepX != 0 ? 1.0 / System.Math.Abs(dir.x) : double.PositiveInfinity;
			double tDeltaY = stepY != 0 ? 1.0 / System.Math.Abs(dir.y) : double.PositiveInfinity;
			double tDeltaZ = stepZ != 0 ? 1.0 / System.Math.Abs(dir.z) : double.PositiveInfinity;

			// The start cell counts as entered across the face that the main axis of the ray points away from.
			float ax = Mathf.Abs(dir.x), ay = Mathf.Abs(dir.y), az = Mathf.Abs(dir.z);
			int face = ax >= ay && ax >= az ? faceX : (ay >= az ? faceY : faceZ);
			Hit hit = new Hit { x = x, y = y, z = z, face = face, prevFace = face };
			yield return hit;
			if (stepX == 0 && stepY == 0 && stepZ == 0) {
				yield break;
			}
			while (true) {
				int prev = hit.face;
				if (tMaxX <= tMaxY && tMaxX <= tMaxZ) {
					x += stepX;
					tMaxX += tDeltaX;
					face = faceX;
				} else if (tMaxY <= tMaxZ) {
					y += stepY;
					tMaxY += tDeltaY;
					face = faceY;
				} else {
					z += stepZ;
					tMaxZ += tDeltaZ;
					face = faceZ;
				}
				hit = new Hit { x = x, y = y, z = z, face = face, prevFace = prev };
				yield return hit;
			}
		}

		private static double Boundary(float p, int cell, int step, float d)
		{
			if (step > 0) {
				return (cell + 1 - p) / (double)d;
			}
			if (step < 0) {
				return (cell - p) / (double)d;
			}
			return double.PositiveInfinity;
		}
	}
}

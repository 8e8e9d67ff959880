using System.Collections.Generic;
using Blocksters.Collision;
using Blocksters.Logger;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using UnityEngine;

namespace Blocksters.Terrain.collider
{
	/// <summary>
	/// Moves a box through the voxel world without entering solid blocks: the move is made one
	/// axis at a time (Y, then X, then Z), each cut short at the first solid cell in its way.
	/// Cells the box already overlaps do not stop it, so it can get out of them.
	/// </summary>
	public class AABBTerrainCollider
	{
		private const float Skin = 0.001f;

		public event CollideDelegate OnCollide;
		public bool debug;
		public AABB aabb { get; set; }

		private readonly IWorld world;

		public AABBTerrainCollider(AABB aabb, IWorld world)
		{
			this.aabb = aabb;
			this.world = world;
		}

		/// <summary>The part of delta that can be made from position; flags tell which sides were blocked.</summary>
		public Vector3 ClipMove(Vector3 position, Vector3 delta, out CollisionFlags flags)
		{
			flags = CollisionFlags.None;
			Vector3 pos = position;
			Vector3 result = Vector3.zero;
			int[] order = { 1, 0, 2 };
			foreach (int axis in order) {
				float d = Get(delta, axis);
				if (d == 0f) {
					continue;
				}
				float moved = MoveAxis(pos, axis, d);
				if (moved != d) {
					if (axis == 1) {
						flags |= d < 0 ? CollisionFlags.Below : CollisionFlags.Above;
					} else {
						flags |= CollisionFlags.Sides;
					}
				}
				pos = Add(pos, axis, moved);
				result = Add(result, axis, moved);
			}
			return result;
		}

		private static float Get(Vector3 v, int axis)
		{
			return axis == 0 ? v.x : (axis == 1 ? v.y : v.z);
		}

		private static Vector3 Add(Vector3 v, int axis, float d)
		{
			if (axis == 0) v.x += d; else if (axis == 1) v.y += d; else v.z += d;
			return v;
		}

		private float MoveAxis(Vector3 pos, int axis, float d)
		{
			Vector3 min = pos + aabb.min;
			Vector3 max = pos + aabb.max;
			Vector3 tmin = min, tmax = max;
			if (d > 0) {
				tmax = Add(tmax, axis, d);
			} else {
				tmin = Add(tmin, axis, d);
			}
			float allowed = d;
			TerrainColliderHit stop = null;
			List<TerrainColliderHit> overlaps = null;
			int x0 = Mathf.FloorToInt(tmin.x + Skin), x1 = Mathf.FloorToInt(tmax.x - Skin);
			int y0 = Mathf.FloorToInt(tmin.y + Skin), y1 = Mathf.FloorToInt(tmax.y - Skin);
			int z0 = Mathf.FloorToInt(tmin.z + Skin), z1 = Mathf.FloorToInt(tmax.z - Skin);
			for (int x = x0; x <= x1; x++) {
				for (int y = y0; y <= y1; y++) {
					for (int z = z0; z <= z1; z++) {
						Block block = world[x, y, z];
						if (!block.IsSolid) {
							continue;
						}
						Vector3i cell = new Vector3i(x, y, z);
						float lo = cell.Y, hi = cell.Y + 1;
						if (axis == 0) { lo = x; hi = x + 1; } else if (axis == 2) { lo = z; hi = z + 1; }
						if (Get(max, axis) - Skin > lo && Get(min, axis) + Skin < hi) {
							// Already inside this cell: it does not block.
							if (overlaps == null) {
								overlaps = new List<TerrainColliderHit>();
							}
							overlaps.Add(new TerrainColliderHit { voxel = cell, block = block, point = pos, overlap = true });
							continue;
						}
						float can = d > 0 ? lo - Get(max, axis) : hi - Get(min, axis);
						if (d > 0 ? can < allowed : can > allowed) {
							allowed = can;
							Vector3i n = Vector3i.Zero;
							if (axis == 0) n.X = d > 0 ? -1 : 1; else if (axis == 1) n.Y = d > 0 ? -1 : 1; else n.Z = d > 0 ? -1 : 1;
							Vector3 point = Add(pos, axis, (d > 0 ? lo : hi) - Get(pos, axis));
							stop = new TerrainColliderHit { voxel = cell, block = block, normal = n, point = point };
						}
					}
				}
			}
			if (debug && stop != null) {
				LogManager.Log(typeof(AABBTerrainCollider), Level.Debug, "clip on axis " + axis + " at " + stop.voxel);
			}
			if (OnCollide != null) {
				if (overlaps != null) {
					foreach (TerrainColliderHit h in overlaps) {
						OnCollide(h);
					}
				}
				if (stop != null) {
					OnCollide(stop);
				}
			}
			if (stop != null && Mathf.Abs(allowed) < Skin) {
				allowed = 0f;
			}
			return allowed;
		}
	}
}

/*
 * Holds an integer cell coordinate with component-wise arithmetic, value equality and a hash, so
 * it can key the chunk and data dictionaries. Floor maps a world point to its cell, ShiftRight
 * maps cells to a coarser grid, and the implicit conversion passes it where a Vector3 is expected.
 */
using System;
using UnityEngine;

namespace Blocksters.MathLib
{
	/// <summary>A voxel coordinate: three ints with value equality, usable as a dictionary key and in saved data.</summary>
	[Serializable]
	public struct Vector3i
	{
		public int X;
		public int Y;
		public int Z;

		public static readonly Vector3i Zero = new Vector3i(0, 0, 0);

		public Vector3i(int x, int y, int z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		/// <summary>The cell that holds the point.</summary>
		public static Vector3i Floor(Vector3 v)
		{
			return new Vector3i(Mathf.FloorToInt(v.x), Mathf.FloorToInt(v.y), Mathf.FloorToInt(v.z));
		}

		/// <summary>Arithmetic shift of each axis, e.g. voxel to chunk coordinates.</summary>
		public Vector3i ShiftRight(int bits)
		{
			// >> on int rounds towards negative infinity, so with bits 4, -1 gives -1 and 15 gives
			// 0, the same as flooring a division by 16.
			return new Vector3i(X >> bits, Y >> bits, Z >> bits);
		}

		public int LengthSquared()
		{
			// Squared length, enough to order by distance without a square root; e.g. (1, -2, 2)
			// gives 9.
			return X * X + Y * Y + Z * Z;
		}

		public static Vector3i operator +(Vector3i a, Vector3i b) { return new Vector3i(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
		public static Vector3i operator -(Vector3i a, Vector3i b) { return new Vector3i(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
		public static Vector3i operator -(Vector3i a) { return new Vector3i(-a.X, -a.Y, -a.Z); }
		public static Vector3i operator *(Vector3i a, int k) { return new Vector3i(a.X * k, a.Y * k, a.Z * k); }
		public static bool operator ==(Vector3i a, Vector3i b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z; }
		public static bool operator !=(Vector3i a, Vector3i b) { return !(a == b); }

		public static implicit operator Vector3(Vector3i v)
		{
			return new Vector3(v.X, v.Y, v.Z);
		}

		public override bool Equals(object obj)
		{
			return obj is Vector3i && this == (Vector3i)obj;
		}

		public override int GetHashCode()
		{
			return (X * 73856093) ^ (Y * 19349663) ^ (Z * 83492791);
		}

		public override string ToString()
		{
			return "(" + X + ", " + Y + ", " + Z + ")";
		}
	}
}

/*
 * Compares Vector3i keys through its own == and GetHashCode, for dictionaries and sets.
 */
using System.Collections.Generic;

namespace Blocksters.MathLib
{
	public class Vector3iEqualityComparer : IEqualityComparer<Vector3i>
	{
		public bool Equals(Vector3i a, Vector3i b)
		{
			return a == b;
		}

		public int GetHashCode(Vector3i v)
		{
			return v.GetHashCode();
		}
	}
}

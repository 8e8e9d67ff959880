// Stand-in of the Unity engine: LayerMask.
using System;

namespace UnityEngine
{
	// A bit set of layers; converts to and from int.
	[Serializable]
	public struct LayerMask
	{
		private int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask = new LayerMask();
			mask.m_Mask = intVal;
			return mask;
		}
	}
}

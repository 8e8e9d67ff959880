using UnityEngine;

namespace Blocksters.Terrain.renderer
{
	/// <summary>Shared mesh settings: the texture atlas cells (set by AtlasLoader) that faces take their UVs from.</summary>
	public static class MeshBuilder
	{
		public static Rect[] textureUv = new Rect[0];
	}
}

namespace Blocksters.Terrain.renderer
{
	/// <summary>What a chunk's mesh would hold: the number of visible faces, solid and liquid (see ChunkRendererRLE3).</summary>
	public class MeshParams
	{
		public int solidFaces;
		public int liquidFaces;

		public int Faces { get { return solidFaces + liquidFaces; } }
	}
}

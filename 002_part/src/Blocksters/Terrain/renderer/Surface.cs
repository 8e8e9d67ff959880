namespace Blocksters.Terrain.renderer
{
	/// <summary>The look of one face of a block: atlas texture index (8 a row), material index and RYB hue.</summary>
	public struct Surface
	{
		public int Texture;
		public int Material;
		public byte Hue;
	}
}

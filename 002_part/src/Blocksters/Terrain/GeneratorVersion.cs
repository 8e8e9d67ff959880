namespace Blocksters.Terrain
{
	/// <summary>The terrain generator version of the current world: "2" for worlds made now, "1" for older ones (set as a world is opened or its "version" saved).</summary>
	public static class GeneratorVersion
	{
		public static string version = "2";
	}
}

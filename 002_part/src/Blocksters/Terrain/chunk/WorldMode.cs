namespace Blocksters.Terrain.chunk
{
	/// <summary>
	/// The rules a world is played by. The menu makes Survival (its "Story" box), Creative and
	/// Hardcore worlds; Free is the mode when no saved world is loaded. The other values are
	/// tested by some game files but no world is made with them.
	/// </summary>
	public enum WorldMode
	{
		Free,
		Survival,
		Creative,
		Hardcore,
		Blockleons,
		Coop,
		Custom,
		Defend,
		FLAT,
		FLY,
		Island,
		Journey,
		Legacy,
		Sandbox,
		Village,
		World,
		network
	}
}

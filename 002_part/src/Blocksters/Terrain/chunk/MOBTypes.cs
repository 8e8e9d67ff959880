namespace Blocksters.Terrain.chunk
{
	/// <summary>
	/// Creatures by name: the names are those of their prefabs, the value is the byte a spawner
	/// block keeps in its data. 0 means none; 255 stands for any creature in achievements.
	/// </summary>
	public enum MOBTypes : byte
	{
		None = 0,
		HUMMINGBIRD,
		BlackBirdSpawner,
		Zombie,
		Deer,
		Horse,
		Wizard,
		Ghost,
		Dog,
		Mech,
		Dragon
	}
}

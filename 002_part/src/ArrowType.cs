/// <summary>
/// Names six arrow kinds, with Regular as 0 through Teleport as 5.
/// </summary>
public enum ArrowType
{
	Regular,
	Poisoned,
	Fire,
	Magic,
	Explosive,
	Teleport,
}

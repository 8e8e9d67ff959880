/*
 * What a crafting search finds: a recipe that can make its result from a grid, and take its
 * ingredients out of the grid.
 */
public interface IRecipe
{
	string name { get; }
	InvGameItem result { get; }
	int MaxCraft(Recipe source);
	int Consume(Recipe source, int count);
}

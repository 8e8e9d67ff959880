// Stands in for the Behave-generated behaviour library of birds (LibraryType.Byrds).
using System;
using Behave.Runtime;
using Tree = Behave.Runtime.Tree;

public class BLBehaviourLibraryByrds
{
	public enum TreeType
	{
		Bird,
		Flapper,
		BirdOfPrey
	}

	public static Tree InstantiateTree(TreeType type, BABehaviourLibrary_BehaviourImpl agent)
	{
		BLNodes n = new BLNodes(agent);
		switch (type) {
		case TreeType.Bird:
			// Glides level at 0.6 and flees when hit.
			return n.Root(5f, n.Timid(n.Glide(0.6f)), n.Die());
		case TreeType.Flapper:
			// Uses Swim with the "fly" clip, so it moves in three dimensions, unlike Bird.
			return n.Root(5f, n.Timid(n.Swim("fly", 0.6f)), n.Die());
		case TreeType.BirdOfPrey:
			// Hunts within 16, else glides; it never flees.
			return n.Root(5f, Tree.Selector(n.Hunt(16f, n.Bite()), n.Glide(0.6f)), n.Die());
		}
		// Reached only by a value outside the three names.
		throw new ArgumentException("No tree " + type);
	}
}

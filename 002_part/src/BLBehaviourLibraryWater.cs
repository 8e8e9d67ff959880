// Stands in for the Behave-generated behaviour library of water creatures (LibraryType.Aquatic).
using System;
using Behave.Runtime;
using Tree = Behave.Runtime.Tree;

public class BLBehaviourLibraryWater
{
	public enum TreeType
	{
		Fish,
		Predator
	}

	public static Tree InstantiateTree(TreeType type, BABehaviourLibrary_BehaviourImpl agent)
	{
		BLNodes n = new BLNodes(agent);
		switch (type) {
		case TreeType.Fish:
			// Swims in three dimensions at 0.5 and flees when hit.
			return n.Root(5f, n.Timid(n.Swim("swim", 0.5f)), n.Die());
		case TreeType.Predator:
			// Hunts within 12, else swims; it never flees.
			return n.Root(5f, Tree.Selector(n.Hunt(12f, n.Bite()), n.Swim("swim", 0.5f)), n.Die());
		}
		throw new ArgumentException("No tree " + type);
	}
}

// Stands in for the Behave-generated behaviour library of prehistoric creatures (LibraryType.Prehistoric).
using System;
using Behave.Runtime;
using Tree = Behave.Runtime.Tree;

public class BLBehaviourLibraryPrehistoric
{
	public enum TreeType
	{
		Herbivore,
		Raptor,
		Rex
	}

	public static Tree InstantiateTree(TreeType type, BABehaviourLibrary_BehaviourImpl agent)
	{
		BLNodes n = new BLNodes(agent);
		switch (type) {
		// Wanders at 0.4 and flees when hit.
		case TreeType.Herbivore:
			return n.Root(5f, n.Timid(n.Wander(0.4f)), n.Die());
		// Hunts within 18 and pounces, else wanders faster, at 0.6.
		case TreeType.Raptor:
			return n.Root(5f, Tree.Selector(n.Hunt(18f, n.Pounce()), n.Wander(0.6f)), n.Die());
		// Has the widest hunt range in this library, 24.
		case TreeType.Rex:
			return n.Root(5f, Tree.Selector(n.Hunt(24f, n.Bite()), n.Wander(0.4f)), n.Die());
		}
		throw new ArgumentException("No tree " + type);
	}
}

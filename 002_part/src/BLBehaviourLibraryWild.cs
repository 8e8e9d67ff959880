// Stands in for the Behave-generated behaviour library of wild animals (LibraryType.Wild).
using System;
using Behave.Runtime;
using Tree = Behave.Runtime.Tree;

public class BLBehaviourLibraryWild
{
	public enum TreeType
	{
		Passive,
		Neutral,
		Predator
	}

	public static Tree InstantiateTree(TreeType type, BABehaviourLibrary_BehaviourImpl agent)
	{
		BLNodes n = new BLNodes(agent);
		switch (type) {
		case TreeType.Passive:
			// Wanders fastest, at 0.6, and flees when hit.
			return n.Root(5f, n.Timid(n.Wander(0.6f)), n.Die());
		case TreeType.Neutral:
			// Bites within 12 once angered by the player; it never flees.
			return n.Root(5f, n.Neutral(12f, n.Bite(), n.Wander(0.5f)), n.Die());
		case TreeType.Predator:
			// Hunts within 18, else wanders at 0.5.
			return n.Root(5f, Tree.Selector(n.Hunt(18f, n.Bite()), n.Wander(0.5f)), n.Die());
		}
		throw new ArgumentException("No tree " + type);
	}
}

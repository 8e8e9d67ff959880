// Stands in for the Behave-generated behaviour library of wild animals that attack on sight (LibraryType.WildAngry).
using System;
using Behave.Runtime;
using Tree = Behave.Runtime.Tree;

public class BLBehaviourLibraryWildAngry
{
	public enum TreeType
	{
		Hostile,
		Jumper
	}

	public static Tree InstantiateTree(TreeType type, BABehaviourLibrary_BehaviourImpl agent)
	{
		BLNodes n = new BLNodes(agent);
		switch (type) {
		case TreeType.Hostile:
			return n.Root(5f, Tree.Selector(n.Hunt(16f, n.Bite()), n.Wander(0.5f)), n.Die());
		case TreeType.Jumper:
			return n.Root(5f, Tree.Selector(n.Hunt(12f, n.Pounce()), n.Wander(0.5f)), n.Die());
		}
		throw new ArgumentException("No tree " + type);
	}
}

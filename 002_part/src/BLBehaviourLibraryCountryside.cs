// Stands in for the Behave-generated behaviour library of farm animals (LibraryType.Countryside).
using System;
using Behave.Runtime;
using Tree = Behave.Runtime.Tree;

public class BLBehaviourLibraryCountryside
{
	public enum TreeType
	{
		Farm,
		Bull
	}

	public static Tree InstantiateTree(TreeType type, BABehaviourLibrary_BehaviourImpl agent)
	{
		BLNodes n = new BLNodes(agent);
		switch (type) {
		case TreeType.Farm:
			// Wanders slowly at 0.3 and flees when hit.
			return n.Root(5f, n.Timid(n.Wander(0.3f)), n.Die());
		case TreeType.Bull:
			// Once angry at the player it pounces within 10; otherwise it wanders, and it never
			// flees.
			return n.Root(5f, n.Neutral(10f, n.Pounce(), n.Wander(0.3f)), n.Die());
		}
		throw new ArgumentException("No tree " + type);
	}
}

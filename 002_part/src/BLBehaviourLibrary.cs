// Stands in for the Behave-generated behaviour library of land creatures (LibraryType.Terrestrial).
using System;
using Behave.Runtime;
using Tree = Behave.Runtime.Tree;

public class BLBehaviourLibrary
{
	public enum TreeType
	{
		Passive,
		Neutral,
		Hostile,
		Jumper
	}

	/// <summary>
	/// Each call makes a new BLNodes for this agent; every root ticks at frequency 5 and ends in
	/// the shared Die sequence.
	/// </summary>
	public static Tree InstantiateTree(TreeType type, BABehaviourLibrary_BehaviourImpl agent)
	{
		BLNodes n = new BLNodes(agent);
		switch (type) {
		case TreeType.Passive:
			return n.Root(5f, n.Timid(n.Wander(0.5f)), n.Die());
		case TreeType.Neutral:
			return n.Root(5f, n.Neutral(10f, n.Bite(), n.Timid(n.Wander(0.5f))), n.Die());
		case TreeType.Hostile:
			// Hunts within 16 and bites, else wanders at 0.5.
			return n.Root(5f, Tree.Selector(n.Hunt(16f, n.Bite()), n.Wander(0.5f)), n.Die());
		case TreeType.Jumper:
			// Hunts within 12 and pounces, else wanders.
			return n.Root(5f, Tree.Selector(n.Hunt(12f, n.Pounce()), n.Wander(0.5f)), n.Die());
		}
		// Reached only by a value cast outside the four names.
		throw new ArgumentException("No tree " + type);
	}
}

// Stands in for the Behave-generated behaviour library of villagers and other people (LibraryType.NPC).
using System;
using Behave.Runtime;
using Tree = Behave.Runtime.Tree;

public class BLBehaviourLibraryNPC
{
	public enum TreeType
	{
		Villager,
		Guard,
		Trader
	}

	public static Tree InstantiateTree(TreeType type, BABehaviourLibrary_BehaviourImpl agent)
	{
		BLNodes n = new BLNodes(agent);
		switch (type) {
		case TreeType.Villager:
			// Timid wraps both greeting within 5 and wandering, so a hit villager drops either and
			// flees.
			return n.Root(5f, n.Timid(Tree.Selector(n.Greet(5f), n.Wander(0.4f))), n.Die());
		case TreeType.Guard:
			// Hunts the player only while angry, but hunts mobs at any time; otherwise it greets
			// within 5 or wanders.
			return n.Root(5f, Tree.Selector(
				n.While(agent.TickWhileAngryDecorator, 0f, n.While(agent.TickWhileTargetIsPlayerDecorator, 0f, n.Hunt(12f, n.Bite()))),
				n.While(agent.TickWhileTargetIsMobDecorator, 0f, n.Hunt(12f, n.Bite())),
				n.Greet(5f),
				n.Wander(0.4f)),
				n.Die());
		case TreeType.Trader:
			// Never wanders: it greets within 6, else idles for 2 seconds.
			return n.Root(5f, Tree.Selector(
				n.Greet(6f),
				Tree.Sequence(n.Stop(), n.Anim("idle"), n.Wait("idle", 2f))),
				n.Die());
		}
		throw new ArgumentException("No tree " + type);
	}
}

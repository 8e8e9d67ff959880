// Stands in for the Behave-generated behaviour library of magic creatures (LibraryType.Fantasy).
using System;
using Behave.Runtime;
using Tree = Behave.Runtime.Tree;

public class BLBehaviourLibraryFantasy
{
	public enum TreeType
	{
		Wizard,
		Snowman,
		Mech,
		Teleporter
	}

	public static Tree InstantiateTree(TreeType type, BABehaviourLibrary_BehaviourImpl agent)
	{
		BLNodes n = new BLNodes(agent);
		switch (type) {
		case TreeType.Wizard:
			// The order matters: healing below health 0.3 comes first, then a blast within 4, then
			// a zombie spawn followed by a fireball within 15.
			return n.Root(5f, Tree.Selector(
				n.While(agent.TickWhileNotHealthDecorator, 0.3f, n.Cast("Heal", 20f, 2f)),
				n.Hunt(4f, n.Cast("MagicBlast", 0f, 2f)),
				n.InReach(15f, Tree.Sequence(n.Act(agent.InitSpawnChildAction, null, "MobsPrefabs/Zombie", 2f), n.Cast("Fireball", 0f, 2f))),
				n.Wander(0.4f)),
				n.Die());
		// Throws snowballs at a target within 14, else wanders at 0.3.
		case TreeType.Snowman:
			return n.Root(5f, Tree.Selector(
				n.InReach(14f, n.Throw(agent.InitAttackSnowballsAction)),
				n.Wander(0.3f)),
				n.Die());
		// Fires rockets within 20 while it has them, then bites within 12.
		case TreeType.Mech:
			return n.Root(5f, Tree.Selector(
				n.While(agent.TickWhileHaveRocketsDecorator, 0f, n.InReach(20f, n.Throw(agent.InitAttackMechRocketAction))),
				n.Hunt(12f, n.Bite()),
				n.Wander(0.4f)),
				n.Die());
		// Within 20 it teleports, waits 0.6 seconds, then fights for 5 seconds with a reach of 6.
		case TreeType.Teleporter:
			return n.Root(5f, Tree.Selector(
				n.InReach(20f, Tree.Sequence(n.Act(agent.InitTeleportToTargetAction, null, "", 3f), n.Wait("teleport", 0.6f),
					n.For("fight", 5f, n.Hunt(6f, n.Bite())))),
				n.Wander(0.4f)),
				n.Die());
		}
		// Reached only by a value outside the four names.
		throw new ArgumentException("No tree " + type);
	}
}

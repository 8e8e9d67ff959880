// Stands in for the Behave-generated behaviour library of the dragon lord boss and his dragon (LibraryType.DragonLord).
using System;
using Behave.Runtime;
using Tree = Behave.Runtime.Tree;
using Node = Behave.Runtime.Tree.Node;

public class BLBehaviourLibraryDragonLord
{
	public enum TreeType
	{
		DragonLord
	}

	public static Tree InstantiateTree(TreeType type, BABehaviourLibrary_BehaviourImpl agent)
	{
		BLNodes n = new BLNodes(agent);
		switch (type) {
		case TreeType.DragonLord:
			return n.Root(5f, Lord(n, agent), n.Die());
		}
		throw new ArgumentException("No tree " + type);
	}

	/// <summary>
	/// The lord on his dragon: while the player is near he casts (fireballs, and a blast when the player is close, with
	/// his own cast animation) or the dragon hunts; at low health he heals; when the player is far he teleports to him.
	/// </summary>
	static Node Lord(BLNodes n, BABehaviourLibrary_BehaviourImpl agent)
	{
		Node cast = Tree.Sequence(n.Stop(), n.Act(agent.InitAnimateWizardAction, n.Own("TickWaitAnimateWizardAction"), "cast"));
		Node near = n.While(agent.TickWhileNotCreativeDecorator, 0f, n.While(agent.TickWhilePlayerInRangeDecorator, 25f,
			Tree.Selector(
				Tree.Sequence(n.If(n.Own("TickIfRandomDecorator"), 0.3f), cast, n.Cast("Fireball", 0f, 1f)),
				n.While(agent.TickWhilePlayerInRangeDecorator, 5f, Tree.Sequence(cast, n.Cast("MagicBlast", 0f, 2f))),
				Tree.Sequence(n.Anim("walk"), n.For("chase", 3f, n.Act(null, agent.TickDragonSeekPlayerAction)),
					n.While(agent.TickIfCanAttackDecorator, 0f, n.Bite())),
				n.Stop())));
		return Tree.Selector(
			n.While(agent.TickWhileNotHealthDecorator, 0.25f, Tree.Sequence(cast, n.Cast("Heal", 50f, 3f))),
			near,
			n.While(agent.TickWhilePlayerNotInRangeDecorator, 40f,
				Tree.Sequence(n.Act(agent.InitTeleportToPlayerAction, null, "", 10f), n.Wait("teleport", 2f))),
			n.Wander(0.3f));
	}
}

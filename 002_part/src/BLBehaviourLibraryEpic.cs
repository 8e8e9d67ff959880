// Stands in for the Behave-generated behaviour library of boss creatures (LibraryType.Epic).
using System;
using Behave.Runtime;
using Tree = Behave.Runtime.Tree;
using Node = Behave.Runtime.Tree.Node;

public class BLBehaviourLibraryEpic
{
	public enum TreeType
	{
		Boss,
		Dragon
	}

	public static Tree InstantiateTree(TreeType type, BABehaviourLibrary_BehaviourImpl agent)
	{
		BLNodes n = new BLNodes(agent);
		switch (type) {
		case TreeType.Boss:
			return n.Root(5f, Tree.Selector(
				n.While(agent.TickWhileNotHealthDecorator, 0.3f, n.Hunt(20f, Tree.Sequence(n.Bite(), n.Act(agent.InitJumpAction)))),
				n.Hunt(20f, n.Bite()),
				n.Wander(0.4f)),
				n.Die());
		case TreeType.Dragon:
			return n.Root(5f, Dragon(n, agent), n.Die());
		}
		throw new ArgumentException("No tree " + type);
	}

	/// <summary>
	/// Walks to the target and breathes on it; takes off when the target is high above and lands when it is not.
	/// </summary>
	static Node Dragon(BLNodes n, BABehaviourLibrary_BehaviourImpl agent)
	{
		Node breath = Tree.Sequence(n.Stop(), n.Anim("attack"), n.Act(n.Own("InitEnableBreathAction"), null, "true"),
			n.Act(agent.InitAttackAction), n.Wait("breath", 1f), n.Act(n.Own("InitEnableBreathAction"), null, "false"));
		Node flying = Tree.Sequence(n.If(n.Own("TickIfFlyingDecorator")), Tree.Selector(
			n.While(agent.TickWhileTargetInRangeDecorator, 30f, Tree.Sequence(n.If(agent.TickIfTargetHighDecorator),
				n.Act(null, agent.TickSeekTargetAction), breath)),
			Tree.Sequence(n.Act(n.Own("InitStopFlyingAction")), n.Anim("walk"))));
		Node walking = n.InReach(30f, Tree.Sequence(n.Anim("walk"), n.Act(null, agent.TickDragonSeekTargetAction), Tree.Selector(
				Tree.Sequence(n.If(agent.TickIfTargetHighDecorator), n.Act(n.Own("InitFlyAction")), n.Anim("fly")),
				breath)));
		return Tree.Selector(flying, walking, n.Wander(0.3f));
	}
}

// Stands in for the node layout of the Behave-generated behaviour libraries (BL*Library): the subtrees their trees share.
using System;
using Behave.Runtime;
using Tree = Behave.Runtime.Tree;
using Node = Behave.Runtime.Tree.Node;

/// <summary>
/// Builds the subtrees of one agent's tree from the agent's callbacks. The callbacks that BehaviourController declares
/// without override are taken by name from the agent's own type. String parameters name the timers, animation clips
/// and spells; float parameters are seconds, ranges, speed factors, health fractions or amounts, as each callback reads
/// them.
/// </summary>
public class BLNodes
{
	readonly BABehaviourLibrary_BehaviourImpl a;

	public BLNodes(BABehaviourLibrary_BehaviourImpl agent)
	{
		a = agent;
	}

	public TreeHandler Own(string name)
	{
		return (TreeHandler)Delegate.CreateDelegate(typeof(TreeHandler), a, name);
	}

	public Node Act(TreeHandler init, TreeHandler tick = null, string s = "", float f = 0f)
	{
		return Tree.Action(init, tick, a.Reset, s, f);
	}

	/// <summary>A condition: succeeds or fails on the tick it is asked.</summary>
	public Node If(TreeHandler condition, float f = 0f)
	{
		return Tree.Action(null, condition, a.Reset, "", f);
	}

	/// <summary>Runs child again and again while the condition answers Running; fails when it stops.</summary>
	public Node While(TreeHandler condition, float f, Node child)
	{
		return Tree.Decorator(null, condition, a.Reset, "", f, child);
	}

	/// <summary>Runs child for the given seconds, then stops the creature and succeeds.</summary>
	public Node For(string timer, float seconds, Node child)
	{
		return Tree.Selector(Tree.Decorator(a.InitDurationDecorator, a.TickDurationDecorator, a.Reset, timer, seconds, child), Stop());
	}

	public Node Stop() { return Act(a.InitStopAction); }
	public Node Anim(string clip) { return Act(a.InitStartAnimationAction, null, clip); }
	public Node AnimOnce(string clip) { return Act(a.InitStartAnimationOnceAction, Own("TickWaitAnimationOnceAction"), clip); }
	public Node Wait(string timer, float seconds) { return Act(a.InitWaitAction, a.TickWaitAction, timer, seconds); }

	/// <summary>
	/// The tree of a living creature: its body again and again while alive (a body that fails stops the creature), then
	/// death. The root runs until death is over, as BehaviourController stops ticking a tree whose root has ended.
	/// </summary>
	public Tree Root(float frequency, Node body, Node death)
	{
		return new Tree(frequency, Tree.Selector(While(a.TickWhileAliveDecorator, 0f, Tree.Selector(body, Stop())), death));
	}

	public Node Die()
	{
		return Tree.Sequence(Act(a.InitNotifyDeathAction), AnimOnce("die"), Act(a.InitDieEffectAction), Act(a.InitDestroyAction));
	}

	/// <summary>Walks a random way or stands looking around, picked at random.</summary>
	public Node Wander(float speed)
	{
		return Tree.PrioritySelector(a.SelectTopPriority,
			Tree.Sequence(Anim("walk"), For("walk", 4f, Act(a.InitWalkRandomDirAction, a.TickWalkRandomDirAction, "", speed))),
			Tree.Sequence(Stop(), Anim("idle"), Act(a.InitRandomRotateAction), Wait("idle", 3f)));
	}

	/// <summary>Swims (or flies) a random way in three dimensions.</summary>
	public Node Swim(string clip, float speed)
	{
		return Tree.Sequence(Anim(clip), For(clip, 4f, Act(Own("InitFlyRandomDirAction"), Own("TickFlyRandomDirAction"), "", speed)));
	}

	/// <summary>Flies a random level way.</summary>
	public Node Glide(float speed)
	{
		return Tree.Sequence(Anim("fly"),
			For("fly", 4f, Act(a.InitFlyRandomDirHorisontalAction, a.TickFlyRandomDirHorisontalAction, "", speed)));
	}

	/// <summary>Does body until hit, then runs from the target for a while.</summary>
	public Node Timid(Node body)
	{
		return Tree.Selector(While(a.TickWhileNotHitDecorator, 0f, body),
			Tree.Sequence(Anim("run"), For("flee", 4f, Act(a.InitEvadeTargetAction, a.TickEvadeTargetAction))));
	}

	/// <summary>Outside creative mode, while the target is within range: does child again and again.</summary>
	public Node InReach(float range, Node child)
	{
		return While(a.TickWhileNotCreativeDecorator, 0f, While(a.TickWhileTargetInRangeDecorator, range, child));
	}

	/// <summary>Outside creative mode, while the target is within range: goes to it and attacks.</summary>
	public Node Hunt(float range, Node attack)
	{
		return InReach(range, Tree.Sequence(Anim("run"), Act(null, a.TickSeekTargetAction), attack));
	}

	public Node Bite()
	{
		return Tree.Sequence(Stop(), Anim("attack"), Act(a.InitAttackAction), Wait("attack", 1f));
	}

	/// <summary>Leaps at the target, hitting it when it lands within reach.</summary>
	public Node Pounce()
	{
		return Tree.Sequence(For("jump", 0.8f, Act(a.InitJumpTowardTargetAction, a.TickJumpTowardTargetAction, "jump", 1.5f)),
			Act(a.InitAttackAction), Wait("attack", 1.5f));
	}

	/// <summary>Turns to the target, then casts the spell (Fireball, MagicBlast, Heal) and rests.</summary>
	public Node Cast(string spell, float amount, float rest)
	{
		return Tree.Sequence(Stop(), For("aim", 0.6f, Act(Own("InitLookAtTargetAction"), Own("TickLookAtTargetAction"))),
			Anim("attack"), Act(a.InitAttackWizardAction, null, spell, amount), Wait(spell, rest));
	}

	/// <summary>Turns to the target, throws (a snowball or a rocket) and rests.</summary>
	public Node Throw(TreeHandler attack)
	{
		return Tree.Sequence(Stop(), For("aim", 0.6f, Act(Own("InitLookAtTargetAction"), Own("TickLookAtTargetAction"))),
			Act(attack), Wait("throw", 2f));
	}

	/// <summary>A creature that is harmless until the player hurts it, then hunts the player.</summary>
	public Node Neutral(float range, Node attack, Node peaceful)
	{
		return Tree.Selector(While(a.TickWhileAngryDecorator, 0f, While(a.TickWhileTargetIsPlayerDecorator, 0f, Hunt(range, attack))),
			peaceful);
	}

	/// <summary>Stands facing the player while the player is near.</summary>
	public Node Greet(float range)
	{
		return While(a.TickWhilePlayerInRangeDecorator, range,
			Tree.Sequence(Stop(), Anim("idle"), Act(a.InitFacePlayerAction, a.TickFacePlayerAction)));
	}

	/// <summary>Comes back to the player: teleports when far, runs when away, picks loot and fights nearby. It weighs
	/// these again each second, so that a player gone far, loot or a foe that comes is seen.</summary>
	public Node Follow(Node attack)
	{
		return For("follow", 1f, Tree.Selector(
			While(a.TickWhilePlayerNotInRangeDecorator, 30f, Act(a.InitTeleportToPlayerAction, null, "", 3f)),
			While(a.TickWhilePlayerNotInRangeDecorator, 12f, Tree.Sequence(Anim("run"), Act(null, a.TickSeekPlayerAction))),
			While(a.TickWhileTargetIsLootDecorator, 0f, While(a.TickWhileTargetInRangeDecorator, 8f,
				Tree.Sequence(Anim("run"), Act(null, a.TickSeekTargetAction), Act(a.InitPetExperienceAction)))),
			While(a.TickWhileTargetIsMobDecorator, 0f, Hunt(8f, attack)),
			While(a.TickWhilePlayerNotInRangeDecorator, 3f, Tree.Sequence(Anim("walk"), Act(null, a.TickSeekPlayerAction))),
			Greet(3f)));
	}
}

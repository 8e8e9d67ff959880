// Stands in for the Behave-generated agent base of the behaviour libraries (BL*Library): the callbacks BehaviourController overrides.
using UnityEngine;
using Behave.Runtime;
using Tree = Behave.Runtime.Tree;

/// <summary>
/// The agent that every BL*Library.InstantiateTree builds its tree for. Each callback answers a neutral result
/// (an action or a condition that succeeds at once, the first child asked, no reset) until the agent overrides it.
/// The callbacks the agent declares without override are not declared here; the libraries take them from the agent.
/// </summary>
public class BABehaviourLibrary_BehaviourImpl : MonoBehaviour
{
	/// <summary>
	/// BLNodes.Anim gives this the clip name (walk, run, idle, attack, fly or swim) as the node's
	/// string, with no tick.
	/// </summary>
	public virtual BehaveResult InitStartAnimationAction(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// AnimOnce pairs this with the agent's own TickWaitAnimationOnceAction; Die plays the "die"
	/// clip through it.
	/// </summary>
	public virtual BehaveResult InitStartAnimationOnceAction(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// Wander runs this pair inside a 4-second "walk" For, with the speed factor (0.3 to 0.6 in the
	/// libraries) as the node's float.
	/// </summary>
	public virtual BehaveResult InitWalkRandomDirAction(Tree sender) { return BehaveResult.Success; }
	public virtual BehaveResult TickWalkRandomDirAction(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// Glide feeds this pair the speed factor; every bird tree passes 0.6.
	/// </summary>
	public virtual BehaveResult InitFlyRandomDirHorisontalAction(Tree sender) { return BehaveResult.Success; }
	public virtual BehaveResult TickFlyRandomDirHorisontalAction(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// Stop is the fallback in Root and in every For, and it opens Bite, Cast, Throw and Greet.
	/// </summary>
	public virtual BehaveResult InitStopAction(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// Every node that BLNodes builds takes this as its reset handler.
	/// </summary>
	public virtual void Reset(Tree sender) { }
	/// <summary>
	/// Wander's PrioritySelector passes its two child ids, walk first and idle second, so this
	/// default picks walking; an empty ids array throws IndexOutOfRangeException.
	/// </summary>
	public virtual int SelectTopPriority(Tree sender, params int[] ids) { return ids[0]; }
	/// <summary>
	/// Wait passes a timer name and seconds, for example "attack" with 1 after a bite, or
	/// "teleport" with 2 for the dragon lord.
	/// </summary>
	public virtual BehaveResult InitWaitAction(Tree sender) { return BehaveResult.Success; }
	public virtual BehaveResult TickWaitAction(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// For builds its duration decorator from this pair, with the timer name and seconds, for
	/// example "walk" with 4 or "aim" with 0.6.
	/// </summary>
	public virtual BehaveResult InitDurationDecorator(Tree sender) { return BehaveResult.Success; }
	public virtual BehaveResult TickDurationDecorator(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// Wander's idle branch turns once here, then waits 3 seconds.
	/// </summary>
	public virtual BehaveResult InitRandomRotateAction(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// Hunt and Follow tick this with no Init; the dragon's walk uses TickDragonSeekTargetAction
	/// instead.
	/// </summary>
	public virtual BehaveResult TickSeekTargetAction(Tree sender) { return BehaveResult.Success; }
	public virtual BehaveResult TickDragonSeekTargetAction(Tree sender) { return BehaveResult.Success; }
	public virtual BehaveResult TickSeekPlayerAction(Tree sender) { return BehaveResult.Success; }
	public virtual BehaveResult TickDragonSeekPlayerAction(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// Greet runs this pair after stopping and playing idle.
	/// </summary>
	public virtual BehaveResult InitFacePlayerAction(Tree sender) { return BehaveResult.Success; }
	public virtual BehaveResult TickFacePlayerAction(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// InReach, and the dragon lord's near branch, wrap every range check in this decorator.
	/// </summary>
	public virtual BehaveResult TickWhileNotCreativeDecorator(Tree sender) { return BehaveResult.Success; }
	public virtual BehaveResult TickWhileTargetNotInRangeDecorator(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// Follow reads the float as a distance: 30 to teleport, 12 to run and 3 to walk; the dragon
	/// lord uses 40.
	/// </summary>
	public virtual BehaveResult TickWhilePlayerNotInRangeDecorator(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// Neutral and the Guard tree nest this inside the angry check.
	/// </summary>
	public virtual BehaveResult TickWhileTargetIsPlayerDecorator(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// Follow and the Guard tree hunt mobs through this.
	/// </summary>
	public virtual BehaveResult TickWhileTargetIsMobDecorator(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// Follow's loot branch pairs this with a target range of 8.
	/// </summary>
	public virtual BehaveResult TickWhileTargetIsLootDecorator(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// Root wraps each creature's body in this, with 0 as the float.
	/// </summary>
	public virtual BehaveResult TickWhileAliveDecorator(Tree sender) { return BehaveResult.Success; }
	public virtual BehaveResult InitIsAliveAction(Tree sender) { return BehaveResult.Success; }
	public virtual BehaveResult TickIsAliveAction(Tree sender) { return BehaveResult.Success; }
	public virtual BehaveResult TickIfCanAttackDecorator(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// The range arrives as the float; the libraries pass values from 4 to 30.
	/// </summary>
	public virtual BehaveResult TickWhileTargetInRangeDecorator(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// Greet passes 3, 5 or 6; the dragon lord passes 25, and 5 for the blast.
	/// </summary>
	public virtual BehaveResult TickWhilePlayerInRangeDecorator(Tree sender) { return BehaveResult.Success; }
	public virtual BehaveResult TickWhileHealthDecorator(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// The float is a health threshold: 0.3 for the wizard and the boss, 0.25 for the lord.
	/// </summary>
	public virtual BehaveResult TickWhileNotHealthDecorator(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// Timid plays run, then runs this pair inside a 4-second "flee" For.
	/// </summary>
	public virtual BehaveResult InitEvadeTargetAction(Tree sender) { return BehaveResult.Success; }
	public virtual BehaveResult TickEvadeTargetAction(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// Bite, Pounce and the dragon's breath call this Init with no parameters.
	/// </summary>
	public virtual BehaveResult InitAttackAction(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// Cast passes the spell name and an amount: Heal with 20 or 50, Fireball and MagicBlast with
	/// 0.
	/// </summary>
	public virtual BehaveResult InitAttackWizardAction(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// Throw calls this after a 0.6-second aim; Mech and MechPet use it.
	/// </summary>
	public virtual BehaveResult InitAttackMechRocketAction(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// Mech and MechPet gate their rocket throws with this, with 0 as the float.
	/// </summary>
	public virtual BehaveResult TickWhileHaveRocketsDecorator(Tree sender) { return BehaveResult.Success; }
	public virtual BehaveResult InitAttackSnowballsAction(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// Pounce passes "jump" and 1.5, inside a 0.8-second "jump" For.
	/// </summary>
	public virtual BehaveResult InitJumpTowardTargetAction(Tree sender) { return BehaveResult.Success; }
	public virtual BehaveResult InitJumpAction(Tree sender) { return BehaveResult.Success; }
	public virtual BehaveResult TickJumpTowardTargetAction(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// The Wizard tree passes the prefab path "MobsPrefabs/Zombie" and 2.
	/// </summary>
	public virtual BehaveResult InitSpawnChildAction(Tree sender) { return BehaveResult.Success; }
	public virtual BehaveResult InitDestroyAction(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// Die runs NotifyDeath, the die animation, DieEffect and then Destroy as a Sequence, in that
	/// order.
	/// </summary>
	public virtual BehaveResult InitNotifyDeathAction(Tree sender) { return BehaveResult.Success; }
	public virtual BehaveResult InitAdjustExperienceAction(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// Follow's loot branch runs this after seeking the loot.
	/// </summary>
	public virtual BehaveResult InitPetExperienceAction(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// Each pet tree calls this before the shared Die.
	/// </summary>
	public virtual BehaveResult InitPetLoseExperienceAction(Tree sender) { return BehaveResult.Success; }
	public virtual BehaveResult InitDieEffectAction(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// Timid runs its body under this and flees once this decorator stops running.
	/// </summary>
	public virtual BehaveResult TickWhileNotHitDecorator(Tree sender) { return BehaveResult.Success; }
	public virtual BehaveResult TickWhileNotAngryDecorator(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// Neutral and the Guard tree hunt the player only inside this.
	/// </summary>
	public virtual BehaveResult TickWhileAngryDecorator(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// The dragon takes off when this holds while walking, and it breathes from the air only while
	/// this holds.
	/// </summary>
	public virtual BehaveResult TickIfTargetHighDecorator(Tree sender) { return BehaveResult.Success; }
	public virtual BehaveResult TickIfPlayerHighDecorator(Tree sender) { return BehaveResult.Success; }
	public virtual BehaveResult InitSendMessageAction(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// The Teleporter tree passes "" and 3, then waits 0.6 seconds.
	/// </summary>
	public virtual BehaveResult InitTeleportToTargetAction(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// Follow passes 3; the dragon lord passes 10 and then waits 2 seconds.
	/// </summary>
	public virtual BehaveResult InitTeleportToPlayerAction(Tree sender) { return BehaveResult.Success; }
	/// <summary>
	/// Only the dragon lord's cast uses this, ticked by its own TickWaitAnimateWizardAction.
	/// </summary>
	public virtual BehaveResult InitAnimateWizardAction(Tree sender) { return BehaveResult.Success; }
}

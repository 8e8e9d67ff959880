// Stands in for the Behave-generated behaviour library of pets (LibraryType.Pets).
using System;
using Behave.Runtime;
using Tree = Behave.Runtime.Tree;

public class BLBehaviourLibraryPets
{
	public enum TreeType
	{
		Pet,
		MagicPet,
		MechPet
	}

	public static Tree InstantiateTree(TreeType type, BABehaviourLibrary_BehaviourImpl agent)
	{
		BLNodes n = new BLNodes(agent);
		switch (type) {
		case TreeType.Pet:
			// The death branch calls InitPetLoseExperienceAction before the shared Die sequence.
			return n.Root(5f, n.Follow(n.Bite()), Tree.Sequence(n.Act(agent.InitPetLoseExperienceAction), n.Die()));
		case TreeType.MagicPet:
			// Same as Pet, but fights with fireballs.
			return n.Root(5f,
				n.Follow(n.Cast("Fireball", 0f, 2f)),
				Tree.Sequence(n.Act(agent.InitPetLoseExperienceAction), n.Die()));
		case TreeType.MechPet:
			// Throws rockets for up to 3 seconds while it has them, then bites.
			return n.Root(5f,
				n.Follow(Tree.Sequence(
					n.For("rockets", 3f, n.While(agent.TickWhileHaveRocketsDecorator, 0f, n.Throw(agent.InitAttackMechRocketAction))),
					n.Bite())),
				Tree.Sequence(n.Act(agent.InitPetLoseExperienceAction), n.Die()));
		}
		// Reached only by a value outside the three names.
		throw new ArgumentException("No tree " + type);
	}
}

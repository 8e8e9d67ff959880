// Stand-in of the RAIN AI plug-in: the agent and the behaviour-tree activation manager that the game's AI managers derive from.
using UnityEngine;

namespace RAIN.Core
{
	/// <summary>A RAIN agent: the actor that an activation manager sets up and runs actions for.</summary>
	public class Agent
	{
	}
}

namespace RAIN.BehaviorTrees
{
	using RAIN.Core;

	/// <summary>Sets up an agent's behaviour tree and runs before each of its actions; a game manager overrides both.</summary>
	public class BTActivationManager : MonoBehaviour
	{
		public virtual void InitBehavior(Agent actor)
		{
		}

		protected virtual void PreAction(Agent actor, float deltaTime)
		{
		}
	}
}

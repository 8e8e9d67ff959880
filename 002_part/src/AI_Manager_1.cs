/*
 * Behavior tree activation manager whose initialization and per-tick pre-action hooks both do
 * nothing.
 */
using RAIN.BehaviorTrees;
using RAIN.Core;
using UnityEngine;
#pragma warning disable 05007
// manager
public class AI_Manager_1 : BTActivationManager
{
    public override void InitBehavior(Agent actor)
    {
    }

    protected override void PreAction(Agent actor, float deltaTime)
    {
    }
}

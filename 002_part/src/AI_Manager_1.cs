using RAIN.Action;
using RAIN.BehaviorTrees;
using RAIN.Container;
using RAIN.Core;
using RAIN.Navigation.NavMesh;
using RAIN.Navigation.Targets;
using RAIN.Perception.Memory;
using RAIN.Perception.Sensors;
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

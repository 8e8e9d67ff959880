/*
 * Concrete character controller that adds nothing to the inherited terrain collision and movement.
 */
using UnityEngine;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.collider;
using Blocksters.Collision;
using Blocksters.MathLib;

public class AABBCharacterController: TerrainCharacterController
{
}

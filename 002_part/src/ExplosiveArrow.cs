/*
 * Treats hitting the ground exactly like hitting an enemy.
 */
using UnityEngine;

public class ExplosiveArrow : Arrow {
	protected override void StartHitGround (GameObject target, Transform location)
	{
		StartHitEnemy(target, location);
	}
}

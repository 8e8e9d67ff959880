/*
 * On each terrain collider hit, passes the motor's vertical velocity to the Player-tagged object's
 * health fall check, but only while this object is the mounted one.
 */
using Blocksters.Terrain.collider;
using UnityEngine;

public class FallCheck : MonoBehaviour
{
	public CharacterMotor motor;

	protected PlayerHealth health;

	private void Start()
	{
		this.motor = (this.motor ?? base.GetComponent<CharacterMotor>());
		this.health = GameObject.FindWithTag("Player").GetComponent<PlayerHealth>();
	}

	private void OnTerrainColliderHit(TerrainColliderHit hit)
	{
		if (PlayerMounted.mounted == base.gameObject)
		{
			this.health.FallCheck(this.motor.movement.velocity.y);
		}
	}
}

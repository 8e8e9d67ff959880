/*
 * Teleporting arrow: hitting a creature pulls it to two units in front of the player. Hitting the
 * ground moves the player to that spot, half a unit up, and leaves a hit effect attached to the
 * player.
 */
using UnityEngine;

public class TeleportArrow : Arrow {

	protected override void StartHitEnemy (GameObject target, Transform location) {
		base.StartHitEnemy(target, location);
		target.transform.position = player.position + player.forward * 2f;
		Destroy(gameObject);
	}

	protected override void StartHitGround (GameObject target, Transform location) {
		AudioSource.PlayClipAtPoint(audio.clip, location.position);
        GameObject particle = Instantiate(hitEffect, new Vector3(player.position.x, player.position.y - 0.5f, player.position.z), Quaternion.identity) as GameObject;
		particle.transform.parent = player.transform;
		player.transform.position = new Vector3(location.position.x, location.position.y+0.5f, location.position.z);
		Destroy(gameObject);
	}
}

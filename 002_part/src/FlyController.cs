/*
 * Turns the player's flight on and off (the fly button, the "Fly" key or a pad button toggle it;
 * respawning and elevators stop it). A ridden creature that can fly takes off or lands with the
 * player through its MountFly message.
 */
using UnityEngine;

public class FlyController : MonoBehaviour
{
	public CharacterMotor motor;

	void Awake() {
		if (motor == null)
			motor = GetComponent<CharacterMotor>();
	}

	public void ToggleFly() {
		OnFly(!motor.flying.flying);
	}

	public void StopFlying() {
		OnFly(false);
	}

	public void OnFly(bool fly) {
		motor.flying.flying = fly;
		if (PlayerMounted.mounted != null)
			PlayerMounted.mounted.SendMessage("MountFly", fly, SendMessageOptions.DontRequireReceiver);
	}
}

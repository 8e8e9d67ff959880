/*
 * Once a second, measures the distance from this object to the object tagged Player and sends
 * BossNear or NoBoss to the player. Disabling this component ends the loop and sends NoBoss once.
 */
using UnityEngine;
using System.Collections;

public class BossSoundCheck : MonoBehaviour 
{
	public float musicDistance = 65;
	Transform player;

	void Start()
	{
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
		StartCoroutine(PlayCheck());
	}

	void OnDisable()
	{
		StopAllCoroutines();
		if (player != null)
			player.SendMessage("NoBoss", SendMessageOptions.DontRequireReceiver);
	}

	IEnumerator PlayCheck()
	{
		while (true) {
			Vector3 distance = player.position - transform.position;
			// Squared lengths are compared, so the default 65 gives a threshold of 4225.
			if (distance.sqrMagnitude < musicDistance * musicDistance)
				player.SendMessage("BossNear", SendMessageOptions.DontRequireReceiver);
			else
				player.SendMessage("NoBoss", SendMessageOptions.DontRequireReceiver);

				

			yield return new WaitForSeconds(1);
		}
	}
}

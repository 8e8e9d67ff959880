/*
 * Spawns a burst of block fragments when the object wakes, and removes the whole burst after a
 * fixed time. Awake creates the fragments as children at random points on a sphere around the
 * object. Each fragment gets a random uniform scale, and its ItemMotor velocity points outward
 * along its offset. A coroutine then destroys the parent object, which takes the fragments with
 * it. DestroyLoot removes the burst at once.
 */
using UnityEngine;
using System.Collections;

using Blocksters.Terrain.chunk;

public class BlockDestroyParticle : MonoBehaviour {
	public float detail = 1;
	public GameObject effectObject;
	public float startingRadius;
	public float size = 1;
	public int count = 10;
	public float minScale = 1;
	public float maxScale = 1;

    [HideInInspector]
    public Vector3 startVelocity = Vector3.zero;
    public Vector3 velocity = Vector3.zero;
    public float timeBeforeDestroy = 1.0f;
    private float _explodeDelay;
    private Vector3 _explosionPosition;
    private float _tmpScale;

    public void Awake() {
        // Fragment count scales with detail, e.g. detail 0.5 and count 10 give 5. The cast
        // truncates, so 0.25 × 10 gives 2.
        int amt = (int)(detail * count);

        for(int i = 0; i < amt; i++) {

            // A random point on a sphere of radius startingRadius × size. Its direction later sets
            // this fragment's velocity.
            Vector3 randPos = Random.onUnitSphere * (startingRadius * size);
            Vector3 v = new Vector3(
                velocity.x * size,
                velocity.y * size,
                velocity.z * size
            );

            // Parenting each fragment to this object lets Kill remove them all with the parent.
            GameObject o = Instantiate(effectObject, transform.position + randPos + transform.localScale * 0.5f, transform.rotation) as GameObject;
            o.transform.parent = transform;

            // A uniform random scale between minScale and maxScale, then multiplied by size. For
            // example, min 1, max 3, Random.value 0.5 and size 2 give (1 + 0.5 × 2) × 2 = 4.
            _tmpScale = minScale + (Random.value * (maxScale - minScale));
            _tmpScale = _tmpScale * size;
            o.transform.localScale = new Vector3(_tmpScale, _tmpScale, _tmpScale);

            //Do Random Velocity based on position so the explosiveness is uniform
            ItemMotor motor = o.GetComponent<ItemMotor>();
            // Each axis is the unit offset's component times the same axis of v, so fragments move
            // outward from the center. The effectObject prefab must carry an ItemMotor, or this
            // line fails.
            motor.velocity = Vector3.Scale(randPos.normalized, v);

            StartCoroutine(Kill());
        }
    }

    /// <summary>
    /// Waits timeBeforeDestroy seconds, then destroys this object along with its child fragments.
    /// </summary>
    IEnumerator Kill() {
        yield return new WaitForSeconds(timeBeforeDestroy);
        UnityEngine.Object.Destroy(this.gameObject);
    }

	public void DestroyLoot() {
        UnityEngine.Object.Destroy(this.gameObject);
	}
}

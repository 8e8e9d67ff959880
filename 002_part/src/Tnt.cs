/*
 * Drives a placed TNT block. After a three-second wait it checks the block at its own cell once a
 * second. Once that block's type is known, it runs a fuse and a blinking selection marker
 * together. If the type goes back to unknown, both stop; if the cell holds another known type
 * before the blast, the object destroys itself. When the fuse ends it clears a ball of blocks,
 * shows a random explosion, damages nearby HealthBase components and removes itself three seconds
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain;
using UnityEngine;

public class Tnt : MonoBehaviour {
	private Transform tr;
	private TerrainLoader terrain;
	private IWorld world;
	private BlockType type;
	private bool canBlow = true;
	private bool preparing = false;
	private GameObject sel;
	private MeshRenderer renderer;
	private bool blowed = false;
	
	public HealthBase user;
	public GameObject selection;
	public GameObject[] explotions;
	public float delay;
	public float explosionRadius = 5f;
	public float explosionDamage = 100f;
	private InvBaseItem hitItem;
	
	// Use this for initialization
	void Start () {
		tr = gameObject.transform;
		terrain = MasterDatabase.instance.terrain;
		world = terrain.world;
		preparing = false;
		hitItem = InvDatabase.FindByName("TNT");
		
		StartCoroutine(TntCheck());
	}
	
	IEnumerator<YieldInstruction> TntCheck() {
		yield return new WaitForSeconds(3f);
		while(true) {
			int x = Mathf.FloorToInt(tr.position.x);
			int y = Mathf.FloorToInt(tr.position.y);
			int z = Mathf.FloorToInt(tr.position.z);
			
			// The marker is created once, centred on the cell and parented to this object; its
			// MeshRenderer is what Bloom toggles.
			if (sel == null && selection != null) {
				// create selection
				sel = Instantiate(selection, new Vector3(x + 0.5f, y + 0.5f, z + 0.5f), transform.rotation) as GameObject;
				sel.transform.parent = transform;
				renderer = sel.GetComponent<MeshRenderer>();
			}
			
			// may still be initializing
			type = world[x, y, z].type;
			// A type named Unknown is treated as not yet loaded, so no fuse runs.
			canBlow = type.name != "Unknown";
			
			if (canBlow && !preparing) {
				// Started by name because StopCoroutine with a string only stops coroutines
				// started with that same name.
				StartCoroutine("PrepareToBlow");
				StartCoroutine("Bloom");					
				preparing = true;
			}else if(!canBlow && preparing) {
				StopCoroutine("PrepareToBlow");
				StopCoroutine("Bloom");					
				preparing = false;
			}
			
			// block was mined
			if (canBlow && type.name != "TNT" && !blowed) {
				Destroy(gameObject);
			}
			
			yield return new WaitForSeconds(1f);
		}
	}
	
	IEnumerator Bloom() {
		while(true) {
			// Hides and shows the marker every 0.7 seconds, a 1.4-second blink cycle.
			yield return new WaitForSeconds(0.7f);
			renderer.enabled = false;
			yield return new WaitForSeconds(0.7f);
			renderer.enabled = true;
		}
	}
	
	IEnumerator PrepareToBlow() {
		yield return new WaitForSeconds(delay);
		
		int x = Mathf.FloorToInt(tr.position.x);
		int y = Mathf.FloorToInt(tr.position.y);
		int z = Mathf.FloorToInt(tr.position.z);
		
		var delta = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());
		int radius = Mathf.FloorToInt(explosionRadius);
		// An offset is kept when its squared length is below radius² + 2. With radius 5 that is
		// 27, so (5, 1, 0) at 26 is cleared but (3, 3, 3) at 27 is not.
		int radius2 = radius * radius + 2;
		
		for(int xx=-radius; xx <= radius; ++xx) {
			for(int yy=-radius; yy <= radius; ++yy) {
				for(int zz=-radius; zz <= radius; ++zz) {
					float sqrMag = new Vector3(xx, yy, zz).sqrMagnitude;
					if (sqrMag < radius2) {
						delta.Add(new Vector3i(xx + x, yy + y, zz + z), Helper.NoneBlock);
					}
				}
			}
		}
		
		// All cells change in one Modify call; the offsets are distinct, so Add never meets a
		// duplicate key.
		world.Modify(delta);
		
		blowed = true;
		StopCoroutine("Bloom");
		renderer.enabled = false;
		
		if (explotions.Length > 0 && sel != null) {
			Instantiate(explotions[Random.Range(0, explotions.Length)], new Vector3(x + 0.5f, y, z + 0.5f), transform.rotation);
			if(!NGUITools.mute)
				sel.audio.Play();
		}

		this.Hit();
		// wait for explosion particle to dissapear
		yield return new WaitForSeconds(3f);
		Destroy(gameObject);
		Debug.Log("TNT blowed up");
	}
	
	private void Hit()
    {
        Vector3 position = this.transform.position;
        Collider[] hits = Physics.OverlapSphere(position, explosionRadius);
        for(int i = 0; i < hits.Length; i++)
        {
            Collider hit = hits[i];
            Vector3 pointOnBounds = hit.ClosestPointOnBounds(position);

            float dist = Vector3.Distance(pointOnBounds, position);
            // Damage falls off linearly from the collider's nearest bounds point: radius 5 and
            // distance 2 give 1 - 0.4 = 0.6, so 60 of 100; at the radius it is 0.
            float scale = 1f - Mathf.Clamp01(dist / explosionRadius);
            scale *= this.explosionDamage;

            HealthBase health = hit.GetComponent<HealthBase>();
            if(health != null)
            {
                // Passed negated to Attacked, with the placing user and the TNT item as the
                // source.
                health.Attacked(-scale, this.user, this.hitItem, InvEffect.Identifier.NormalDamage);
            }
        }
    }
}

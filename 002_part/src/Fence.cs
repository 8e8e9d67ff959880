/*
 * Builds the planks of a fence post by checking the four horizontal neighbors of the post's voxel,
 * adding a plank toward each neighbor whose block type has connectToFence set. Start does this
 * when the post appears, and Refresh reruns it after a one-second wait. Before each plank is made,
 * a small overlap sphere is probed on that side. Any collider tagged FencePlank found there
 * suppresses the new plank, whether it was made by this post or by another. Planks are parented to
 * the post's transform.
 */
using UnityEngine;
using System.Collections;
using Blocksters.MathLib;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using System.Collections.Generic;

public class Fence : MonoBehaviour {
	
	public GameObject planks;
	
	private TerrainLoader terrain;
	private IWorld world;
	
	public void Refresh(){
		
		StartCoroutine(Reload());
		
	
	}
	
	IEnumerator Reload(){
		
		yield return new WaitForSeconds(1.0f);
		
		Debug.Log("Refreshing fence");
		// Rerunning Start adds only missing planks, because existing ones are found by the overlap
		// probe rather than tracked in a list.
		Start();
	}
	
	private void Start(){
		
		terrain = MasterDatabase.instance.terrain;
		world = terrain.world;
		
		// Flooring maps the post's position to its voxel: x = 3.7 gives 3, so the X neighbors are
		// read at 2 and 4.
		int posX = Mathf.FloorToInt(transform.position.x); ;
		int posY = Mathf.FloorToInt(transform.position.y); ;
		int posZ = Mathf.FloorToInt(transform.position.z); ;

		BlockType blockX = world[posX+1, posY, posZ].type;
		BlockType nblockX = world[posX-1, posY, posZ].type;
		BlockType blockZ = world[posX, posY, posZ+1].type;
		BlockType nblockZ = world[posX, posY, posZ-1].type;

		
		
		if( blockX.connectToFence ){
			
			bool doInstantiate = true;
			
			// The probe point sits 0.4 toward +X, between the post and the plank spot at +0.9. The
			// 0.3 radius covers +0.1 to +0.7 along X.
			Vector3 collPos = new Vector3(transform.position.x + 0.4f, transform.position.y, transform.position.z);
			var hitColliders = Physics.OverlapSphere(collPos, 0.3f);
			
			foreach(Collider c in hitColliders){
				
				if( c.CompareTag("FencePlank")){
					doInstantiate = false;
				}
			}
			
			if( doInstantiate){
				Vector3 plankPos = new Vector3(transform.position.x + 0.9f, transform.position.y, transform.position.z);
	            GameObject placer = Instantiate(planks, plankPos, new Quaternion(0,0,0,0)) as GameObject;
	            placer.transform.parent = transform;
            }
		}
		if( nblockX.connectToFence ){
			
			bool doInstantiate = true;
			
			Vector3 collPos = new Vector3(transform.position.x - 0.5f, transform.position.y, transform.position.z);
			var hitColliders = Physics.OverlapSphere(collPos, 0.3f);
			
			foreach(Collider c in hitColliders){
				
				if( c.CompareTag("FencePlank")){
					doInstantiate = false;
				}
			}
			
			if( doInstantiate){
				Vector3 plankPos = new Vector3(transform.position.x - 0.1f, transform.position.y, transform.position.z);
	            GameObject placer = Instantiate(planks, plankPos, new Quaternion(0,0,0,0)) as GameObject;
	            placer.transform.parent  = transform;
			}
		}
		if( blockZ.connectToFence){
			
			bool doInstantiate = true;
			
			Vector3 collPos = new Vector3(transform.position.x, transform.position.y, transform.position.z + 0.4f);
			var hitColliders = Physics.OverlapSphere(collPos, 0.3f);
			
			foreach(Collider c in hitColliders){
				
				if( c.CompareTag("FencePlank")){
					doInstantiate = false;
				}
			}
			
			if( doInstantiate){
				Vector3 plankPos = new Vector3(transform.position.x, transform.position.y, transform.position.z + 0.9f);
				// Z-side planks are turned a quarter turn about Y relative to the X-side planks.
				Quaternion plankRot = Quaternion.Euler(0, 270, 0);
	            GameObject placer = Instantiate(planks, plankPos, plankRot) as GameObject;
	            placer.transform.parent = transform;
			}
		}
		if( nblockZ.connectToFence){
			
			bool doInstantiate = true;
			
			Vector3 collPos = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.5f);
			var hitColliders = Physics.OverlapSphere(collPos, 0.3f);
			
			foreach(Collider c in hitColliders){
				
				if( c.CompareTag("FencePlank")){
					doInstantiate = false;
				}
			}
			
			if( doInstantiate){
				Vector3 plankPos = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f);
				Quaternion plankRot = Quaternion.Euler(0, 270, 0);
	            GameObject placer = Instantiate(planks, plankPos, plankRot) as GameObject;
	            placer.transform.parent = transform;
			}
		}
	}
}

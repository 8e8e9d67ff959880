/*
 * Every period seconds, swaps the renderer's materials between the close and far sets when the
 * main camera crosses dist from a point offset 16 units on each axis from this transform.
 */
using UnityEngine;
using System.Collections;

public class ShaderLOD : MonoBehaviour {
	
	public float dist = 30;
	public float period = 3;
	
	public Material[] close;
	public Material[] far;
	
	private Transform tr;
	private Renderer rd;
	
	// Use this for initialization
	void Start () {
		tr = transform;
		rd = renderer;
		StartCoroutine(adjustMaterial());
	}
	
	private float calculateDist2() {
		Vector3 chunkCenter = tr.position + new Vector3(16, 16, 16);
		Transform cam = Camera.main.transform;
		
		return Vector3.SqrMagnitude(chunkCenter - cam.position);
	}
	
	private IEnumerator adjustMaterial() {
		// Starts as close, so nothing changes until a check finds the camera beyond dist.
		// Materials are assigned only on a transition, and squared distances avoid a square root.
		bool wasClose = true;
		while (true) {
			yield return new WaitForSeconds(period);
			
			bool isClose = calculateDist2() < dist * dist;
			if (isClose && !wasClose) {
				rd.materials = close;
			} else if (!isClose && wasClose) {
				rd.materials = far;
			}
			wasClose = isClose;
		}
	}
}

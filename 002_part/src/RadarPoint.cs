/*
 * A marker shown on the radar. Its icon picks a cell of the radar's image, and it registers with
 * Radar while enabled. DrawDot appends one quad per visible marker to the radar's shared vertex,
 * uv and triangle lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class RadarPoint : MonoBehaviour {
	public Icon icon;
	public Rect uv = new Rect (0, 0, 0, 0);
	public float radius = 15f;
	public float maxDistance = 100f;
	public float maxYDistance = 20;
	public enum Icon
	{
		SpawnPoint,
		BedPoint,
		SpawnerRed,
		SpawnerGreen,
		NPC,
		EvilMob,
		GoodMob,
	}

	void Start () {
		if(icon == Icon.SpawnPoint) {
			uv = new Rect (1, 0, 1, 1);
		}
		if(icon == Icon.BedPoint) {
			uv = new Rect (0, 1, 1, 1);
		}
		if(icon == Icon.SpawnerRed) {
			uv = new Rect (2, 0, 1, 1);
		}
		if(icon == Icon.SpawnerGreen) {
			uv = new Rect (1, 2, 1, 1);
		}
		if(icon == Icon.NPC) {
			uv = new Rect (0, 0, 1, 1);
		}
		if(icon == Icon.EvilMob) {
			uv = new Rect (2, 2, 1, 1);
		}
		if(icon == Icon.GoodMob) {
			uv = new Rect (1, 1, 1, 1);
		}
	}
	
	public virtual void DrawDot(List<Vector3> vertices, List<Vector2> uv, List<int> triangles, Transform player) {
		Vector3 dot = transform.position - player.position;
		// if its not on the radar its not on the radar
		if (maxDistance * maxDistance < dot.sqrMagnitude) {
			return;
		}
		
		if (Mathf.Abs(dot.y) > maxYDistance) {
			return;
		}
		
		Rect rect = this.uv;
		
		int idx = vertices.Count;
		
		// The world x and z offsets become the radar's x and y. With radius 15 and an offset of
		// (10, -20), the quad spans x from -5 to 25 and y from -35 to -5.
		vertices.Add(new Vector3(dot.x - radius, dot.z - radius, 0f));
		vertices.Add(new Vector3(dot.x - radius, dot.z + radius, 0f));
		vertices.Add(new Vector3(dot.x + radius, dot.z + radius, 0f));
		vertices.Add(new Vector3(dot.x + radius, dot.z - radius, 0f));
		
		uv.Add(new Vector2(rect.xMin, rect.yMin));
		uv.Add(new Vector2(rect.xMin, rect.yMax));
		uv.Add(new Vector2(rect.xMax, rect.yMax));
		uv.Add(new Vector2(rect.xMax, rect.yMin));
		
		triangles.Add(idx);
		triangles.Add(idx + 1);
		triangles.Add(idx + 2);
		
		triangles.Add(idx);
		triangles.Add(idx + 2);
		triangles.Add(idx + 3);
	}
	
	void OnEnable() {
		// Start is run again here so the uv matches the icon before the point is first drawn.
		Start();
		Radar.Add(this);
	}
	
	void OnDisable() {
		Radar.Remove(this);
	}
}

/*
 * Draws every registered RadarPoint into one mesh once a second, and turns the field-of-view
 * sprite against the player's yaw every frame. The point registry is static, so it is shared by
 * all radars, and points add or remove themselves when they are enabled or disabled.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class Radar : MonoBehaviour {
	public MeshFilter meshFilter;
	private Mesh mesh;
	private Mesh meshBuffer;
	public Transform fieldOfViewSprite;
	public Transform player;
	public GameObject radarRoot;

	static Dictionary<Transform,RadarPoint> points = new Dictionary<Transform,RadarPoint>();
	static Dictionary<Transform,RadarPoint> pointsBuffer = new Dictionary<Transform,RadarPoint>();

	List<Vector3> vertices = new List<Vector3>();
	List<Vector2> uv = new List<Vector2>();
	List<int> triangles = new List<int>();

	void Awake() {
		meshFilter = GetComponent<MeshFilter>();
		mesh = new Mesh();
		meshBuffer = new Mesh();
	}

	void OnEnable() {
		StartCoroutine(UpdateRadar());
	}

	void OnDisable() {
		StopAllCoroutines();
	}

	IEnumerator<YieldInstruction> UpdateRadar() {
		while (true) {
			UpdateDotMesh();
			// Magic number is bad, but so little code
			// referance it so you don't chase it down one day.
			yield return new WaitForSeconds(1f);
		}
	}

	void Update() {
		UpdateFOV();
	}

	void BuildMesh(Mesh m) {
		m.Clear();
		pointsBuffer.Clear();
		vertices.Clear();
		uv.Clear();
		triangles.Clear();
		
		foreach (var t in points) {
			// Remove destroyed objs
			if (t.Key == null) {
				continue;
			}

			// Draw only visible object
			if (t.Value.gameObject.active) {
				t.Value.DrawDot(vertices, uv, triangles, player);
			}
			pointsBuffer.Add(t.Key, t.Value);
		}
		
		// Build MESH
		m.vertices = vertices.ToArray();
		m.uv = uv.ToArray();
		m.triangles = triangles.ToArray();
		m.RecalculateBounds();
		
		// The filtered buffer becomes the registry, and the old registry is cleared and reused on
		// the next build.
		var pointsBackup = points;
		points = pointsBuffer;
		pointsBuffer = pointsBackup;
	}
	
	void UpdateDotMesh() {
		// Two meshes alternate: each build writes into the mesh that is not currently shown, then
		// shows it.
		var target = this.mesh;
		BuildMesh(target);
		
		meshFilter.sharedMesh = target;
		mesh = meshBuffer;
		meshBuffer = target;
	}
	
	void UpdateFOV() {
		// Changed from local to world, so radar works when enabled player on all angles
		float angle = player.transform.eulerAngles.y;
		var target = new Vector3(0, 0, angle);
		fieldOfViewSprite.transform.localEulerAngles = - target;
	}
	
	public static void Add(RadarPoint point) {
		// Dictionary.Add throws if the same transform is registered twice.
		points.Add(point.transform, point);
	}

	public static void Remove(RadarPoint point) {
		points.Remove(point.transform);
	}
}

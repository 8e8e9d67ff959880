/*
 * A radar dot that, unlike the base class, still draws when its target is out of range. It pins
 * the dot to the edge of the radar square and switches to an arrow image turned toward the target.
 */
using UnityEngine;
using System.Collections.Generic;

public class BedPoint : RadarPoint {
	public Rect arrowUv;

	public override void DrawDot (List<Vector3> vertices, List<Vector2> uv, List<int> triangles, Transform player) {
		Vector3 dot = transform.position - player.position;
		Rect rect = this.uv;
		int dx = 0;
		int dz = 0;
		
		Vector3[] corners = {
			new Vector3 (-radius, -radius, 0f),
			new Vector3 (-radius, radius, 0f),
			new Vector3 (radius, radius, 0f),
			new Vector3 (radius, -radius, 0f)
		};
		
		Vector3[] corners45 = {
			new Vector3 (-radius, 0f, 0f),
			new Vector3 (0, radius, 0f),
			new Vector3 (radius, 0f, 0f),
			new Vector3 (0, -radius, 0f)
		};
		
		// Rotation is picked by cornerIndex: vertex i takes corners[(i + cornerIndex) & 3] while
		// the uv order stays fixed, so each step turns the image by 90 degrees. The z tests run
		// after the x tests and override them.
		int cornerIndex = 0;
		
		if (dot.x < -maxDistance) {
			dx = -1;
			cornerIndex = 1;
		}
		
		if (dot.x > maxDistance) {
			dx = 1;
			cornerIndex = 3;
		}
		
		if (dot.z < -maxDistance) {
			dz = -1;
			cornerIndex = 0;
		}
		
		if (dot.z > maxDistance) {
			dz = 1;
			cornerIndex = 2;
		}
		
		// Diagonal directions
		if (dot.x < -maxDistance && dot.z < -maxDistance) {
			cornerIndex = 0;
		}
		
		if (dot.x < -maxDistance && dot.z > maxDistance) {
			cornerIndex = 1;
		}
		
		if (dot.x > maxDistance && dot.z > maxDistance) {
			cornerIndex = 2;
		}
		
		if (dot.x > maxDistance && dot.z < -maxDistance) {
			cornerIndex = 3;
		}
		
		
		// Example with maxDistance 100: a dot at (150, 0, 30) gets dx 1, cornerIndex 3 and
		// arrowUv, and is drawn at (100, 30).
		dot.x = Mathf.Clamp(dot.x, -maxDistance, maxDistance);
		dot.z = Mathf.Clamp (dot.z, -maxDistance, maxDistance);
		
		if (dx != 0 || dz != 0) {
			rect = arrowUv;
		}
		
		if (dx != 0 && dz != 0) {
			corners = corners45;
		}
		
		// If the dot is in range horizontally but too far above or below, an arrow is still shown,
		// with index 2 for above and 0 for below.
		if (dx == 0 && dz == 0) {
			if (dot.y < -maxYDistance) {
				rect = arrowUv;
				cornerIndex = 0;
			} else if (dot.y > maxYDistance) {
				rect = arrowUv;
				cornerIndex = 2;
			}
		}

		int idx = vertices.Count;
		Vector3 rectpos = new Vector3 (dot.x, dot.z, 0f);
		
		for (int i = 0; i < 4; i++) {
			vertices.Add (rectpos + corners[(i + cornerIndex) & 3]);
		}
		
		uv.Add (new Vector2 (rect.xMin, rect.yMin));
		uv.Add (new Vector2 (rect.xMin, rect.yMax));
		uv.Add (new Vector2 (rect.xMax, rect.yMax));
		uv.Add (new Vector2 (rect.xMax, rect.yMin));
		
		triangles.Add (idx);
		triangles.Add (idx + 1);
		triangles.Add (idx + 2);
		
		triangles.Add (idx);
		triangles.Add (idx + 2);
		triangles.Add (idx + 3);
	}
}

/*
 * Flat meshes built in code. Circle is a disc in the XY plane facing -Z, a fan of segments
 * triangles around its centre, so each segment is one slice of a wheel.
 */
using UnityEngine;

public static class CreateMesh
{
	public static Mesh Circle(int segments, float radius)
	{
		Vector3[] vertices = new Vector3[segments + 2];
		Vector2[] uv = new Vector2[segments + 2];
		int[] triangles = new int[segments * 3];
		vertices[0] = Vector3.zero;
		uv[0] = new Vector2(0.5f, 0.5f);
		for (int i = 0; i <= segments; i++)
		{
			float angle = 2f * Mathf.PI * i / segments;
			Vector2 p = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle));
			vertices[i + 1] = new Vector3(p.x * radius, p.y * radius, 0f);
			uv[i + 1] = new Vector2(0.5f + p.x * 0.5f, 0.5f + p.y * 0.5f);
		}
		for (int i = 0; i < segments; i++)
		{
			triangles[i * 3] = 0;
			triangles[i * 3 + 1] = i + 1;
			triangles[i * 3 + 2] = i + 2;
		}
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = triangles;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		return mesh;
	}
}

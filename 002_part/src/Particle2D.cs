/*
 * Builds a one-quad mesh textured like a given block and assigns it to a particle renderer, so
 * particles look like pieces of that block. The UVs come from the block's front surface, with
 * exceptions for sod and water. The vertex color is the top surface's hue, and the renderer
 * material is picked by the top surface's material index. The mesh is created in code, so it is
 * destroyed when the component is disabled or destroyed.
 */
using UnityEngine;

using Blocksters.Terrain.chunk;
using Blocksters.Terrain.renderer;

public class Particle2D : MonoBehaviour {

	private Vector2 baseuvs;
	private Block block;
	public ParticleSystemRenderer particles;
	public Material[] materials = new Material[0];

	/// <summary>
	/// Maps an atlas index to a one-tile rectangle in tile units, eight tiles per row. For example,
	/// 10 gives column 10 &amp; 7 = 2 and row 10 &gt;&gt; 3 = 1.
	/// </summary>
	private Rect GetUV (int texture) {
		return new Rect ((texture & 7), (texture >> 3), 1f, 1f);
    }

    private Mesh makePlane (BlockType type, byte data) {
        Mesh mesh = new Mesh();
		Vector3[] verts;
		Color32[] colors32;
		int[] triangles;

		// A flat unit square at height 0.5, split into two triangles by the index list below.
		verts = new Vector3[]{
			new Vector3(-0.5f, 0.5f,-0.5f), //Top left
			new Vector3(-0.5f, 0.5f, 0.5f), //Top right
			new Vector3( 0.5f, 0.5f, 0.5f), //Bottom right
			new Vector3( 0.5f, 0.5f,-0.5f)  //Bottom left
		};
		colors32 = new Color32[verts.Length];

		mesh.vertices = verts;
		triangles = new int[6] { 0, 1, 2, 0, 2, 3 };
		mesh.triangles = triangles;

		Vector2[] uvs = new Vector2[verts.Length];
		Rect rect;
		Rect rect2;

		Surface sur = type.GetSurface(SurfaceType.TOP, data);
		Surface sur2 = type.GetSurface(SurfaceType.FRONT, data);

		rect = GetUV(sur.Texture);
		rect2 = GetUV(sur2.Texture);

		// Sod uses its top texture for the particle face too. Water uses a fixed atlas tile
		// instead of its front surface.
		if(type == BlockTypes.Sod) {
			rect2 = rect;
		} else if(type == BlockTypes.Water) {
			rect2 = GetUV(19);
		}

		uvs[0] = new Vector2(rect2.xMin, rect2.yMin);
		uvs[1] = new Vector2(rect2.xMin, rect2.yMax);
		uvs[2] = new Vector2(rect2.xMax, rect2.yMax);
		uvs[3] = new Vector2(rect2.xMax, rect2.yMin);

		// All four corners share the top surface's hue, converted from RYB to RGB.
		colors32[0] = colors32[1] = colors32[2] = colors32[3]  = RYBUtil.ToRGB32(sur.Hue);

		mesh.uv = uvs;
		mesh.colors32 = colors32;
		mesh.RecalculateNormals();
		// compute tangents
		Vector4[] tangents = new Vector4[verts.Length];
		Vector3[] normal = mesh.normals;
		for(int i = 0; i < mesh.normals.Length; i++) {
			Vector3 n = normal[i];
			tangents[i] = new Vector4(n.y - n.z, 0, n.x, -1);
		}
		mesh.tangents = tangents;
		mesh.Optimize();

		return mesh;
	}

	private void SelectBlock (Block block) {
		this.block = block;
		BlockType type = block.type;
		byte data = block.data;
        particles.mesh = makePlane(type, data);

		Surface surf = type.GetSurface(SurfaceType.TOP, data);
		int material = surf.Material;
		// The top surface's material index must lie within the materials array, which is empty by
		// default.
		particles.material = materials[material];
    }

    /// <summary>
    /// Meshes created with new Mesh are not freed with the component, so the generated one is
    /// destroyed here. After OnDisable has destroyed it, the null check in OnDestroy skips the
    /// second destroy.
    /// </summary>
    void OnDisable() {
        if(particles.mesh != null) {
			DestroyImmediate(particles.mesh);
		}
	}

	void OnDestroy() {
		if(particles.mesh != null) {
			DestroyImmediate(particles.mesh);
		}
	}
}

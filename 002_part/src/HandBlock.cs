/*
 * Builds a textured, vertex-colored cube mesh for the held block and puts it on this object's
 * MeshFilter whenever SelectBlock runs, including through the SelectBlock broadcast in
 * GeneratorPlacer. Each of the six quads takes its texture tile and tint from the block type's
 * surfaces for the block's data. The renderer's material comes from surface 0. The mesh is
 * destroyed on disable and rebuilt on enable when the filter is empty.
 */
using UnityEngine;
using Blocksters.MathLib;
using Blocksters.Terrain.renderer;
using Blocksters.Terrain.chunk;

public class HandBlock : MonoBehaviour {
    
    public Mesh cubeMesh;
#pragma warning disable    
    public Material[] materials = new Material[] { };
#pragma warning restore

    Vector2 baseuvs;
    
    /// <summary>
    /// Maps a texture index to a tile on an atlas eight tiles wide, in whole-tile units. Index 13
    /// gives column 13 &amp; 7 = 5 and row 13 &gt;&gt; 3 = 1, so the rect spans x 5..6 and y 1..2.
    /// </summary>
    Rect GetUV(int texture) {
        return new Rect(texture & 7, texture >> 3, 1, 1);
    }

    private Block block;

    /// <summary>
    /// Returns a new local mesh, separate from the cubeMesh field. It has 24 vertices, four per
    /// quad, with no corner shared between faces, so RecalculateNormals gives each face its own
    /// flat normal.
    /// </summary>
    Mesh makeCube(BlockType type, byte data) {

        Mesh cubeMesh = new Mesh();

        /// Note: each corner of a block gets three (3) vertices in order for tangent normal mapping to work properly
        Vector3[] normals = new Vector3[]{
            new Vector3( 0, 1, 0),
            new Vector3( 0, 1, 1),
            new Vector3( 1, 1, 1),
            new Vector3( 1, 1, 0),
            new Vector3( 0, 0, 0),
            new Vector3( 1, 0, 0),
            new Vector3( 1, 0, 1),
            new Vector3( 0, 0, 1),
            new Vector3( 0, 0, 0),
            new Vector3( 0, 1, 0),
            new Vector3( 1, 1, 0),
            new Vector3( 1, 0, 0),
            new Vector3( 0, 0, 1),
            new Vector3( 1, 0, 1),
            new Vector3( 1, 1, 1),
            new Vector3( 0, 1, 1),
            new Vector3( 0, 0, 0),
            new Vector3( 0, 0, 1),
            new Vector3( 0, 1, 1),
            new Vector3( 0, 1, 0),
            new Vector3( 1, 0, 0),
            new Vector3( 1, 1, 0),
            new Vector3( 1, 1, 1),
            new Vector3( 1, 0, 1),
        };
        Color32[] colors = new Color32[normals.Length];

        cubeMesh.vertices = normals;
        // Quad k uses vertices 4k to 4k+3 as the triangles (4k, 4k+1, 4k+2) and (4k, 4k+2, 4k+3).
        cubeMesh.triangles = new int[]{
            0, 1,2, 0,2,3,
            4, 5,6, 4,6,7,
            8, 9, 10, 8, 10, 11,
            12, 13, 14, 12, 14, 15,
            16, 17, 18, 16, 18,19,
            20, 21, 22, 20, 22,23,
        };

        Vector2[] uvs = new Vector2[normals.Length];

        Rect uvneg = new Rect();
        Rect uvpos = new Rect();
        Rect uvzneg = new Rect();
        Rect uvzpos = new Rect();
        Rect uvyneg = new Rect();
        Rect uvypos = new Rect();
        
        // Surface index k textures and tints quad k, that is vertices 4k to 4k+3, in the
        // assignments below.
        Surface surfaceXneg = type.GetSurface(0, data);
        Surface surfaceXpos = type.GetSurface(1, data);
        Surface surfaceZneg = type.GetSurface(2, data);
        Surface surfaceZpos = type.GetSurface(3, data);
        Surface surfaceYneg = type.GetSurface(4, data);
        Surface surfaceYpos = type.GetSurface(5, data);

        uvneg = GetUV(surfaceXneg.Texture);
        uvpos = GetUV(surfaceXpos.Texture);

        // For Sod and ForgottenGrass, the last four quads reuse surface 0's tile. Their tints
        // still come from their own surfaces.
        if (type == BlockTypes.Sod) {

            uvzneg = uvneg;
            uvzpos = uvneg;

            uvyneg = uvneg;
            uvypos = uvneg;
        }
        else if (type == BlockTypes.ForgottenGrass) {

            uvzneg = uvneg;
            uvzpos = uvneg;

            uvyneg = uvneg;
            uvypos = uvneg;
        }
        else {

            uvzneg = GetUV(surfaceZneg.Texture);
            uvzpos = GetUV(surfaceZpos.Texture);

            uvyneg = GetUV(surfaceYneg.Texture);
            uvypos = GetUV(surfaceYpos.Texture);

        }


        // X Negative
        uvs[0] = new Vector2(uvneg.xMin, uvneg.yMin);
        uvs[1] = new Vector2(uvneg.xMin, uvneg.yMax);
        uvs[2] = new Vector2(uvneg.xMax, uvneg.yMax);
        uvs[3] = new Vector2(uvneg.xMax, uvneg.yMin);
        colors[0] = colors[1] = colors[2] = colors[3] = surfaceXneg.Hue.ToRGB32();

        // X Positive
        uvs[4] = new Vector2(uvpos.xMin, uvpos.yMin);
        uvs[5] = new Vector2(uvpos.xMin, uvpos.yMax);
        uvs[6] = new Vector2(uvpos.xMax, uvpos.yMax);
        uvs[7] = new Vector2(uvpos.xMax, uvpos.yMin);
        colors[4] = colors[5] = colors[6] = colors[7] = surfaceXpos.Hue.ToRGB32();

        // Z Negative
        uvs[8] = new Vector2(uvzneg.xMin, uvzneg.yMin);
        uvs[9] = new Vector2(uvzneg.xMin, uvzneg.yMax);
        uvs[10] = new Vector2(uvzneg.xMax, uvzneg.yMax);
        uvs[11] = new Vector2(uvzneg.xMax, uvzneg.yMin);
        colors[8] = colors[9] = colors[10] = colors[11] = surfaceZneg.Hue.ToRGB32();

        // Z Positive
        uvs[13] = new Vector2(uvzpos.xMin, uvzpos.yMin);
        uvs[14] = new Vector2(uvzpos.xMin, uvzpos.yMax);
        uvs[15] = new Vector2(uvzpos.xMax, uvzpos.yMax);
        uvs[12] = new Vector2(uvzpos.xMax, uvzpos.yMin);
        colors[12] = colors[13] = colors[14] = colors[15] = surfaceZpos.Hue.ToRGB32();

        // Y Negative
        uvs[17] = new Vector2(uvyneg.xMin, uvyneg.yMin);
        uvs[18] = new Vector2(uvyneg.xMin, uvyneg.yMax);
        uvs[19] = new Vector2(uvyneg.xMax, uvyneg.yMax);
        uvs[16] = new Vector2(uvyneg.xMax, uvyneg.yMin);
        colors[16] = colors[17] = colors[18] = colors[19] = surfaceYneg.Hue.ToRGB32();

        // Y Positive
        uvs[20] = new Vector2(uvypos.xMin, uvypos.yMin);
        uvs[21] = new Vector2(uvypos.xMin, uvypos.yMax);
        uvs[22] = new Vector2(uvypos.xMax, uvypos.yMax);
        uvs[23] = new Vector2(uvypos.xMax, uvypos.yMin);
        colors[20] = colors[21] = colors[22] = colors[23] = surfaceYpos.Hue.ToRGB32();

        cubeMesh.uv = uvs;

        cubeMesh.colors32 = colors;
        cubeMesh.RecalculateNormals();

        Vector4[] tangents = new Vector4[normals.Length];

        Vector3[] meshNormals = cubeMesh.normals;

        for (int i = 0; i < cubeMesh.normals.Length; i++) {

            Vector3 nm = meshNormals[i];

            // The tangent is derived from the recalculated normal: (0,1,0) gives (1,0,0,-1), and
            // (1,0,0) gives (0,0,1,-1).
            tangents[i] = new Vector4(nm.y - nm.z, 0, nm.x, -1);
        }

        cubeMesh.tangents = tangents;

        cubeMesh.Optimize();
        return cubeMesh;
    }

    void Start() {
        SelectBlock(block);
    }

    void SelectBlock(Block block) {
        this.block = block;
        BlockType type = block.type;
        byte data = block.data;

        var mf = GetComponent<MeshFilter>();
        // The old mesh is destroyed unless it is the cubeMesh asset from the inspector, so that
        // asset is never destroyed here.
        if (mf.sharedMesh != null && mf.sharedMesh != cubeMesh)
            Destroy(mf.sharedMesh);
        mf.mesh = makeCube(type, data);

        // Only surface 0 picks the material, so its Material value must index within materials.
        Surface top = type.GetSurface(0, data);

        int mat = top.Material;

        var gr = GetComponent<MeshRenderer>();
        gr.material = materials[mat];
    }

    void OnEnable() {

        var mf = GetComponent<MeshFilter>();
        // Rebuilds from the block last stored by SelectBlock, only when nothing is on the filter.
        if (mf.sharedMesh == null)
            SelectBlock(block);
    }

    void OnDisable() {

        var mf = GetComponent<MeshFilter>();
        if (mf.mesh != null)
            Destroy(mf.mesh);
    }

}

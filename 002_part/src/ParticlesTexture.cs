/*
 * Builds a unit cube mesh textured like one block and puts it on this object's MeshFilter, with a
 * material on its MeshRenderer. makeCube gives each face its own four vertices, so UVs, colours
 * and normals can differ per face. It picks each face's atlas tile through GetUV and tints every
 * face with its surface hue. It then recomputes normals and sets tangents. SelectBlock builds the
 * mesh and chooses the material, and OnDisable destroys the generated mesh.
 */
using UnityEngine;

using Blocksters.Terrain;
using Blocksters.Terrain.renderer;
using Blocksters.Terrain.chunk;

public class ParticlesTexture : MonoBehaviour {

    Vector2 baseuvs;
    /// <summary>
    /// The block shown, which Start passes to SelectBlock.
    /// </summary>
    Blocksters.Terrain.chunk.Block block;

    public Material[] materials = new Material[0];

    /// <summary>
    /// Maps a tile number to an atlas cell eight tiles wide: the low three bits give the column and
    /// the rest give the row. For example, 11 becomes column 3, row 1. The Rect is in whole-tile
    /// units, not normalised.
    /// </summary>
    Rect GetUV(int texture) {
        return new Rect((texture & 0x7), texture >> 3, 1, 1);
    }

    Mesh makeCube(BlockType type, byte data) {
        var mesh = new Mesh();

        // Generate vertexes.
        var verts = new[] {
			/*0*/    new Vector3(-0.5f, 0.5f, -0.5f), // TOP
			
			
			
			
			/*1*/    new Vector3(-0.5f, 0.5f, 0.5f),
			/*2*/    new Vector3(0.5f, 0.5f, 0.5f),
			/*3*/    new Vector3(0.5f, 0.5f, -0.5f),
			
			/*4*/    new Vector3(-0.5f, -0.5f, -0.5f), // BOTTOM
			/*5*/    new Vector3(0.5f, -0.5f, -0.5f),
			/*6*/    new Vector3(0.5f, -0.5f, 0.5f),
			/*7*/    new Vector3(-0.5f, -0.5f, 0.5f),
			
			/*8*/    new Vector3(-0.5f, -0.5f, -0.5f),
			/*9*/    new Vector3(-0.5f, 0.5f, -0.5f),
			/*10*/   new Vector3(0.5f, 0.5f, -0.5f),
			/*11*/   new Vector3(0.5f, -0.5f, -0.5f),
			
			/*12*/   new Vector3(-0.5f, -0.5f, 0.5f),
			/*13*/   new Vector3(0.5f, -0.5f, 0.5f),
			/*14*/   new Vector3(0.5f, 0.5f, 0.5f),
			/*15*/   new Vector3(-0.5f, 0.5f, 0.5f),
			
			/*16*/   new Vector3(-0.5f, -0.5f, -0.5f),
			/*17*/   new Vector3(-0.5f, -0.5f, 0.5f),
			/*18*/   new Vector3(-0.5f, 0.5f, 0.5f),
			/*19*/   new Vector3(-0.5f, 0.5f, -0.5f),
			
			/*20*/   new Vector3(0.5f, -0.5f, -0.5f),
			/*21*/   new Vector3(0.5f, 0.5f, -0.5f),
			/*22*/   new Vector3(0.5f, 0.5f, 0.5f),
			/*23*/   new Vector3(0.5f, -0.5f, 0.5f)
		};


        // Vertex colours, filled per face below with that face's hue.
        var colors32 = new Color32[verts.Length];

        // Assign back to the mesh.
        mesh.vertices = verts;

        // Set up triangles.
        mesh.triangles = new[] {
            0, 1, 2, 0, 2, 3,

            4, 5, 6, 4, 6, 7,

			8, 9, 10, 8, 10, 11,

			12, 13, 14, 12, 14, 15,

			16, 17, 18, 16, 18, 19,

			20, 21, 22, 20, 22, 23
		};

        var uvs = new Vector2[verts.Length];


        Rect top;
        Rect bottom;
        Rect north;
        Rect west;
        Rect south;
        Rect east;

        // Surfaces are requested with indices 0 to 5, and their textures and hues are used face by
        // face below.
        Surface upSurface = type.GetSurface(0, data);
        Surface downSurface = type.GetSurface(1, data);
        Surface northSurface = type.GetSurface(2, data);
        Surface eastSurface = type.GetSurface(3, data);
        Surface southSurface = type.GetSurface(4, data);
        Surface westSurface = type.GetSurface(5, data);

        top = GetUV(upSurface.Texture);
        bottom = GetUV(downSurface.Texture);

        // Sod and ForgottenGrass show their top texture on all four sides. Water uses tile 19 on
        // all six faces, but each face still takes its own surface hue.
        if (type == Blocksters.Terrain.chunk.BlockTypes.Sod) {
            north = top;
            south = top;
            east = top;
            west = top;
        } else if (type == Blocksters.Terrain.chunk.BlockTypes.ForgottenGrass) {
            north = top;
            south = top;
            east = top;
            west = top;

        } else if (type == Blocksters.Terrain.chunk.BlockTypes.Water) {
            north = GetUV(19);
            south = GetUV(19);
            east = GetUV(19);
            west = GetUV(19);
            top = GetUV(19);
            bottom = GetUV(19);
        } else {
            north = GetUV(northSurface.Texture);
            south = GetUV(southSurface.Texture);
            east = GetUV(eastSurface.Texture);
            west = GetUV(westSurface.Texture);
        }

        //top
        uvs[0] = new Vector2(top.xMin, top.yMin);
        // The top face's corners take the tile's corners in order, from min to max along both
        // axes.
        uvs[1] = new Vector2(top.xMin, top.yMax);
        uvs[2] = new Vector2(top.xMax, top.yMax);
        uvs[3] = new Vector2(top.xMax, top.yMin);

        colors32[0] = colors32[1] = colors32[2] = colors32[3] = RYBUtil.ToRGB32(upSurface.Hue);

        //bottom
        uvs[4] = new Vector2(bottom.xMin, bottom.yMin);
        uvs[5] = new Vector2(bottom.xMin, bottom.yMax);
        uvs[6] = new Vector2(bottom.xMax, bottom.yMax);
        uvs[7] = new Vector2(bottom.xMax, bottom.yMin);

        colors32[4] = colors32[5] = colors32[6] = colors32[7] = RYBUtil.ToRGB32(downSurface.Hue);


        //north
        uvs[8] = new Vector2(north.xMin, north.yMin);
        uvs[9] = new Vector2(north.xMin, north.yMax);
        uvs[10] = new Vector2(north.xMax, north.yMax);
        uvs[11] = new Vector2(north.xMax, north.yMin);

        colors32[8] = colors32[9] = colors32[10] = colors32[11] = RYBUtil.ToRGB32(northSurface.Hue);

        //east
        uvs[13] = new Vector2(east.xMin, east.yMin);
        uvs[14] = new Vector2(east.xMin, east.yMax);
        uvs[15] = new Vector2(east.xMax, east.yMax);
        uvs[12] = new Vector2(east.xMax, east.yMin);

        colors32[12] = colors32[13] = colors32[14] = colors32[15] = RYBUtil.ToRGB32(eastSurface.Hue);


        //south
        uvs[17] = new Vector2(south.xMin, south.yMin);
        uvs[18] = new Vector2(south.xMin, south.yMax);
        uvs[19] = new Vector2(south.xMax, south.yMax);
        uvs[16] = new Vector2(south.xMax, south.yMin);

        colors32[16] = colors32[17] = colors32[18] = colors32[19] = RYBUtil.ToRGB32(southSurface.Hue);

        //west
        uvs[20] = new Vector2(west.xMin, west.yMin);
        uvs[21] = new Vector2(west.xMin, west.yMax);
        uvs[22] = new Vector2(west.xMax, west.yMax);
        uvs[23] = new Vector2(west.xMax, west.yMin);

        colors32[20] = colors32[21] = colors32[22] = colors32[23] = RYBUtil.ToRGB32(westSurface.Hue);




        mesh.uv = uvs;
        mesh.colors32 = colors32;
        // Because no vertices are shared between faces, each face gets one flat normal.
        mesh.RecalculateNormals();
        Vector4[] tangents = new Vector4[verts.Length];
        Vector3[] normals = mesh.normals;
        for (int i = 0; i < mesh.normals.Length; ++i) {
            Vector3 n = normals[i];
            // Builds a tangent perpendicular to each axis-aligned normal, with w set to -1. For
            // example, normal (0,1,0) gives (1,0,0,-1), and normal (0,0,1) gives (-1,0,0,-1).
            tangents[i] = new Vector4(n.y - n.z, 0, n.x, -1);
        }
        mesh.tangents = tangents;

        mesh.Optimize();
        return mesh;
    }

    void Start() {
        SelectBlock(block);
    }

    void SelectBlock(Blocksters.Terrain.chunk.Block block) {
        this.block = block;

        // The cube's textures and the material both come from the block's type and data byte.
        BlockType type = block.type;
        byte data = block.data;

        var filter = GetComponent<MeshFilter>();
        filter.mesh = makeCube(type, data);

        Surface surface = type.GetSurface(0, data);

        var texture = surface.Material;

        var mr = GetComponent<MeshRenderer>();
        // The top surface's Material value indexes the materials array, so the array needs an
        // entry at that index.
        mr.material = materials[texture];

    }

    void OnDisable() {
        MeshFilter filter = GetComponent<MeshFilter>();
        if (filter.sharedMesh != null) {
            // The mesh was created in code, and destroying it here releases it when the component
            // is disabled.
            DestroyImmediate(filter.sharedMesh);
        }

    }
}

/*
 * Sets up the texture atlas at start. It sets the shader's tile size, gives MeshBuilder one grid
 * rect per tile, then logs RYBUtil.RGBEnc packed into integers.
 */
using System.Text;
using Blocksters.Terrain.renderer;
using UnityEngine;

public class AtlasLoader : MonoBehaviour{

	public int HorizontalTextures;
	public int VerticalTextures;
	public Material material;
	public float Padding;


	private void Start() {
		// Tile size is the atlas fraction shrunk by Padding; with 4 columns and Padding 0.1 the
		// width is 0.25 × 0.9 = 0.225.
		float width = (1.0f / HorizontalTextures) * (1f - Padding);
		float height = (1.0f / VerticalTextures) * (1f - Padding);
		
		
		Vector4 textureSize = new Vector4(width, height, 0f, 0f);
		
		
		material.SetVector("_TextureSize", textureSize);
		Rect[] uvs = new Rect[HorizontalTextures * VerticalTextures];
		
		for (int y = 0; y < VerticalTextures; y++) {
			for (int x = 0; x < HorizontalTextures; x++) {
				// Row-major order: tile (x, y) sits at y × HorizontalTextures + x. The rects hold
				// whole tile coordinates, not UV fractions.
				int index = y*HorizontalTextures+x;
				uvs[index] = new Rect(x, y, 1, 1);
			}
		}
		
		MeshBuilder.textureUv = uvs;

		StringBuilder builder = new StringBuilder();
		foreach (Vector2 vec in RYBUtil.RGBEnc) {
			int x = Mathf.RoundToInt(vec.x);
			int y = Mathf.RoundToInt(vec.y);
			// x is shifted into the upper bits and y sits in the low four, so (2, 3) logs 35.
			int n = (x << 4 | y);
			builder.Append(n + ", ");
		}
		Debug.Log(builder.ToString());
	}
}

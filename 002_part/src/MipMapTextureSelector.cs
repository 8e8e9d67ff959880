/*
 * Builds a texture in which each mip level is filled with one flat grey that encodes that level's
 * index, clamped and divided by 32. At start it binds that texture as _MipMap on each listed
 * material.
 */
using UnityEngine;

public class MipMapTextureSelector : MonoBehaviour {
	
	public Material[] materials;
	public Texture2D sampleTexture;
	
	
	private void fillArray(Color color, Color[] array) {
		for(int i = 0; i < array.Length; i ++) {
			array[i] = color;
		}
	}
	
	/// <summary>
	/// Floor of the base-2 log, found by counting right shifts until zero: 8 goes 8, 4, 2, 1, so
	/// the count climbs from -1 to 3; 1 gives 0.
	/// </summary>
	public static int log2(int x) {
		if (x <= 0) {
			throw new System.ArgumentException("" + x + " <= 0");
		}
		
		int log2;
		int residue;
		for (residue = x, log2 = -1; residue > 0; residue >>= 1, log2++) ;
		return log2;
	}
	
	private Texture2D createTexture() {
		Texture2D serialTexture = new Texture2D(sampleTexture.width, sampleTexture.height, TextureFormat.ARGB32, true);
		
		
		int width = sampleTexture.width;
		int height = sampleTexture.height;
		
		int mipMapCount = 0;
		int maxMipMapLevel = log2(width) -1;
		
		// Runs while either side is non-zero; Max(…, 1) keeps a collapsed side at one pixel, so a
		// 4×2 sample fills levels 4×2, 2×1 and 1×1.
		while(width > 0 || height > 0) {
			Color[] color = new Color[Mathf.Max(width, 1) * Mathf.Max(height, 1)];
			// With width 4, maxMipMapLevel is 1, so those three levels hold 0, 1/32 and 1/32.
			float colorValue = (mipMapCount > maxMipMapLevel ? maxMipMapLevel : mipMapCount) / 32f ;
			fillArray(new Color(colorValue, colorValue, colorValue, colorValue),color);
			
			serialTexture.SetPixels(color, mipMapCount);
			
			width = width >> 1;
			height = height >> 1;
			mipMapCount += 1;
		}
		serialTexture.wrapMode = TextureWrapMode.Repeat;
		// false keeps the hand-filled levels instead of rebuilding them from level 0; true drops
		// the CPU-side pixel copy.
		serialTexture.Apply(false, true);
		return serialTexture;
	}
	
	void Start () {
		Texture2D serialTexture = createTexture();
		foreach(Material material in materials) {
			material.SetTexture("_MipMap", serialTexture);
		}
	}
}

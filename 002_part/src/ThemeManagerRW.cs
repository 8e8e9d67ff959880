/*
 * Extends the theme loader with a list of material and property pairs that can receive a texture.
 * ignoreMobile switches off both the start-up load and every later ChangeTexture call.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThemeManagerRW : ThemeManager {
	public List<TextureMaterial> materials;
	
	public bool applyMipmaps = false, ignoreMobile = false;
	public bool normalOverride = false;
	
	private bool isResource = false;
	
	/// <summary>
	/// Same start-up as the base, except that nothing happens at all when ignoreMobile is set,
	/// which leaves texture null.
	/// </summary>
	protected override void Start() {
		if (ignoreMobile)
			return;
		
		string defaultTheme = "Default";
		
		texture = LoadDefault();
		
		string theme =  PlayerPrefs.GetString("Theme", defaultTheme);
		if(theme != defaultTheme) {
			ChangeTexture(theme);
		}
	}
	
	protected void SetDefault() {
		texture = LoadDefault();
		isResource = true;
	}
	
	[System.Serializable]
	public class TextureMaterial {
		public string property = "_MainTex";
		public Material material;
		public TextureMaterial(string property, Material material) {
			this.property = property;
			this.material = material;
		}
		
		/// <summary>
		/// A null or empty property name falls back to mainTexture; GetTexture has no such fallback
		/// and passes property on as is.
		/// </summary>
		public void Apply(Texture2D texture) {
			if(!string.IsNullOrEmpty(property)) {
				material.SetTexture(property, texture);
			} else {
				material.mainTexture = texture;
			}
		}

		public Texture2D GetTexture() {
			return material.GetTexture(property) as Texture2D;
		}
	}
	
	/// <summary>
	/// Applies the one texture to every entry, in list order.
	/// </summary>
	public void SetMaterials(Texture2D texture) {
		foreach(TextureMaterial item in materials) {
			item.Apply(texture);
		}
	}
	
	public override void ChangeTexture(string theme) {
		if (!ignoreMobile)
			base.ChangeTexture(theme);
	}
}

/*
 * Applies graphics and sound options to global state: shader maximumLOD limits, listener volume,
 * the main camera's far clip, fog and the skybox material.
 */
using UnityEngine;

public class MenuSettings : MonoBehaviour {
	public Shader earthShader;
	public Shader waterShader;
	public Shader grassShader;
	public Shader selectorShader;
	
	public Material[] skyboxMaterials;
	
	void SetTerrainLOD(int lod){
		earthShader.maximumLOD = lod;
	}
	void SetWaterLOD(int lod)	{
		waterShader.maximumLOD = lod;
	}
	void SetGrassLOD(int lod)	{
		grassShader.maximumLOD = lod;
	}
	
	void SetVolume(float volume)	{
		AudioListener.volume = volume;
	}
	void SetViewDistance (float v)
	{
		Camera.main.farClipPlane = v;
	}
	void SetFog(float v)
	{
		RenderSettings.fogDensity = v;
		// Fog is switched on only when the density exceeds 0.0001, so a density of 0 disables it.
		RenderSettings.fog = RenderSettings.fogDensity > 0.0001;
	}
	
	void SetSelectorLOD(int lod)	{
		selectorShader.maximumLOD = lod;
	}
	
	void SetSkyboxLOD(int lod){
		// lod is used directly as an index and must lie within skyboxMaterials.
		RenderSettings.skybox = skyboxMaterials[lod];
	}
}

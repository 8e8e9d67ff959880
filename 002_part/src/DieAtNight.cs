/*
 * Burns and damages the creature once per second while the light at its voxel lies outside the
 * MinLight to MaxLight range. The coroutine started in Start samples the block light mixed with
 * the current sun colour. While burning, it keeps a single fire effect parented to the creature
 * and destroys that effect otherwise.
 */
using UnityEngine;
using System.Collections;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;

public class DieAtNight : MonoBehaviour {	
	private IWorld world;
	private DayTimeManager timeManager;
	private GameObject burnEffect;
	
	public float damage = 10;
	
	private Health eh;
	public GameObject fireEffect;
	
	public Color32 MinLight = new Color32(0, 0, 0, 255);
	public Color32 MaxLight = new Color32(255, 255, 255, 255);
	
	private BehaviourController controller;
	
	void Start () {
		world = GameObject.FindGameObjectWithTag("Terrain").GetComponent<TerrainLoader>().world;
		timeManager = GameObject.Find("DaynightCycleMobile").GetComponent<DayTimeManager>();
		controller = gameObject.GetComponent<BehaviourController>();
		eh = gameObject.GetComponent<Health>();
		StartCoroutine(CustomUpdate());
	}
	
	/// <summary>
	/// With the default range of 0 to 255, every channel is in range, so burning only happens when
	/// the inspector values are narrowed.
	/// </summary>
	IEnumerator CustomUpdate() {
		while(true) {
			Vector3i voxel = Vector3i.Floor(transform.position);
			Block block = world[voxel];
			BlockLight bllight = block.light;
			Color32 light = toRGB(bllight);
			if(!InRange(MinLight, MaxLight, light) && !eh.IsDead() ) {
				BurnMob();
			} else {
				StopBurn();
			}
			yield return new WaitForSeconds(1);
		}
	}
	
	private void BurnMob() {
		if(burnEffect == null) {
			burnEffect = (GameObject)Instantiate(fireEffect, transform.position, transform.rotation);
			burnEffect.transform.parent = transform;
		}
		eh.Attacked(-damage, null, null);
	}
	
	private void StopBurn() {
		Destroy(burnEffect);
	}
	
	/// <summary>
	/// Each channel is (block light + sun channel × sky light) × 16, clamped to 0–255. For example,
	/// R 2, sun.r 0.5 and S 10 give (2 + 5) × 16 = 112.
	/// </summary>
	private Color32 toRGB(BlockLight light) {
		Color sun = timeManager.realSun;
		return new Color32((byte)Mathf.Clamp((light.R + sun.r * light.S) * 16, 0, 255),
				(byte)Mathf.Clamp((light.G + sun.g * light.S) * 16, 0, 255),
				(byte)Mathf.Clamp((light.B + sun.b * light.S) * 16, 0, 255),
				255);
	}
	
	/// <summary>
	/// When min exceeds max the range wraps. With min 200 and max 50, values up to 50 or from 200
	/// upward count as inside.
	/// </summary>
	private bool InRange(float min, float max, float value) {
		if(min <= max) {
			return min <= value && value <= max;
		} else {
			return value <= min || value >= max;
		}
	}
	
	public bool InRange(Color32 minLight, Color32 maxLight, Color32 light) {
		return InRange(minLight.r, maxLight.r, light.r) &&
				InRange(minLight.g, maxLight.g, light.g) &&
				InRange(minLight.b, maxLight.b, light.b);
	}
}

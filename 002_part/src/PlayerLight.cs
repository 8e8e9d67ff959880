/*
 * Sets a colored light on a list of materials from the light stats of the player's equipped items.
 * Start subscribes to the motor's EnterBlock event, so the light is recomputed each time that
 * event fires. Each update sums the red, green and blue stats from the equipment. It then
 * subtracts items that don't work in the current medium and applies a minimum ambient floor.
 * Finally it writes intensity, extra distance and normalized color to every material.
 */
using UnityEngine;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;

public class PlayerLight : MonoBehaviour {

	public InvEquipment equipment;
	public TerrainNavigator motor;
	public Material[] materials;

	public float minRed = 1.0f/3.0f;
	public float minGreen = 1.0f/3.0f;
	public float minBlue = 1.0f/3.0f;

	public float intensity = 1.0f;

	private float red;
	private float green;
	private float blue;

	void Start() {
		motor.EnterBlock += HeadEnterBlock;
	}

	/// <summary>
	/// Subtracts a named item's added light stats only when that exact item sits in its slot. Each
	/// channel is clamped at zero afterwards.
	/// </summary>
	private void DisableLight(string itemName) {
		InvBaseItem item1 = InvDatabase.FindByName(itemName);
		InvGameItem current = equipment.GetItem(item1.slot);
		if (current == null)
			return;
		if (current.baseItem != item1)
			return;
		
		byte key = InvStat.GetKey(InvStat.Identifier.RedLight, InvStat.Modifier.Added);
		if (current.stats.ContainsKey(key)) red -= (float)current.stats[key];
		//Clamp the color on [0,+Inf)
		if (red < 0) red = 0;
		
		key = InvStat.GetKey(InvStat.Identifier.GreenLight, InvStat.Modifier.Added);
		if (current.stats.ContainsKey(key)) green -= (float)current.stats[key];
		if (green < 0) green = 0;
		
		key = InvStat.GetKey(InvStat.Identifier.BlueLight, InvStat.Modifier.Added);
		if (current.stats.ContainsKey(key)) blue -= (float)current.stats[key];
		if (blue < 0) blue = 0;
	}

	public void UpdateLight () {
		// Totals are rebuilt from the equipment on every call, so subtractions from earlier calls
		// don't build up.
		red = (float)equipment.ApplyStats(InvStat.Identifier.RedLight, 0);
		green = (float)equipment.ApplyStats(InvStat.Identifier.GreenLight, 0);
		blue = (float)equipment.ApplyStats(InvStat.Identifier.BlueLight, 0);

		// In liquid the torch and candle stop contributing; out of liquid the trident does.
		if (motor.block.IsLiquid) {
			this.DisableLight("Hand Torch");
			this.DisableLight("Candle");
		} else {
			this.DisableLight("Trident");
		}

		float intensity = (red + green + blue);
		// If the total is below the sum of the minimums, the minimums replace all three channels.
		// Example with defaults: all stats zero gives each channel 1/3, intensity 1 and color (1,
		// 1, 1).
		if (intensity < (minRed + minGreen + minBlue)) {
			//Set the color to the minimun value, full ambien light.
			red = minRed;
			green = minGreen;
			blue = minBlue;

			intensity = (minRed + minGreen + minBlue);
		}
		float maxLight = Mathf.Max(red, green, blue);
		
		// The local intensity hides the field; the field this.intensity is the multiplier.
		float i = intensity * this.intensity;
		// Equivalent to (i * 15 + 18) / 11. For example, i = 1 gives 33 / 11 = 3.
		float d = (i * 15 + 33 - 15) / (40-29);


		// Dividing by the largest channel sets the brightest channel to 1. This holds while the
		// minimum values are positive.
		Color c = new Color(red/maxLight, green/maxLight, blue/maxLight);

		foreach (Material material in materials) {
			material.SetFloat("_TorchIntensity", i);
			material.SetFloat("_TorchExtraDistance", d );
			material.SetColor("_TorchColor", c);
		}
	}

	public void HeadEnterBlock(Block block) {
		UpdateLight();
	}
}

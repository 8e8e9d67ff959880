/*
 * Sets the breath regeneration rate from the block the head last entered, and drains health while
 * breath is empty. Activate hooks the navigator's EnterBlock event and the attribute's change
 * event before the base activation runs.
 */
using UnityEngine;
using Blocksters.Terrain.chunk;

public class Breathe : ModifyAttributeRegenBasis {
	public CharacterAttributeScaled health;
	
	public float airBreathAdj = 3;
	public float liquidBreathAdj = -1;
	public float solidBreathAdj = -5;
	
	public float drownDamage = 30;
	
	public TerrainNavigator motor;
	
	public override void Activate ()
	{
		motor.EnterBlock += HeadEnterBlock;
		((CharacterAttributeScaled)attribute).OnValueChanged += CheckBreath;
		
		base.Activate ();
	}
	
	private Block lastEntered;
	/// <summary>
	/// Liquid types are tested before IsSolid, so water, lava, swamp and acid always take
	/// liquidBreathAdj. With the defaults, breath refills by 3 in air and falls by 1 in liquid or
	/// by 5 inside a solid block.
	/// </summary>
	public void UpdateRate() {
		if(lastEntered.type == BlockTypes.Water || lastEntered.type == BlockTypes.Lava || lastEntered.type == BlockTypes.Swamp
			|| lastEntered.type == BlockTypes.Acid) {
			basis.maxValue = liquidBreathAdj;
		} else if(lastEntered.IsSolid) {
			basis.maxValue = solidBreathAdj;
		} else {
			basis.maxValue = airBreathAdj;
		}
	}
	
	private void HeadEnterBlock(Block block) {
		lastEntered = block;
		UpdateRate();
	}
	
	
	/// <summary>
	/// Runs on every breath change, so each change that leaves breath at or below zero costs
	/// another drownDamage.
	/// </summary>
	private void CheckBreath(float adj) {
		if(((CharacterAttributeScaled)attribute).value <= 0) {
			health.value -= drownDamage;
		}
	}
}

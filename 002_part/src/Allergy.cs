/*
 * Start fills a static table that all instances share, mapping block ids to effect arrays, and
 * ApplyEffects looks up a block id there and applies each of its effects.
 */
using System.Collections.Generic;
using UnityEngine;

public class Allergy : MonoBehaviour {

	public Effect[] allergies;
	
	static Dictionary<byte, InvEffect[]> allergyTable;

	void Start () {
		if (allergies.Length > 0) {
			allergyTable = allergyTable ?? new Dictionary<byte, InvEffect[]>();
			foreach (var allergy in allergies) {
				// The enum name doubles as the block type name, and a later entry for the same
				// type overwrites the earlier one.
				allergyTable[Blocksters.Terrain.chunk.BlockTypes.GetByName(allergy.type.ToString()).id] = allergy.effects;
			}
		}
		allergies = null;
	}

	public static void ApplyEffects(byte id, GameObject user, GameObject target) {
		InvEffect[] effects;

		if (allergyTable != null && allergyTable.TryGetValue(id, out effects))
			foreach (var effect in effects)
				effect.Apply(user, target, null);
	}

	public enum Type {
		Acid,
		Cactus,
		Lava
	}

	[System.Serializable]
	public class Effect {
		public Type type;
		public InvEffect[] effects;
	}
	
}

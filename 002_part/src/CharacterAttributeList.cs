/*
 * Maps stat identifiers to attribute components and runs Refresh, Load or Save across all of them;
 * the lookup is filled from the serialized references in Awake and is empty before then.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterAttributeList : MonoBehaviour {
	
	private Dictionary<InvStat.Identifier, CharacterAttribute> attributes = new Dictionary<InvStat.Identifier, CharacterAttribute>();
	
	[System.Serializable]
	public class Reference {
		public InvStat.Identifier id;
		public CharacterAttribute attribute;
	}
	
	public List<Reference> attributesReference;
	
	public CharacterAttribute this[InvStat.Identifier index]
	{
		get { 
			CharacterAttribute result = null;
			// Returns null for an unknown id instead of throwing.
			attributes.TryGetValue(index, out result);
			return result;
		}
		set { attributes[index] = value; }
	}
	
	/// <summary>
	/// The typed getters throw KeyNotFoundException for an unknown id and return null when the
	/// attribute is of another subclass.
	/// </summary>
	public CharacterAttributeMax GetMax(InvStat.Identifier index) {
		return attributes[index] as CharacterAttributeMax;
	}
	
	public CharacterAttributeMin GetMin(InvStat.Identifier index) {
		return attributes[index] as CharacterAttributeMin;
	}
	
	public CharacterAttributeScaled GetScaled(InvStat.Identifier index) {
		return attributes[index] as CharacterAttributeScaled;
	}
	
	public CharacterAttributeRegen GetRegen(InvStat.Identifier index) {
		return attributes[index] as CharacterAttributeRegen;
	}
	
	void Awake() {
		// A later reference with the same id replaces an earlier one; the list is then dropped
		// because only the dictionary is read afterwards.
		foreach (Reference r in attributesReference)
			attributes[r.id] = r.attribute;
		attributesReference = null;
	}
	
	public void Refresh()
	{
		foreach(CharacterAttribute attr in attributes.Values)
			attr.Refresh();
	}
	
	public void Load()
	{
		foreach(CharacterAttribute attr in attributes.Values)
			attr.Load();
	}
	
	public void Save()
	{
		foreach(CharacterAttribute attr in attributes.Values)
			attr.Save();
	}
}

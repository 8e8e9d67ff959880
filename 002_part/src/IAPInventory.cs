/*
 * Maps each managed type to its SKU. Only the first instance builds the map, in Awake, from the
 * serialized list; the indexer returns null for a type with no mapping.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class IAPInventory : MonoBehaviour {
	public static IAPInventory instance;
	public enum ManagedType : byte { Creative };
	public Dictionary<ManagedType, string> managedSKU;

	[Serializable]
	public class Reference {
		public ManagedType type;
		public string sku;
	}
	public List<Reference> managedSKUReference = new List<Reference>();

	public string this[ManagedType type] {
		get {
			string result = null;
			managedSKU.TryGetValue(type, out result);
			return result;
		}
	}

	public static bool hasCreative {
		get {
			return true;
		}
	}

	void Awake()
	{
		if(instance != null) return;
		instance = this;
		managedSKU = new Dictionary<ManagedType, string>();
		foreach(Reference r in managedSKUReference) {
			// A later entry for the same type replaces an earlier one.
			managedSKU[r.type] = r.sku;
		}
		managedSKUReference = null;
	}
}

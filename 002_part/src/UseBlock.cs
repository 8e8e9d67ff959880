/*
 * Singleton, set in Awake, that maps block type names to messages. Use sends the BlockHit to every
 * entry whose name matches, not just the first, and sets Placer.isUsing. VerifyUsable only reports
 * whether any entry matches, and returns false for null.
 */
using UnityEngine;

public class UseBlock : MonoBehaviour {
	public static UseBlock instance;
	
	public BlockAction[] blockAction;
	
	void Awake() {
		instance = this;
	}
	
	public void Use(BlockHit block) {
		string name = block.target.type.name;
		foreach (BlockAction action in blockAction) {
			if (action.name == name) {
				Placer.isUsing = true;
				Debug.Log("Using block " + name);
				// includeChildren picks BroadcastMessage over SendMessage, so the target's whole
				// hierarchy is reached.
				if (action.includeChildren) {
					action.target.BroadcastMessage(action.message, block, SendMessageOptions.DontRequireReceiver);
				} else {
					action.target.SendMessage(action.message, block, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	
	public bool VerifyUsable(BlockHit block) {
		if(block == null) return false;
		string name = block.target.type.name;
		foreach(BlockAction action in this.blockAction) {
			if(action.name == name) {
				return true;
			}
		}
		return false;
	}
	
	[System.Serializable]
	public class BlockAction {
		public string name;
		public int data;
		
		public GameObject target;
		public string message;
		public bool includeChildren;
	}
}

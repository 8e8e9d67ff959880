/*
 * A click rounds the chest's position to a block cell, asks ChestStorage to load that chest,
 * optionally messages Settings and plays "open".
 */
using UnityEngine;

public class ChestComponent : MonoBehaviour {
	public string message;
	public Animation animation;
	
	void OnClick(){
		Vector3 pos = transform.position;
		Debug.Log("Clicked chest");
		// FloorToInt maps (3.7, -0.2, 5.0) to the cell (3, -1, 5).
		Blocksters.MathLib.Vector3i ipos = new Blocksters.MathLib.Vector3i(Mathf.FloorToInt(pos.x),Mathf.FloorToInt(pos.y),Mathf.FloorToInt(pos.z));
		GameObject.FindGameObjectWithTag("ChestStorage").SendMessage("LoadChest",ipos);
		if(!string.IsNullOrEmpty(message))
			GameObject.FindGameObjectWithTag("Settings").SendMessage(message, gameObject);
		animation.CrossFade("open", 0.5f);
	}
	
	public void CloseChest(){
		animation.CrossFade("close", 0.5f);
	}
}

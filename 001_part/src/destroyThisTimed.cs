/*
 * Destroys its own GameObject destroyTime seconds after Start. While InventoryAccess.isPaused is
 * set, the start time advances with each frame, so paused time does not count.
 */
using System;
using UnityEngine;

[Serializable]
public class destroyThisTimed : MonoBehaviour
{
	public float destroyTime = 5;
	private float lastTime;
	//Object will destroy at indicted time.
	
	public virtual void  Start ()
	{
		lastTime = Time.time;
	} 

	public virtual void  Update (){	
		if((Time.time - lastTime) >= destroyTime) {
			Destroy(gameObject);
		}else{
			if(InventoryAccess.isPaused)
				lastTime = lastTime + Time.deltaTime;
		}
	}
}

/*
 * Pause stores its argument as a static flag. destroyThisTimed reads that flag to hold its
 * countdown.
 */
using System;
using UnityEngine;

[Serializable]
public class InventoryAccess : MonoBehaviour
{
	    public static bool isPaused;
	
	public virtual void  Pause ( object value ) {
			isPaused = Convert.ToBoolean(value);
    }
}

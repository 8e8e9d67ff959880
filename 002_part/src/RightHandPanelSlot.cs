/*
 * An equipment slot that adds nothing to UIEquipmentSlot; its Start only calls the base.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class RightHandPanelSlot : UIEquipmentSlot
{
	public override void Start()
	{
		base.Start();
	}
}

/*
 * Destroys its whole GameObject on Awake whenever IfPremium.Enabled() returns true.
 */
using UnityEngine;

public class IFLite : MonoBehaviour
{
    void Awake() {
		if(IfPremium.Enabled())
			Destroy(this.gameObject);
	}
}

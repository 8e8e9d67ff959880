/*
 * Shows exactly one arrow model for a given arrow type by hiding all five and then activating the
 * matching one.
 */
using UnityEngine;


public class AssignArrow : MonoBehaviour {
	public GameObject regularArrow;
	public GameObject fireArrow;
	public GameObject magicArrow;
	public GameObject explosiveArrow;
	public GameObject teleportArrow;

	public void SetArrow(ArrowType arrow) {
		DisableArrows();

		switch (arrow) {
		case ArrowType.Regular:
		// Poisoned arrows reuse the regular arrow model.
		case ArrowType.Poisoned:
			regularArrow.SetActive(true);
			break;
		case ArrowType.Fire:
			fireArrow.SetActive(true);
			break;
		case ArrowType.Magic:
			magicArrow.SetActive(true);
			break;
		case ArrowType.Explosive:
			explosiveArrow.SetActive(true);
			break;
		case ArrowType.Teleport:
			teleportArrow.SetActive(true);
			break;
		// Any other type leaves every model hidden.
		default:
			break;
		}
	}


	public void DisableArrows() {
		regularArrow.SetActive(false);
		fireArrow.SetActive(false);
		magicArrow.SetActive(false);
		explosiveArrow.SetActive(false);
		teleportArrow.SetActive(false);
	}
}

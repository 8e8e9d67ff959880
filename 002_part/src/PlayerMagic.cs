/*
 * Adds a self-cast button to the magic attack: UseButton spends mana and applies the spell to the
 * user at once, with no cast time. The button is shown or hidden with the component.
 */
using UnityEngine;

public class PlayerMagic : MagicAttack {

	public InvEquipment equipment;
    public GameObject useButton;

	void UseButton () {
        if (mana.value >= needMana) {
            collector.Consume();
		    Attack(staffObj, user);
        }
        else
            manaWarning.Send();
	}
	
	public override void OnEnable () {
		useButton.SetActive(true);
        base.OnEnable();
	}
	
	public override void OnDisable () {
		if(useButton != null) {
			useButton.SetActive(false);
		}
        base.OnDisable();
	}
}

/*
 * Keeps the diamond balance in a static counter shared by all instances and raises OnChange with
 * the new total after each change. Start grants 500 when both the balance and the saved value are
 * zero; otherwise it loads the saved value.
 */
using UnityEngine;
using System;

public class DiamondManager : MonoBehaviour {	
	public delegate void CurrencyChangeDelegate(int value);
	public static event CurrencyChangeDelegate OnChange;

	static int amount = 0;

	public void Start () {
		if(value == 0 && PlayerPrefs.GetInt("Save Diamond")==0){
			//give the gift
			Award(500);
		} else{
			amount = PlayerPrefs.GetInt("Save Diamond");
		}
	}

	public static void Award (int diamonds) {
		amount += diamonds;
		if(OnChange != null) {
			OnChange(value);
		}
		Debug.Log("Crediting diamonds " + diamonds);
	}
	
	public static int value {
		get {
			return amount;
		}
	}

	/// <summary>
	/// A spend larger than the balance changes nothing and only logs an error.
	/// </summary>
	public static void Spend (int diamonds) {
		if (amount >= diamonds) {
			amount -= diamonds;
			if(OnChange != null) {
				OnChange(value);
			}
		} else {
			Debug.LogError(String.Format("Tried to spend {0}, but I only have {1}", diamonds, value));
		}
	}

	void Update () {
	}

}

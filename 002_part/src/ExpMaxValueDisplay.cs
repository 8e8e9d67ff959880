/*
 * Sets the bar's x scale to floor(maxExp / adjust), clamped to 0–maxCount, and updates it on every
 * OnExperience. For example, maxExp 65 with adjust 30 gives 2.
 */
using UnityEngine;

public class ExpMaxValueDisplay : MonoBehaviour {
	public Experience stat;
	
	public float adjust = 30;
	
	public int maxCount = 10;
	
	void Start () {
		stat.OnExperience += UpdateHealth;
		UpdateHealth(stat.curExp, stat.maxExp);
	}
	
	void UpdateHealth (int curExp, int max) {
		Vector3 v = transform.localScale;
		
		int count = Mathf.FloorToInt(max / adjust);
		
		count = Mathf.Clamp(count, 0, maxCount);
		v.x = count;
		
		transform.localScale = v;
	}
}

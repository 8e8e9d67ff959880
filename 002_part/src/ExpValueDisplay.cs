/*
 * Scales the bar's x to the filled share of that same width: curExp / maxExp × the clamped
 * floor(maxExp / adjust). For example, 21 of 42 gives 0.5.
 */
using UnityEngine;

public class ExpValueDisplay : MonoBehaviour {
	public Experience stat;
	
	public float adjust = 30;
	
	public int maxCount = 10;
	
	void Start () {
		stat.OnExperience += UpdateExp;
		UpdateExp(stat.curExp, stat.maxExp);
	}
	
	void UpdateExp (int curExp, int maxExp) {
		Vector3 v = transform.localScale;
		
		int count = Mathf.FloorToInt(maxExp / adjust);
		
		count = Mathf.Clamp(count, 0, maxCount);
		v.x = curExp / (float) maxExp * count;
		transform.localScale = v;
	}
}

/*
 * Shows the Experience level as a one-based number in a UILabel, and refreshes it on each
 * OnLevelUp event.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class LvlValueDisplay : MonoBehaviour {
	public Experience stat;
	private UILabel label;

	public float adjust = 30f;
	public int maxCount = 10;

	void Start () {
		label = GetComponent<UILabel>();
        stat.OnLevelUp += UpdateLevel;
        UpdateLevel(stat.curLvl);
	}


	void UpdateLevel(int curLvl)
	{
        // Single-digit levels get a leading space.
        label.text = (curLvl + 1 < 10 ? " " : System.String.Empty) +(curLvl + 1).ToString();
	}
}

/*
 * Sets this object's x scale to the current value's fraction of the capped unit count, and
 * refreshes it on every OnValueChanged.
 */
using UnityEngine;

public class StatValueDisplay : MonoBehaviour {

    public CharacterAttributeScaled stat;

    public float adjust = 30;
    public int maxCount = 10;

    // Use this for initialization
    void Start () {
        transform.localScale = new Vector3(0, 1, 1);
        stat.OnValueChanged += UpdateStat;
        UpdateStat(0);
	}
    void OnDestroy()
    {
        stat.OnValueChanged -= UpdateStat;
    }

    void UpdateStat(float adj)
    {
        Vector3 vect = transform.localScale;
        
        int newVal = Mathf.FloorToInt(stat.maxValue / adjust);
        newVal = Mathf.Clamp(newVal, 0, maxCount);

        // With value 45, maxValue 90 and adjust 30, there are 3 units, so x is 1.5.
        vect.x = stat.value / stat.maxValue * newVal;

        transform.localScale = vect;

    }

}

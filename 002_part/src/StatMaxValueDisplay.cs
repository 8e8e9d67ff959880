/*
 * Sets this object's x scale to the number of whole adjust-sized units in stat.maxValue, capped at
 * maxCount, and refreshes it on every OnValueChanged.
 */
using UnityEngine;

public class StatMaxValueDisplay : MonoBehaviour {

    public CharacterAttributeScaled stat;

    public float adjust = 30;
    public int maxCount = 10;

    // Use this for initialization
    void Start()
    {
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
        
        // With maxValue 95 and adjust 30, x becomes 3.
        int newVal = Mathf.FloorToInt(stat.maxValue / adjust);
        newVal = Mathf.Clamp(newVal, 0, maxCount);

        vect.x = newVal;

        transform.localScale = vect;

    }



}

/*
 * Reads one float element from the variant on Activate. If the element is missing, the experiment
 * stays uninitialized and keeps its serialized value.
 */
using UnityEngine;

public class NumberExperiment : ABTestingExperiment
{
    public string element;
    [SerializeField]
    protected float _value;

    #region Properties

    public float Value
    {
        get { return _value; }
        set
        {
            if (!_didInit)
            {
                _value = value;
            }
            else
            {
                Debug.LogWarning("EXPERIMENT: Attempted to set Value after init");
            }
        }
    }

	#endregion

	#region Callbacks

    public override void Activate()
    {
        if (_didInit) return;

        // Uses a variant on the same GameObject when none is assigned.
        if (_variant == null)
        {
            _variant = GetComponent<ABTestingVariant>();
        }
        
        if (_variant != null)
        {
            if (!_variant.DidInit)
            {
                _variant.Activate();
            }

            if (string.IsNullOrEmpty(element))
            {
                element = (_variant as SplitforceVariant).variantName;
            }

            // float.MinValue marks a missing element, so a variant that returns exactly
            // float.MinValue is treated as missing too.
            float temp = _variant.GetDataFloat(element, float.MinValue);

            if (temp != float.MinValue)
            {
                _value = temp;
                _didInit = true;

                Debug.Log("EXPERIMENT: Element " + element + " Init SUCCESS => " + _value, this.gameObject);

                return;
            }

            Deactivate();
        }
    }

    public override void Deactivate()
    {
        // Clearing the flag reopens the Value setter and lets a later Activate read the variant
        // again.
        _didInit = false;
    }

	#endregion
}

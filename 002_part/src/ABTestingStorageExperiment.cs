/*
 * Pairs variants with experiments by position and, when autoActivate is set, activates each
 * experiment on enable. On disable it deactivates the paired variants and the experiments in the
 * same order. When the experiment array is empty, the experiments are the ABTestingExperiment
 * components on direct children.
 */
using UnityEngine;

/// <summary>
/// Simple container for storing and managing multiple experiments
/// </summary>
public class ABTestingStorageExperiment : MonoBehaviour
{
    public ABTestingVariant[] variant;
    public ABTestingExperiment[] experiment;
    public bool autoActivate = true;

    #region Functions

    void OnEnable()
    {
        // Counts the variants handed out and advances only when one is assigned. With three child
        // experiments and two variants, the third experiment keeps whatever _variant it already
        // had.
        int index = 0;

        if (experiment.Length == 0)
        {
            // Only direct children are visited, and children without an experiment component use
            // up no variant slot.
            foreach (Transform child in transform)
            {
                ABTestingExperiment e = child.gameObject.GetComponent<ABTestingExperiment>();

                if (e != null)
                {
                    if (variant.Length > index)
                    {
                        e._variant = variant[index++];
                    }

                    if (autoActivate)
                    {
                        e.Activate();
                    }
                }
            }
        }
        else
        {
            foreach (ABTestingExperiment e in experiment)
            {
                if (variant.Length > index)
                {
                    e._variant = variant[index++];
                }

                if (autoActivate)
                {
                    e.Activate();
                }
            }
        }
    }

    void OnDisable()
    {
        int index = 0;

        if (experiment.Length == 0)
        {
            foreach (Transform child in transform)
            {
                ABTestingExperiment e = child.gameObject.GetComponent<ABTestingExperiment>();

                if (e != null)
                {
                    if (variant.Length > index)
                    {
                        // Null entries in variant are skipped but still use their slot, which
                        // keeps the pairing aligned with OnEnable.
                        if (variant[index] != null)
                            variant[index].Deactivate();
                        index++;
                    }

                    e.Deactivate();
                }
            }
        }
        else
        {
            foreach (ABTestingExperiment e in experiment)
            {
                if (variant.Length > index)
                {
                    if (variant[index] != null)
                        variant[index].Deactivate();
                    index++;
                }

                e.Deactivate();
            }
        }
    }

    #endregion
}

/*
 * A Health whose Awake only initialises the damage bar, and which raises OnDestroyed when the
 * object is destroyed.
 */
using UnityEngine;

public class PetHealth : Health 
{
    public event System.Action OnDestroyed;

    protected override void Awake()
    {
        InitDamageBar();
    }

    void OnDestroy()
    {
        if (OnDestroyed != null)
        {
            OnDestroyed();
        }
    }
}

/*
 * Both handlers are empty, so this component adds no behaviour on its own.
 */
using UnityEngine;

public class IfFacebook : MonoBehaviour 
{
    void Awake()
    {
    }

    void OnEnable()
    {
    }
}

/*
 * The "!" badge that draws the eye to a button with news behind it; it shows while enabled.
 */
using UnityEngine;

public class Attention : MonoBehaviour
{
}

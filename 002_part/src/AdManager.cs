/*
 * Holds one static flag, off by default, for whether ads are displayed.
 */
using UnityEngine;

using Boxit;
using Blocksters.Performance;

public class AdManager : MonoBehaviour {
    public static bool displayAds = false;
}

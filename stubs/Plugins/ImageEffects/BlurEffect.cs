// Stand-in of Unity's BlurEffect image effect: switched on and off by the game; nothing is drawn, so it blurs nothing.
using UnityEngine;

public class BlurEffect : MonoBehaviour
{
}

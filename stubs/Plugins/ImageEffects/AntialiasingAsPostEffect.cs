// Stand-in of Unity's AntialiasingAsPostEffect image effect: switched on and off by the game; nothing is drawn here.
using UnityEngine;

public class AntialiasingAsPostEffect : MonoBehaviour
{
}

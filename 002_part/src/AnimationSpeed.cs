/*
 * Sets the playback speed of one named animation clip once, at startup.
 */
using UnityEngine;

public class AnimationSpeed : MonoBehaviour
{
    public Animation animation;
    public string walkAnimationName;
    public float animationSpeed = 1;

    void Start()
    {
        animation[walkAnimationName].speed = animationSpeed;
    }

}

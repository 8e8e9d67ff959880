/*
 * The progress bar shown while a scene loads: LevelLoadFade fills the slider and the label.
 */
using UnityEngine;

public class LoadWithProgress : MonoBehaviour
{
	public UISlider slider;
	public UILabel lable;
}

using UnityEngine;
using System.Collections;

/// <summary>
/// Shows a translated game-mode description on a label; Start shows the story text once the first
/// frame has ended, and Creative or Hardcore replace it when invoked.
/// </summary>
public class ModeDescription : MonoBehaviour
{
	public UILabel lable;
	
	IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		Story();
	}
	
	void Story ()
	{
		this.lable.text = T.UI("Normal survival mode:\nquests, skills, crafting.");
	}
	
	void Creative ()
	{
		this.lable.text = T.UI("Normal creative mode:\nunlimited resources, mana, health.");
	}
	
	void Hardcore ()
	{
		this.lable.text = T.UI("The same as story mode except:\nmonsters twice stronger, limited death count, progress lost after death.");
	}
}

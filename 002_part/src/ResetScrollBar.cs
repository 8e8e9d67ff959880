/*
 * Each time this component is enabled, it waits until the end of the frame and then has the
 * assigned panel refresh its scrollbars.
 */
using UnityEngine;
using System.Collections;

public class ResetScrollBar : MonoBehaviour
{
	public UIDraggablePanel mDrag;

	private void OnEnable() { StartCoroutine(Repos()); }
	
	public IEnumerator Repos()
	{
        yield return new WaitForEndOfFrame();
        
        if (mDrag != null)
        {
            mDrag.UpdateScrollbars(true);
        }
	}
}

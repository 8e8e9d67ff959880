using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UILabel))]
public class Typewriter : MonoBehaviour
{
	public float updateFrequency = 0.05f;
	public int charsPerSecond = 40;

	private UILabel mLabel;
	private string mText;
	private int mOffset;
	private float mNextChar;

    public bool quest;
	
	// Coroutine for animating% text.
	private IEnumerator TypeWrite()
	{
		for (; ; )
		{
			// Find the label if it's not known already.
			if (mLabel == null)
			{
				mLabel = GetComponent<UILabel>();
				mText = mLabel.font.WrapText(mLabel.text, mLabel.lineWidth / mLabel.cachedTransform.localScale.x, 1, true);
			}

			// Time to advance the typewriter effect?
		    if (mOffset < mText.Length && mNextChar <= Time.time)
		    {
		        charsPerSecond = Mathf.Max(1, charsPerSecond);

		        // Delay until the next time
		        float delay = 1f/charsPerSecond;

		        // If it's punctuation or a line break, we can wait a little longer
		        char c = mText[mOffset];
		        if ((c == '.') || (c == '\n') || (c == '!') || (c == '?'))
		            delay *= 4f;

		        // Set the next time the character should be added
		        mNextChar = Time.time + delay;

		        mLabel.text = mText.Substring(0, ++mOffset);
		    } 
		    
            if (mOffset >= mText.Length)
		        StopCoroutine("TypeWrite");
			
			// Wait for the specified delay
			yield return new WaitForSeconds (updateFrequency);
		}
	}

    public UIDraggablePanel drag;
    void OnEnable()
    {
        drag.Start();
        StartCoroutine("TypeWrite");
    }
	void Typing()
	{
		mLabel = null;
		mOffset = 0;
	}
}

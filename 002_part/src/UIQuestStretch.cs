/*
 * Resizes a sliced background to fit its contents and options tables. It keeps the width, wraps
 * labels too long for it, sets the height from the measured bounds and then re-lays out both
 * tables.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIQuestStretch : MonoBehaviour
{
    public UISlicedSprite background;
	
	public UITable contents;

    public UITable options;

    public void Resize()
    {
        float width = background.transform.localScale.x;
        float height = 0f;
        float padding = 2f * contents.padding.x;
        UILabel[] componentsInChildren = contents.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in componentsInChildren)
        {
            if (!string.IsNullOrEmpty(label.text))
            {
                int maxLineWidth = (int) (width - padding);
                // Width is estimated as characters times per-character size: with width 400 and
                // padding.x 10 the limit is 380, so 50 characters at 10 units wrap.
                if (((float) label.text.Length) * label.relativeSize.x > ((float) maxLineWidth))
                {
                    label.lineWidth = maxLineWidth;
                    // Updating now rebuilds the wrapped text, so the bounds below include it.
                    label.Update();
                }
            }
        }
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(contents.transform);
        height = height + (2f * (bounds.extents.y + contents.padding.y));
        if (options.transform.childCount > 0)
        {
            foreach (Transform transform in options.transform)
            {
                // Options add height only once, and only if at least one option is active.
                if (transform.gameObject.activeSelf)
                {
                    bounds = NGUIMath.CalculateRelativeWidgetBounds(options.transform);
                    height = height + (2f * (bounds.extents.y + options.padding.y));
                    break;
                }
            }
        }
        background.transform.localScale = new Vector3(width, height, 1f);
        contents.Reposition();
        options.Reposition();
    }
}

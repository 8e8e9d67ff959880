/*
 * Keeps an object horizontally aligned to the left, center or right edge of a reference area while
 * leaving its vertical position alone. Each Update measures a rectangle from the panel container,
 * or else the widget container, or else the UI camera's pixel rect. It picks an x from that
 * rectangle by alignment plus a fractional offset, converts it to world space and writes only the
 * x.
 */
using System;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.light;
using UnityEngine;

[ExecuteInEditMode]
public class UIQuestAnchor : MonoBehaviour
{
    public enum Alignment
    {
        Left,

        Center,

        Right
    }

    private Transform mTrans;

    private Animation mAnim;

    private UIRoot mRoot;

    private bool mNeedsHalfPixelOffset;

    private Rect mRect;

    public bool halfPixelOffset = true;

    /// <summary>
    /// Only x is used, as a fraction of the rectangle width: 0.5 on a rectangle 400 wide shifts the
    /// anchor 200 units right.
    /// </summary>
    public Vector2 relativeOffset = Vector2.zero;

    public Camera uiCamera;

    public UIWidget widgetContainer;

    public UIPanel panelContainer;

    public UIQuestAnchor.Alignment align;

    /// <summary>
    /// When set, the component removes itself after its first Update in play mode; in edit mode it
    /// keeps updating.
    /// </summary>
    public bool runOnlyOnce;

    public Rect size
    {
        get
        {
            return this.mRect;
        }
    }

    private void Awake()
    {
        this.mTrans = base.transform;
        this.mAnim = base.animation;
    }

    private void Start()
    {
        this.mRoot = NGUITools.FindInParents<UIRoot>(base.gameObject);
        // The half-pixel shift applies only on these Windows and Xbox 360 platforms and, below,
        // only with a shader level under 40.
        this.mNeedsHalfPixelOffset = (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.XBOX360 || Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.WindowsEditor);
        if (this.mNeedsHalfPixelOffset)
        {
            this.mNeedsHalfPixelOffset = (SystemInfo.graphicsShaderLevel < 40);
        }
        if (this.uiCamera == null)
        {
            this.uiCamera = NGUITools.FindCameraForLayer(base.gameObject.layer);
        }
        // Positions the object once immediately, so it is placed before the first frame.
        this.Update();
    }

    private void Update()
    {
        // Skipped while an animation plays, so the anchor does not override animated motion.
        if (this.mAnim != null && this.mAnim.enabled && this.mAnim.isPlaying)
        {
            return;
        }
        bool useCamera = false;
        if (this.panelContainer != null)
        {
            if (this.panelContainer.clipping == UIDrawCall.Clipping.None)
            {
                // Without clipping, the panel spans the screen in virtual units: with activeHeight
                // 720, a 1920x1080 screen gives a ratio of 1/3 and x from -640 to 640.
                float ratio = this.mRoot != null ? ((float)this.mRoot.activeHeight / (float)Screen.height * 0.5f) : 0.5f;
                this.mRect.xMin = -(float)Screen.width * ratio;
                this.mRect.xMax = -this.mRect.xMin;
            }
            else
            {
                // clipRange holds the center x and, in z, the width, so a center of 0 and width of
                // 400 gives x from -200 to 200.
                Vector4 vector = this.panelContainer.clipRange;
                this.mRect.x = vector.x - vector.z * 0.5f;
                this.mRect.width = vector.z;
            }
        }
        else if (this.widgetContainer != null)
        {
            Transform cachedTransform = this.widgetContainer.cachedTransform;
            Vector3 localScale = cachedTransform.localScale;
            Vector3 localPosition = cachedTransform.localPosition;
            Vector3 widgetSize = this.widgetContainer.relativeSize;
            Vector3 pivotOffset = this.widgetContainer.pivotOffset;
            // Only the horizontal pivot matters; the offset is scaled by the widget's size so x
            // lands on its left edge in the parent's space.
            pivotOffset.y = 0f;
            pivotOffset.x *= this.widgetContainer.relativeSize.x * localScale.x;
            this.mRect.x = localPosition.x + pivotOffset.x;
            this.mRect.width = widgetSize.x * localScale.x;
        }
        else
        {
            if (this.uiCamera == null)
            {
                // With no container and no camera there is nothing to measure, so the object stays
                // put.
                return;
            }
            useCamera = true;
            this.mRect = this.uiCamera.pixelRect;
        }
        Vector3 position = Vector3.zero;
        if (this.align == UIQuestAnchor.Alignment.Right)
        {
            position.x = this.mRect.xMax;
        }
        else if (this.align == UIQuestAnchor.Alignment.Center)
        {
            position.x = (this.mRect.xMin + this.mRect.xMax) * 0.5f;
        }
        else
        {
            position.x = this.mRect.xMin;
        }
        float width = this.mRect.width;
        position.x += this.relativeOffset.x * width;
        if (useCamera)
        {
            if (this.uiCamera.orthographic)
            {
                position.x = Mathf.Round(position.x);
                if (this.halfPixelOffset && this.mNeedsHalfPixelOffset)
                {
                    position.x -= 0.5f;
                }
            }
            // Keeps the object's current depth when converting the screen point back to world
            // space.
            position.z = this.uiCamera.WorldToScreenPoint(this.mTrans.position).z;
            position = this.uiCamera.ScreenToWorldPoint(position);
        }
        else
        {
            // Panel and widget rectangles are in local units, so they are transformed into world
            // space by the panel's transform or the widget's parent.
            position.x = Mathf.Round(position.x);
            if (this.panelContainer != null)
            {
                position = this.panelContainer.cachedTransform.TransformPoint(position);
            }
            else if (this.widgetContainer != null)
            {
                Transform parent = this.widgetContainer.cachedTransform.parent;
                if (parent != null)
                {
                    position = parent.TransformPoint(position);
                }
            }
            position.z = this.mTrans.position.z;
        }
        if (this.mTrans.position != position)
        {
            // Y is copied from the current position, so only x is ever changed.
            position.y = this.mTrans.position.y;
            this.mTrans.position = position;
        }
        if (this.runOnlyOnce && Application.isPlaying)
        {
            UnityEngine.Object.Destroy(this);
        }
    }
}

// Stand-in of NGUI 2.x helpers (NGUITools, NGUIMath), as modified by the project (NGUITools.mute).
using UnityEngine;

public static class NGUITools
{
	/// <summary>The project's addition: when true, no UI sound plays.</summary>
	public static bool mute = false;

	/// <summary>Plays a clip on the audio listener (or the main camera); silent and null when muted.</summary>
	public static AudioSource PlaySound(AudioClip clip)
	{
		if (mute || clip == null) return null;
		AudioListener listener = Object.FindObjectOfType<AudioListener>();
		GameObject go = listener != null ? listener.gameObject : Camera.main != null ? Camera.main.gameObject : null;
		if (go == null) return null;
		AudioSource source = go.GetComponent<AudioSource>();
		if (source == null) source = go.AddComponent<AudioSource>();
		source.PlayOneShot(clip);
		return source;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.gameObject.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	/// <summary>A copy of the prefab under the parent, at its origin, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>The camera that draws the layer.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (Camera cam in Object.FindObjectsOfType<Camera>())
			if ((cam.cullingMask & mask) != 0) return cam;
		return null;
	}
}

public static class NGUIMath
{
	/// <summary>The box around every active widget under root, in root's space; a widget spans its relative size times its scale, placed by its pivot.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform root)
	{
		UIWidget[] widgets = root.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
		bool any = false;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget w in widgets)
		{
			if (!w.enabled) continue;
			Vector2 size = w.relativeSize;
			Vector2 offset = w.pivotOffset;
			float x0 = offset.x * size.x, y0 = offset.y * size.y;
			for (int i = 0; i < 4; i++)
			{
				var corner = new Vector3(x0 + ((i & 1) == 0 ? 0f : size.x), y0 - ((i & 2) == 0 ? 0f : size.y), 0f);
				Vector3 p = root.InverseTransformPoint(w.transform.TransformPoint(corner));
				if (!any) { b = new Bounds(p, Vector3.zero); any = true; }
				else b.Encapsulate(p);
			}
		}
		return b;
	}
}

/// <summary>The NGUI example cursor, as modified by the project: it shows the dragged item's icon and name.</summary>
public class UICursor : MonoBehaviour
{
	static UICursor mInstance;

	UISprite mSprite;
	UILabel mLabel;
	UIAtlas mAtlas;
	string mSpriteName;
	Color mColor;

	void Awake() { mInstance = this; }
	void OnDestroy() { if (mInstance == this) mInstance = null; }

	void Start()
	{
		mSprite = GetComponentInChildren<UISprite>();
		mLabel = GetComponentInChildren<UILabel>();
		if (mSprite != null) { mAtlas = mSprite.atlas; mSpriteName = mSprite.spriteName; mColor = mSprite.color; }
	}

	public static void Set(UIAtlas atlas, string sprite, string label, Color color)
	{
		if (mInstance == null) return;
		if (mInstance.mSprite == null) mInstance.Start();
		if (mInstance.mSprite != null)
		{
			mInstance.mSprite.atlas = atlas;
			mInstance.mSprite.spriteName = sprite;
			mInstance.mSprite.color = color;
		}
		if (mInstance.mLabel != null) mInstance.mLabel.text = label;
	}

	public static void Clear()
	{
		if (mInstance == null) return;
		if (mInstance.mSprite != null)
		{
			mInstance.mSprite.atlas = mInstance.mAtlas;
			mInstance.mSprite.spriteName = mInstance.mSpriteName;
			mInstance.mSprite.color = mInstance.mColor;
		}
		if (mInstance.mLabel != null) mInstance.mLabel.text = "";
	}
}

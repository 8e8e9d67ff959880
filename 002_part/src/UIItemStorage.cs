using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// This script can be used to lay out items in a grid layout.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Item Storage")]
public class UIItemStorage : MonoBehaviour, IEnumerable<UIStorageSlot>
{
	public ItemStorage storage;

	public int slotIndex;

	/// <summary>
	/// Item template to instantiate for each inventory slot.
	/// </summary>

	public GameObject template;

	/// <summary>
	/// Background sprite drawn behind all the inventory elements.
	/// </summary>
    
	public UIWidget background;

	public float offset;

	/// <summary>
	/// Maximum number of items.
	/// </summary>

	public int maxItemCount = 8;
	public int maxRows = 4;
	public int maxColumns = 4;

	/// <summary>
	/// Spacing between the generated items.
	/// </summary>

	public int spacing = 128;

	/// <summary>
	/// Padding around the sprite.
	/// </summary>

	public int padding = 10;

	protected List<UIStorageSlot> slots = new List<UIStorageSlot>();

	public event System.Action<UIItemSlot> OnClick;

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return slots.GetEnumerator();
	}

    /// <summary>
    /// Find the slot that shows the specified item.
    /// </summary>
    public UIStorageSlot find(InvGameItem item)
    {
        UIStorageSlot[] slots = GetComponentsInChildren<UIStorageSlot>();
        foreach (UIStorageSlot slot in slots)
        {
            if (slot.observedItem == item)
                return slot;
        }

        return null;
    }

	protected void OnClickedSlot(UIItemSlot slot)
	{
		if (OnClick != null)
			OnClick(slot);
	}

	/// <summary>
	/// Manually refresh the storage slots.
	/// </summary>

	public void Refresh ()
	{
		int index = 0;
		foreach (var slot in slots)
        {
			slot.Bind(storage[index + slotIndex]);
			if (++index >= maxItemCount)
				break;
        }
        
	}

	/// <summary>
	/// Create the slots for the inventory items.
	/// </summary>

	public void Awake()
	{

		if (template != null)
		{
			int index = 0;
			Bounds b = new Bounds();

			for (int y = 0; y < maxRows && index < maxItemCount; ++y)
			{
				for (int x = 0; x < maxColumns; ++x)
				{
					GameObject go = NGUITools.AddChild(gameObject, template);
					Transform t = go.transform;
					t.localPosition = new Vector3(padding + (x + offset + 0.5f)* spacing, -padding - (y + 0.5f) * spacing, 0f);
					
					UIStorageSlot slot = go.GetComponent<UIStorageSlot>();
					
					if (slot != null)
					{
						slot.OnClicked += OnClickedSlot;
						slot.Bind(storage[index + slotIndex]);
					}
					slots.Add(slot);
					
					b.Encapsulate(new Vector3(padding*2 + (x + 1) * spacing, -padding*2 - (y + 1) * spacing, 0f));
					
					if (++index >= maxItemCount)
					{
						if (background != null)
						{
							background.transform.localScale = b.size;
						}
						break;
					}
				}
			}
			if (background != null)
			{
				background.transform.localScale = b.size;
			}
		}
	}

	public UIStorageSlot this[int key]
	{
		get
		{
			return slots[key];
		}
	}

	public int Count
	{
		get
		{
			return slots.Count;
		}
	}

	public IEnumerator<UIStorageSlot> GetEnumerator()
	{
		return slots.GetEnumerator();
	}
}

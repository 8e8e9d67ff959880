/*
 * Floating label that turns to face the player and rises from where it was when enabled, at
 * upSpeed units per second, freezing while the game is paused. Text and color arrive by message
 * through SetLable and SetColor.
 */
using UnityEngine;

public class HealthLable : MonoBehaviour
{
    UILabel lable;

	private Transform player;
	private Transform tr;
	private Vector3 trUp;

    public float upSpeed = 0;

    public bool rotate = true;

    void Awake()
    {
        GameObject go = GameObject.FindGameObjectWithTag("Player");
		if (go != null)
        {
            player = go.GetComponent<Transform>();
        }

        lable = gameObject.GetComponentInChildren<UILabel>();
		tr = gameObject.transform;
    }
	
	void OnEnable()
    {
		// The start position is captured here, and Update writes the world position every frame,
		// so the label does not follow a moving parent.
		trUp = tr.position;
    }

	void Update ()
    {
        if (Inventory.isPaused)
            return;

        if (rotate)
        {
            if (player != null)
            {
                tr.LookAt(player);
            }
        }

		trUp.y += Time.deltaTime * upSpeed;
	
		tr.position = trUp;
	}
	
	void SetLable(string text)
    {
		if (lable != null) { lable.text = text; }
	}
	
	void SetColor(Color color)
    {
		if (lable != null) { lable.color = color; }
	}
	
	void Destroy()
    {
		Destroy(gameObject);
	}
}

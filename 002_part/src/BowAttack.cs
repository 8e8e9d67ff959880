/*
 * The bow in hand. A press draws an arrow from the bag: the first kind, in ArrowType order, that the bow has a prefab
 * for (each named as its item) and the bag holds; the bow shows it (AssignArrow). Holding draws the string further, up to
 * drawTime, and the release shoots the arrow along the view at the drawn share of force plus the player's BowForce; the
 * arrow flies and hits on its own (Arrow). A shot takes one arrow and wears the bow by one; the next waits coolDown.
 */
using UnityEngine;

public class BowAttack : MonoBehaviour
{
	public InventoryCollector collector;
	public CharacterAttributeList attributes;
	public GameObject user;
	public AssignArrow handTool;
	public Arrow[] arrows;
	public float drawTime = 1f;
	public float force = 20f;
	public float coolDown = 0.5f;
	public Cooldown indicator;

	private InvBaseItem item;
	private Arrow drawn;
	private float draw;
	private float nextShot;
	private Ray aim;

	void Start()
	{
		item = InvDatabase.FindByName(gameObject.name);
	}

	void OnEnable()
	{
		handTool.gameObject.SetActive(true);
		handTool.DisableArrows();
		drawn = null;
	}

	void Pressed(Ray ray)
	{
		if (Time.time < nextShot) return;
		for (int i = 0; i < arrows.Length && drawn == null; i++)
		{
			if (arrows[i] != null && collector.Count(arrows[i].name) > 0)
			{
				drawn = arrows[i];
				handTool.SetArrow((ArrowType)i);
			}
		}
		draw = 0f;
		aim = ray;
	}

	void Firing(Ray ray)
	{
		if (drawn == null) return;
		aim = ray;
		draw = Mathf.Min(draw + Time.deltaTime, drawTime);
		if (indicator != null) indicator.UpdatableIndicator(draw / drawTime, item.iconName);
	}

	void Releasing()
	{
		if (drawn == null) return;
		handTool.DisableArrows();
		collector.Consume(drawn.name, 0, 1);
		collector.Consume();
		Arrow arrow = (Arrow)Instantiate(drawn, aim.origin, Quaternion.LookRotation(aim.direction));
		arrow.player = user.transform;
		arrow.speed = (force + attributes[InvStat.Identifier.BowForce].maxValue) * draw / drawTime;
		drawn = null;
		nextShot = Time.time + coolDown;
		if (indicator != null) indicator.AutoIndicator(coolDown, item.iconName);
	}
}

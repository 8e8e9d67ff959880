/*
 * Places a TNT block from the equipped slot and attaches a new Tnt controller at that cell,
 * copying this placer's fuse, radius, damage, effects and user into it.
 */
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using UnityEngine;

public class TntPlacer : Placer {
	public HealthBase user;
	public GameObject[] explotions;
	public GameObject selection;
	
	public float delay = 5f;
	public float explosionRadius = 5f;
	public float explosionDamage = 100f;

	public override void OnEnable() {
		base.OnEnable();
		
		// enable tnt block in hand tool
		string name = equipment.GetItem(InvBaseItem.Slot.Weapon).baseItem.name;
		if (handTool != null) {
			Block block = new Block(BlockTypes.GetByName(name), equipment.GetItem(InvBaseItem.Slot.Weapon).data);
			handTool.BroadcastMessage("SelectBlock", block, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	protected override void PlaceBlock (IWorld world, Vector3i placePos, GameObject player)
	{
		Block block = this.TakeEquippedBlock();
		world[placePos.X, placePos.Y, placePos.Z] = block;
		
		// sets tnt properties
		GameObject tntHelper = new GameObject("Tnt");
		// Placed at the cell's lower corner; Tnt floors its position, so this resolves to the same
		// cell.
		tntHelper.transform.position = new Vector3(placePos.X, placePos.Y, placePos.Z);
		tntHelper.AddComponent<Tnt>();
		Tnt tnt = tntHelper.GetComponent<Tnt>();
		// The fields are set right after AddComponent, before Tnt.Start runs, so the controller
		// starts with these values.
		tnt.user = this.user;
		tnt.delay = this.delay;
		tnt.selection = this.selection;
		tnt.explotions = this.explotions;
		tnt.explosionRadius = this.explosionRadius;
		tnt.explosionDamage = this.explosionDamage;
	}
}

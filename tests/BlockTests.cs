using System.Collections.Generic;
using Blocksters.Terrain.chunk;
using UnityEngine;
using Xunit;

/// <summary>Blocks placed, poured, painted, grown, slept in and used, from the player's hand in the play scene.</summary>
public class BlockTests : PlayTest
{
	/// <summary>The item taken in hand from the first quick slot (the bag gives it there first).</summary>
	void Hold(string item, byte data = 0, int count = 1)
	{
		Collector.Collect(item, data, count);
		Do("click GUI/quickSlotBar/" + item);
	}

	/// <summary>From the start, the view looks down onto the ground two blocks ahead (0, 1, 2); a right click places on its top.</summary>
	const string LookAhead = "mouse 0 -2";

	[Fact]
	public void ABlockInHandIsPlacedOnTheFaceLookedAtWithItsDataAndTakenFromTheBag()
	{
		Play();
		Hold("Glass", 5, 3);
		Do(LookAhead, "key Mouse1");
		Assert.Equal(BlockTypes.Glass, terrain.world[0, 2, 2].type);
		Assert.Equal(5, terrain.world[0, 2, 2].data);
		Assert.Equal(2, Collector.Count("Glass", 5));

		// A ladder goes on the wall looked at, facing away from it.
		terrain.world[0, 3, 4] = new Block(BlockTypes.Rock);
		Hold("Ladder");
		Do("mouse 0 2", "key Mouse1");
		Assert.Equal(BlockTypes.Ladder, terrain.world[0, 3, 3].type);

		// Taken up again after another tool, the block in hand is still drawn.
		Hold("Pickaxe");
		Do("click GUI/quickSlotBar/Glass");
		Assert.True(Inventory.Instance.tools.GetComponentInChildren<HandBlock>().GetComponent<MeshFilter>().sharedMesh != null);
	}

	[Fact]
	public void LaddersPlacedOnAShaftsWallAreClimbedWithTheKeysAndLeftAtTheirTop()
	{
		Play();
		// A shaft four blocks deep, dug from where the player stands, which a jump doesn't clear.
		Do("mouse 0 -500", "key Mouse0 3", "key Mouse0 3", "key Mouse0 3", "key Mouse0 3", "wait 1");
		Assert.Equal(-1.1f, player.transform.position.y, 1);
		// Ladders on its north wall: two above the head, then one at the feet (the player steps onto it).
		Hold("Ladder", 0, 3);
		Do("mouse 0 5.2", "key Mouse1", "mouse 0 -0.7", "key Mouse1", "mouse 0 -6", "key Mouse1");
		Assert.Equal(new[] { BlockTypes.Ladder, BlockTypes.None, BlockTypes.Ladder, BlockTypes.Ladder },
			new[] { terrain.world[0, -2, 0].type, terrain.world[0, -1, 0].type, terrain.world[0, 0, 0].type, terrain.world[0, 1, 0].type });

		Do("key Space 1");
		Assert.True(player.transform.position.y > 3f);
		Do("key W 0.5", "wait 1");
		Assert.Equal(2.9f, player.transform.position.y, 1);
		Assert.True(player.transform.position.z > 1.5f);
	}

	[Fact]
	public void WheatIsSownOnDirtOnlyAndTakesOneSeed()
	{
		Play();
		Hold("Wheat", 0, 3);
		Do(LookAhead, "key Mouse1");
		Assert.Equal(BlockTypes.None, terrain.world[0, 2, 2].type);
		terrain.world[0, 1, 2] = new Block(BlockTypes.Dirt);
		Do("key Mouse1");
		Assert.Equal(BlockTypes.Wheat, terrain.world[0, 2, 2].type);
		Assert.Equal(2, Collector.Count("Wheat"));
	}

	[Fact]
	public void ABlockIsNotPlacedWhereThePlayerStands()
	{
		Play();
		terrain.world[-1, 3, 0] = new Block(BlockTypes.Rock);
		player.transform.position = new Vector3(1.3f, player.transform.position.y, 0.5f);
		player.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
		Hold("Glass", 0, 3);
		Do("key Mouse1");
		Assert.Equal(BlockTypes.None, terrain.world[0, 3, 0].type);
		Assert.Equal(3, Collector.Count("Glass"));
	}

	[Fact]
	public void TheBucketScoopsWaterAndPoursItBackAndAcidEatsDownward()
	{
		Play();
		terrain.world[0, 2, 2] = new Block(BlockTypes.Water);
		Hold("Bucket");
		Do(LookAhead, "key Mouse0 0.5");
		Assert.Equal(BlockTypes.None, terrain.world[0, 2, 2].type);
		Assert.Equal(1, Collector.Count("Water"));
		Assert.Equal(0, Collector.Count("Bucket"));

		Do("click GUI/quickSlotBar/Water", "key Mouse1");
		Assert.Equal(BlockTypes.Water, terrain.world[0, 2, 2].type);
		Assert.Equal(1, Collector.Count("Bucket"));

		terrain.world[0, 2, 2] = new Block(BlockTypes.None);
		Hold("Acid");
		Do("key Mouse1", "wait 12");
		Assert.Equal(BlockTypes.None, terrain.world[0, 2, 2].type);
		Assert.NotEqual(BlockTypes.Sod, terrain.world[0, 1, 2].type);
		Assert.NotEqual(BlockTypes.Dirt, terrain.world[0, 0, 2].type);
	}

	[Fact]
	public void TheBrushPaintsTheHoeHarvestsAndTheReplicatorsCopyAirAndBlocks()
	{
		Play();
		terrain.world[0, 1, 2] = new Block(BlockTypes.Glass);
		Hold("Brush", 3);
		Do(LookAhead, "key Mouse1");
		Assert.Equal(3, terrain.world[0, 1, 2].data);

		terrain.world[0, 2, 2] = new Block(BlockTypes.Wheat, 3);
		Hold("Hoe");
		Do("key Mouse0 12", "wait 2");
		Assert.Equal(BlockTypes.None, terrain.world[0, 2, 2].type);
		// The crop lies where the wheat stood, 2 m off: out of the bag's reach (its loot box is 0.4 m, as the prefab has it).
		Assert.Equal("Wheat Crop", Object.FindObjectOfType<Loot>().item.name);

		Hold("Air Replicator");
		Do("key Mouse1");
		Assert.Equal(BlockTypes.None, terrain.world[0, 1, 2].type);
		Assert.Equal(BlockTypes.None, terrain.world[0, 0, 2].type);
		Assert.Equal(0, Collector.Count("Air Replicator"));

		terrain.world[0, 3, 3] = new Block(BlockTypes.Brick);
		Hold("Solid Replicator");
		Do("mouse 0 2", "key Mouse1");
		for (int z = 4; z < 14; z++)
			Assert.Equal(BlockTypes.Brick, terrain.world[0, 3, z].type);
		Assert.Equal(BlockTypes.None, terrain.world[0, 3, 14].type);
	}

	[Fact]
	public void ABrushShowsTheColourOfItsDyesRedAndTheGreenOfBlueAndYellow()
	{
		Play();
		Collector.Collect("Brush", 16, 100);
		Collector.Collect("Brush", 5, 100);
		Do("click GUI/quickSlotBar/Slot 0");
		Material paint = Object.FindObjectOfType<Brush>().brushMaterial;
		Color red = paint.GetColor("_Color");
		// A part of red dye: white tinted red.
		Assert.True(red.r > red.g && red.g == red.b);
		Do("click GUI/quickSlotBar/Slot 1");
		Color green = paint.GetColor("_Color");
		Assert.True(green.g > green.r && green.g > green.b);
	}

	[Fact]
	public void TntPlacedExplodesAndClearsTheBlocksAroundIt()
	{
		Play();
		Hold("TNT");
		Do(LookAhead, "key Mouse1");
		Assert.Equal(BlockTypes.TNT, terrain.world[0, 2, 2].type);
		Do("wait 10");
		Assert.Equal(BlockTypes.None, terrain.world[0, 2, 2].type);
		Assert.Equal(BlockTypes.None, terrain.world[2, 1, 3].type);
		Assert.Equal(BlockTypes.Sod, terrain.world[6, 1, 2].type);
	}

	[Fact]
	public void ABedPlacedIsNamedBecomesTheSpawnAndTheStaffTeleportsThePlayerToIt()
	{
		Play();
		Hold("Bed");
		Do(LookAhead, "key Mouse1");
		Assert.True(Inventory.Instance.petNameWindow.activeSelf);
		Do("type GUI/petNameWindow/Name Home", "click GUI/petNameWindow/OK");
		Assert.Equal("Home", terrain.world.GetBeds()[0].name);
		Assert.Equal(new Vector3(0f, 2f, 2f), terrain.world.persistence.Load<Vector3>("spawn.pos"));
		// A tap on the bed at night sleeps it through: the morning comes.
		DayTimeManager time = Object.FindObjectOfType<DayTimeManager>();
		time.dayStart = 0.95f;
		Do("key Mouse0", "wait 3");
		Assert.Equal(1, time.daysPassed);
		Assert.InRange(time.timeInHours, 6f, 10f);
		// The radar shows the spawn at the bed, and nothing is left of the points it had before.
		Transform radar = Object.FindObjectOfType<BedLocator>().transform;
		Assert.Equal(1, radar.childCount);
		Assert.Equal(new Vector3(0.5f, 2.5f, 2.5f), radar.GetChild(0).position);

		player.transform.position += new Vector3(20f, 0f, 20f);
		Hold("Teleport Staff");
		Do("key E", "wait 0.1");
		Assert.Contains("GUI/teleportList/bedList/Bed(Clone)/Name: Home", Labels());
		Do("click GUI/teleportList/bedList/Home", "wait 3");
		Assert.True(Vector3.Distance(player.transform.position, new Vector3(0.5f, 3f, 2.5f)) < 2f);
		Assert.Equal(0, Collector.Count("Teleport Staff"));
	}

	[Fact]
	public void ATapOnABlockUsesIt()
	{
		Play();
		terrain.world[0, 2, 2] = new Block(BlockTypes.Furnace);
		Do("mouse 0 -1", "key Mouse0");
		Assert.True(Inventory.Instance.invFurnace.activeInHierarchy);
	}

	[Fact]
	public void ADoorFacesThePlayerAndATapSwingsItOpenAndShutAndAFenceJoinsItsNeighbours()
	{
		Play();
		Hold("Wood Door");
		Do(LookAhead, "key Mouse1");
		Assert.Equal(4, Blocksters.Terrain.renderer.RYBUtil.getFace(terrain.world[0, 2, 2].data));
		Do("wait 0.5");
		Transform wing = Object.FindObjectOfType<Doors>().transform.GetChild(0);
		Do("key Mouse0", "wait 1");
		Assert.Equal(90f, wing.localEulerAngles.y, 1);
		Do("key Mouse0", "wait 1");
		Assert.Equal(0f, wing.localEulerAngles.y, 1);

		terrain.world[0, 2, 2] = new Block(BlockTypes.None);
		terrain.world[1, 2, 2] = new Block(BlockTypes.Rock);
		Hold("Fence");
		Do("key Mouse1", "wait 0.5");
		Fence fence = Object.FindObjectOfType<Fence>();
		Assert.Equal(new Vector3(0.5f, 2.5f, 2.5f), fence.transform.position);
		Assert.Single(fence.GetComponentsInChildren<BoxCollider>(), c => c.CompareTag("FencePlank"));

		// An electric pipe beside a generator reaches out to it.
		terrain.world[0, 2, 2] = new Block(BlockTypes.None);
		terrain.world[1, 2, 2] = new Block(BlockTypes.Generator);
		Hold("Electric Pipe");
		Do("key Mouse1", "wait 0.5");
		Assert.Equal(PipeOrientation.Axis.X, Object.FindObjectOfType<Pipe>().GetComponentInChildren<PipeOrientation>().axis);
		// Put on the side of a wall, it keeps that face (3: the +x side, looked at along -x).
		terrain.world[-2, 2, 0] = new Block(BlockTypes.Rock);
		Hold("Electric Pipe");
		Do("mouse 45 0", "key Mouse1", "wait 0.5");
		Assert.Equal(3, Blocksters.Terrain.renderer.RYBUtil.getFace(terrain.world[-1, 2, 0].data));
	}
}

using Blocksters.Terrain.chunk;
using UnityEngine;
using Xunit;

public class RidingTests : PlayTest
{
	[Fact]
	public void ASaddledHorseIsRiddenAndSteeredAndTheUnmountKeyGetsOff()
	{
		Play(Quiet);
		Collector.Collect("Saddle", 0, 1);
		var horse = (GameObject)Object.Instantiate(Resources.Load<GameObject>("MobsPrefabs/Horse"), player.transform.position + new Vector3(0f, 0f, 3f), Quaternion.identity);
		horse.transform.parent = Object.FindObjectOfType<MOBManagement>().transform;

		// The saddle in hand, a tap (the left button) on the horse looked at.
		Do("mouse 0 -1", "click GUI/quickSlotBar/Saddle", "key Mouse0");
		Assert.True(PlayerMounted.isMounted);
		Assert.Equal(0, Collector.Count("Saddle"));
		Assert.Contains("GUI/UnmountButton/Label: Unmount", Labels());

		float z = horse.transform.position.z;
		Do("key W 2");
		Assert.True(horse.transform.position.z > z + 10f);
		Assert.True(Vector3.Distance(player.transform.position, horse.transform.position) < 1.5f);

		Do("key X");
		Assert.False(PlayerMounted.isMounted);
		z = player.transform.position.z;
		Do("key W 1");
		Assert.True(player.transform.position.z > z + 2f);
	}

	/// <summary>The tool in hand used on the object, from 5 m beyond it (the tool messages that the mouse looks send).</summary>
	static void UseOn(GameObject target)
	{
		GameObject tools = Hub.tools;
		tools.BroadcastMessage("Pressed", new Ray(target.transform.position + new Vector3(0f, 0.5f, 5f), Vector3.back));
		tools.BroadcastMessage("Releasing");
	}

	[Fact]
	public void AMechIsSaddledOnlyWhenItHasGrownStrong()
	{
		Play(Quiet);
		Collector.Collect("Mech Egg", 0, 1);
		Collector.Collect("Saddle", 0, 1);
		Do("mouse 0 -3", "click GUI/quickSlotBar/Mech Egg", "key Mouse1", "wait 1", "click GUI/petNameWindow/OK", "click GUI/quickSlotBar/Saddle");
		var mech = GameObject.Find("MOBManager/Mech(Clone)").GetComponent<PetExperience>();
		UseOn(mech.gameObject);
		Assert.False(PlayerMounted.isMounted);
		Assert.Equal(1, Collector.Count("Saddle"));

		// Level 30, from the experience of its fights.
		while (mech.curLvl < 29) mech.SendMessage("AddjustCurrentExperience", 1000);
		UseOn(mech.gameObject);
		Assert.True(PlayerMounted.isMounted);
	}

	[Fact]
	public void ACarDrivesOnItsFuelAndABoatOnWater()
	{
		Play(Quiet);
		Collector.Collect("Car", 0, 1);
		Collector.Collect("Fuel", 0, 2);
		// The car put where the player looks, boarded with a tap, driven and left with the HUD's button.
		Do("mouse 0 -3", "click GUI/quickSlotBar/Car", "key Mouse1", "wait 1", "click MOBManager/Car(Clone)");
		GameObject car = GameObject.Find("MOBManager/Car(Clone)");
		Assert.True(PlayerMounted.isMounted);
		float z = car.transform.position.z;
		Do("key W 2", "wait 10");
		Assert.True(car.transform.position.z > z + 3f);
		Assert.Equal(1, Collector.Count("Fuel"));
		Assert.Contains("MOBManager/Car(Clone)/Fuel Count: 1", Labels());
		Do("click GUI/UnmountButton");
		Assert.False(PlayerMounted.isMounted);

		// A boat on a pond, where a car cannot go.
		for (int x = -4; x <= 4; x++)
			for (int y = -1; y <= 1; y++)
				for (int w = 2; w <= 14; w++)
					terrain.world[x, y, (int)player.transform.position.z + w] = new Block(BlockTypes.Water);
		Collector.Collect("Boat", 0, 1);
		Do("wait 1", "mouse 0 1", "click GUI/quickSlotBar/Boat", "key Mouse1", "wait 2", "click MOBManager/Boat(Clone)");
		GameObject boat = GameObject.Find("MOBManager/Boat(Clone)");
		Assert.True(PlayerMounted.isMounted);
		z = boat.transform.position.z;
		Do("key W 1");
		Assert.True(boat.transform.position.z > z + 2f);
	}

	/// <summary>Electric pipes along x from (7, 3, 1) to (9, 3, 1), and one alone at (10, 2, 0); the elevator in hand put
	/// by a look straight down at the lone pipe (the tool messages that the mouse looks send).</summary>
	GameObject PutElevator()
	{
		for (int x = 7; x <= 9; x++) terrain.world[x, 3, 1] = new Block(BlockTypes.ElectricPipe);
		terrain.world[10, 2, 0] = new Block(BlockTypes.ElectricPipe);
		Collector.Collect("Elevator", 0, 1);
		Do("wait 1", "click GUI/quickSlotBar/Elevator");
		GameObject tools = Hub.tools;
		tools.BroadcastMessage("Pressed", new Ray(new Vector3(10.5f, 6f, 0.5f), Vector3.down));
		tools.BroadcastMessage("Placing");
		Do("wait 0.5");
		return GameObject.Find("MOBManager/Elevator(Clone)");
	}

	[Fact]
	public void AnElevatorPutOnAPipeCarriesThePlayerAlongIt()
	{
		Play(Quiet);
		GameObject elevator = PutElevator();
		Do("click MOBManager/Elevator(Clone)");
		Assert.True(PlayerMounted.isMounted);
		Do("key W 0.2", "wait 3");
		Assert.Equal(7.5f, elevator.transform.position.x, 1);
		Assert.True(Vector3.Distance(player.transform.position, elevator.transform.position) < 1.5f);
		Do("key X");
		Assert.False(PlayerMounted.isMounted);
	}

	[Fact]
	public void AnElevatorGoesOnlyWhereAPipeHasItsPiece()
	{
		Play(Quiet);
		// The lone pipe is nearer the place looked at, but has no piece (nothing to join): the elevator goes on the line.
		GameObject elevator = PutElevator();
		Assert.Equal(new Vector3(9.5f, 3.5f, 1.5f), elevator.transform.position);
	}
}

/*
 * Places an elevator on a nearby electric pipe when the spawn action fires. It takes the player's
 * facing from the camera ray, then scans cells around the placer's selected cell for Electric Pipe
 * blocks. For each candidate closer than the best so far, PlaceElevator looks up the pipe's
 * orientation and sets the elevator rotation. The closest pipe that yields an orientation is
 * spawned; otherwise a warning is shown. The two messages are static and created once for all
 * instances.
 */
using UnityEngine;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;
using Blocksters.Logger;

public class ElevatorSummoner : Summoner 
{
	#region player oritentation member
	public enum VerticalOrientation
	{
		South,
		North,
		East,
		West
	}
	VerticalOrientation verticalOrientation;
	#endregion

	public float searchRadius = 1;

	Vector3i voxel;
	string blockName;

	IWorld world;
	PipeOrientation pipeOrientation;
    Quaternion elevatorOrientation;
    private static Notify.TimedMessage placeWarning;
    private static Notify.TimedMessage placeSuccess;

	void Start() 
	{
        world = MasterDatabase.instance.terrain.world;
        placeWarning = placeWarning ?? new Notify.TimedMessage(T.UI("Try to use elevator closer to pipes!"), Color.red, 2);
        placeSuccess = placeSuccess ?? new Notify.TimedMessage(T.UI("Elevator placed"), Color.green, 2);
	}
	
	// find player orientation and pipe in radius
	public override void ButtonSpawnAction() 
	{
		// 0. find player orientation
		Ray ray = Helper.GetCameraRay();
		Vector3 dir = ray.direction;
		// Without a player, the previous orientation is kept.
		if(player!=null)
		{
			// The larger horizontal component of the ray wins, and a tie goes to the Z axis.
			if (Mathf.Abs(dir.x) > Mathf.Abs(dir.z))
			{
				verticalOrientation = (dir.x > 0) ? VerticalOrientation.East : VerticalOrientation.West;
			}
			else
			{
				verticalOrientation = (dir.z > 0) ? VerticalOrientation.North : VerticalOrientation.South;
			}
			Debug.Log("Player orientation is: "+verticalOrientation);
		}

        Vector3i selected = placer.selected;
		int originalX = selected.X;
		int originalY = selected.Y;
		int originalZ = selected.Z;

		// 1. find pipe in radius
		float closest = float.MaxValue;
		Vector3 target = Vector3.zero;

		// create search space
		int radius = Mathf.FloorToInt(searchRadius);
		// Cells count when their squared offset is below radius² + 2; with radius 1 that is 3, so
		// the 8 corners are excluded and 19 of the 27 cells are scanned.
		int sqrRad = radius * radius + 2; // NOTE: 2 is magic.

		for (int z = -radius; z <= radius; z++)
		{
			for (int y = -radius; y <= radius; y++)
			{
				for (int x = -radius; x <= radius; x++)
				{
					// Loop variable z offsets X and x offsets Z; the squared length is the same
					// either way.
					float sqrDist = new Vector3(z, y, x).sqrMagnitude;
					if (sqrDist < sqrRad)
					{
						Vector3i voxel = new Vector3i(z + originalX, y + originalY, x + originalZ);
						blockName = world[voxel].type.name;

						if (blockName == "Electric Pipe")
						{
							Vector3 verticalDest = new Vector3(voxel.X + 0.5f, voxel.Y + 0.5f, voxel.Z + 0.5f);

							// Distance is measured from the selected cell's corner to the pipe's
							// centre.
							float dist = (new Vector3(originalX, originalY, originalZ) - verticalDest).sqrMagnitude;

							if (dist < closest)
							{
								Debug.Log("Found pipe block @ " + voxel);
                                // Only a pipe whose orientation is found becomes the target; a
                                // closer pipe that fails leaves the previous target and rotation
                                // in place.
                                if (PlaceElevator(verticalDest))
                                {
                                    closest = dist;
                                    target = verticalDest;
                                }				
							}
						}
					}
				}
			}
		}

		// if succeeded spawn
		if (closest != float.MaxValue) 
		{
			// Started on MasterDatabase.instance, so the coroutine belongs to that object rather
			// than to this one.
			MasterDatabase.instance.StartCoroutine(Spawn(target, elevatorOrientation));
		} 
		else 
		{
            placeWarning.Send();
		}
	}

    private bool PlaceElevator(Vector3 attachPosition)
    {
        // If several Pipe colliders overlap the 0.2-radius sphere, the last one found sets
        // pipeOrientation.
        Collider[] colliders = Physics.OverlapSphere(attachPosition,0.2f);

        pipeOrientation = null;
        foreach (Collider a in colliders)
        {
            if (a.CompareTag("Pipe"))
            {
                pipeOrientation = a.GetComponent<PipeOrientation>();
            }
        }
        if (pipeOrientation == null)
        {
            Debug.LogWarning("null pipe orientation");
            return false;
        }

        

        switch (pipeOrientation.axis)
        {
            case PipeOrientation.Axis.X:
                elevatorOrientation = Quaternion.Euler(0, 0, 0);
                break;
            case PipeOrientation.Axis.Z:
                elevatorOrientation = Quaternion.Euler(0, 90, 0);
                break;
            // Vertical pipes rotate the elevator by the player's facing; X and Z pipes ignore it.
            case PipeOrientation.Axis.Y:
                if (verticalOrientation == VerticalOrientation.South) elevatorOrientation = Quaternion.Euler(0, 90, 90);
                else if (verticalOrientation == VerticalOrientation.North) elevatorOrientation = Quaternion.Euler(0, 270, 90);
                else if (verticalOrientation == VerticalOrientation.East) elevatorOrientation = Quaternion.Euler(0, 0, 90);
                else if (verticalOrientation == VerticalOrientation.West) elevatorOrientation = Quaternion.Euler(0, 180, 90);
                break;
            // An unknown axis still returns true and keeps the previous rotation.
            default:
                Debug.LogWarning("invalid pipe orientation");
                break;
        }
        return true;
    }

    protected override void OnSpawn()
    {
        base.OnSpawn();

        placeSuccess.Send();
    }
}

/*
 * Sets up a door object on its first frame. After waiting for the end of the frame, it reads the
 * door block at its floored position, takes the facing from that block's data and checks the two
 * neighbouring cells along the axis that facing selects. A Wood Door on the first side removes the
 * left leaf. One on the second side removes the right leaf and rewrites that neighbour. No
 * neighbouring door, or an unlisted facing, removes the right leaf.
 */
using System.Collections;
using System.Collections.Generic;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain;
using Blocksters.Terrain.renderer;
using UnityEngine;
using Blocksters.MathLib;

public class Doors : MonoBehaviour 
{
	public GameObject leftDoor;
	public GameObject rightDoor;

	TerrainLoader terrain;
	IWorld world;

	IEnumerator Start()
	{
		yield return new WaitForEndOfFrame ();

		terrain = MasterDatabase.instance.terrain;
		world = terrain.world;

		int x = Mathf.FloorToInt(transform.position.x);
		int y = Mathf.FloorToInt(transform.position.y);
		int z = Mathf.FloorToInt(transform.position.z);
		
		Block curType = world[x, y, z];

		int facing = RYBUtil.getFace (curType.data);

		// Facings 4 and 5 check neighbours along X, and 2 and 3 along Z, each pair in opposite
		// order.
		if(facing == 4)
		{
			BlockType typeLeft1 = world[x-1, y, z].type;
			BlockType typeLeft2 = world[x+1, y, z].type;

			if(typeLeft1.name == "Wood Door")
			{							
				Destroy (leftDoor);
			}
			else if(typeLeft2.name == "Wood Door")
			{
				Destroy (rightDoor);
				// The neighbour is cleared and, a frame later, set to this block's own type and
				// data, so it ends up with this door's facing.
				world[x+1, y, z] = new Block(BlockTypes.None);
				yield return new WaitForEndOfFrame();
				world[x+1, y, z] = new Block(curType.type, curType.data);
			}
			else
			{
				Destroy (rightDoor);
				//no adjacent doors
			}		
		}
		else if(facing == 3)
		{
			BlockType typeLeft1 = world[x, y, z-1].type;
			BlockType typeLeft2 = world[x, y, z+1].type;
			
			if(typeLeft1.name == "Wood Door")
			{							
				Destroy (leftDoor);
			}
			else if(typeLeft2.name == "Wood Door")
			{				
				Destroy (rightDoor);
				world[x, y, z+1] = new Block(BlockTypes.None);
				yield return new WaitForEndOfFrame();
				world[x, y, z+1] = new Block(curType.type, curType.data);
			}
			else
			{		
				Destroy (rightDoor);											
				//no adjacent doors
			}		
		}
		else if(facing == 2)
		{
			BlockType typeLeft1 = world[x, y, z+1].type;
			BlockType typeLeft2 = world[x, y, z-1].type;
			
			if(typeLeft1.name == "Wood Door")
			{							
				Destroy (leftDoor);
			}
			else if(typeLeft2.name == "Wood Door")
			{
				Destroy (rightDoor);
				world[x, y, z-1] = new Block(BlockTypes.None);
				yield return new WaitForEndOfFrame();
				world[x, y, z-1] = new Block(curType.type, curType.data);
			}
			else
			{		
				Destroy (rightDoor);											
				//no adjacent doors
			}		
		}
		else if(facing == 5)
		{
			BlockType typeLeft1 = world[x+1, y, z].type;
			BlockType typeLeft2 = world[x-1, y, z].type;
			
			if(typeLeft1.name == "Wood Door")
			{							
				Destroy (leftDoor);
			}
			else if(typeLeft2.name == "Wood Door")
			{
				Destroy (rightDoor);
				world[x-1, y, z] = new Block(BlockTypes.None);
				yield return new WaitForEndOfFrame();
				world[x-1, y, z] = new Block(curType.type, curType.data);
			}
			else
			{		
				Destroy (rightDoor);											
				//no adjacent doors
			}		
		}
		else
		{		
			Destroy (rightDoor);											
			//no adjacent doors			
		}
	}
}

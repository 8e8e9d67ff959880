/*
 * Lets the player break terrain blocks by holding a ray on them. Firing waits out a short delay,
 * then HitBlocks selects the first diggable block within reach and works out its break time.
 * BreakBlock advances percentage until it passes 1, then replaces the block in the world.
 * DestroyBlock then empties any container the block held into loot, removes attached fence and
 * pipe objects, drops the block item and raises OnDestroyBlock. Looking and Releasing reset
 * progress, and Releasing also hides the selector. Fields such as selected, breakstart, breaking
 * and percentage carry state between frames.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using Blocksters.Terrain.renderer;
using UnityEngine;
using Blocksters.Logger;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;

public class Digger : MonoBehaviour
{
	/// <summary>
	/// Raised at the end of DestroyBlock with the original block and its position, and only when
	/// something has subscribed.
	/// </summary>
	public static event Action<Block, Vector3i> OnDestroyBlock;

	/// <summary>
	/// Cell under the selector; HitBlocks changes it only when it hits a diggable block, and
	/// BreakBlock reads the world at this cell.
	/// </summary>
	protected Vector3i selected { get; set; }

	// diggerType defines which block type the Digger can dig most effectively
	public enum DiggerType
	{
		Pickaxe,
		Axe,
		Shovel,
		Hammer
	}
	/// <summary>
	/// Chooses which strength value of the block HitBlocks multiplies into breakrate.
	/// </summary>
	public DiggerType diggerType;

	public AudioClip[] digSounds;
	public TerrainLoader terrain;
	public bool canConsume = false;
	public Material selectorMaterial;
	public float diggerPower = 1.0F;
	public int reach = 10;
	/// <summary>
	/// Seconds needed to break the selected block; HitBlocks overwrites it for each new block, and
	/// BreakBlock divides elapsed time by it.
	/// </summary>
	public float breakrate = 0.5f;
	/// <summary>
	/// Time.time when progress on the current selection began, set by BreakBlock on its first call
	/// after breaking is cleared.
	/// </summary>
	double breakstart = 0.0F;
	protected bool breaking = false;
	/// <summary>
	/// Set once a block is destroyed so it is not destroyed again while percentage stays above 1;
	/// cleared whenever percentage drops below 1.
	/// </summary>
	bool broken = false;
	/// <summary>
	/// While true, the next BreakBlock call spawns dig particles at once instead of waiting for the
	/// one-second throttle.
	/// </summary>
	bool hot = true;
	public GameObject handTool;
	public GameObject particleEffect;
	public GameObject particle2D;
	public InventoryCollector inventoryCollector;
	public bool highlight = false;// set to true for raycast events on placers

	public const int DoorLayer = 29;
	public float activateTime = 0.3f;
	/// <summary>
	/// Countdown Firing must run down before any hit test; UnbreakBlock, Looking and Releasing
	/// reset it to activateTime.
	/// </summary>
	float selectorTimer = 0.3f;

	public Cooldown indicator;
	public string iconName;

	CharacterAttributeList attributes;

    /// <summary>
    /// Shared slots filled from MasterDatabase by the first Digger enabled; DestroyBlock calls
    /// CalculateDrop on them.
    /// </summary>
    public static CraftingOutputSlotSpeedUp furnaceOutput;
    public static CraftingOutputSlotSpeedUp cauldronOutput;
    public static RepairSlot anvilOutput;

    public static ItemDropLoot dropChance;

    //terrain.world
    private IWorld world; 
    /// <summary>
    /// Seconds since the last dig particle spawn; together with hot it limits spawns to about one
    /// per second.
    /// </summary>
    private float timed = 0f;

    //The percentage of break bar.
    // Use for particle effect
    public float percentage;

	void Start()
	{
		// Cached for BreakBlock, while HitBlocks reads terrain.world afresh on each call.
		world = terrain.world;
	}

	void OnEnable()
	{
        if (Digger.furnaceOutput == null) { Digger.furnaceOutput = MasterDatabase.instance.furnaceOutput; }
        if (Digger.cauldronOutput == null) { Digger.cauldronOutput = MasterDatabase.instance.cauldronOutput; }
        if (Digger.anvilOutput == null) { Digger.anvilOutput = MasterDatabase.instance.anvilOutput; }
		

		if (TerrainLoader.Mode == WorldMode.Journey)
			reach = 20;

		attributes = GameObject.FindWithTag("Attributes").GetComponent<CharacterAttributeList>();

		if(handTool != null)
		{
			handTool.SetActiveRecursively(true);
			handTool.SendMessage("Enable", SendMessageOptions.DontRequireReceiver);

			// The tool learns about this Digger two seconds after enabling, through AssignDigger.
			StartCoroutine(AssignDigger());
		}

		// Progress is cleared and the selector hidden until HitBlocks finds a block.
		UnbreakBlock();
		renderer.enabled = false;

		if (!ControllerCheck.hasController)
			highlight = false;
	}

	IEnumerator AssignDigger()
	{
		yield return new WaitForSeconds(2);

		handTool.BroadcastMessage("AssignDigger", gameObject, SendMessageOptions.DontRequireReceiver);
	}

	void OnDisable()
	{
		if (handTool != null)
		{
			handTool.BroadcastMessage("Disable", SendMessageOptions.DontRequireReceiver);
		}
	}



	protected void SetBreakLevel(float percent)
	{
		// Clamped to 0..1 and written to all four channels of the selector's _BreakLevel colour,
		// so 1.3 becomes 1.
		percent = Mathf.Clamp(percent, 0,1);
		selectorMaterial.SetColor("_BreakLevel", new Color(percent, percent, percent, percent));
	}

	protected void DropLootFromSafe(Vector3i currentBlock)
	{
		// Drops every entry with a positive count, then deletes the chest record even when nothing
		// dropped.
		List<LootItem> list = terrain.world.GetChestContent(currentBlock);

		foreach (var i in list)
		{
			if (i.count > 0)
			{
				inventoryCollector.DropLoot(currentBlock, i.name, i.data, i.count, true);
			}
		}
		terrain.world.DeleteChest(currentBlock);
	}

	private void DropLootFromCraftTable(Vector3i currentBlock)
	{
		List<LootItem> list = terrain.world.GetData (currentBlock) as List<LootItem>;
		// Missing data, or data that is not a List<LootItem>, returns early, so the stored data is
		// then left in place.
		if (list == null) 
			return;
		
		DropLootItems (currentBlock, list);

		terrain.world.DeleteData (currentBlock);
	}

	private void DropLootFromTimed(Vector3i currentBlock)
	{
		FurnaceItemStorage.FurnaceData furnaceData = terrain.world.GetData(currentBlock) as FurnaceItemStorage.FurnaceData;
		if (furnaceData == null)
			return;

		DropLootItems (currentBlock, furnaceData.lootList);

		// The finished output slot is dropped along with the input items.
		LootItem output = furnaceData.output;
		if (output.count > 0) 
		{
			inventoryCollector.DropLoot(currentBlock, output.name, output.data, output.count, true);
		}

		terrain.world.DeleteData (currentBlock);
	}

	private void DropLootFromRepair(Vector3i currentBlock)
	{
		RepairItemStorage.StorageData repairData = terrain.world.GetData(currentBlock) as RepairItemStorage.StorageData;
		if (repairData == null)
			return;

		DropLootItems (currentBlock, repairData.lootList);

		terrain.world.DeleteData (currentBlock);
	}

	private void DropLootItems(Vector3i currentBlock, List<LootItem> lootItems)
	{
		foreach (LootItem item in lootItems)
		{
			if (item.count > 0) 
			{
				inventoryCollector.DropLoot(currentBlock, item.name, item.data, item.count, true);
			}
		}
	}
	
	protected virtual void PlaySound(Block block)
	{
		// An empty clip array turns sound off; otherwise it needs at least ten clips, in the order
		// Clay, Dirt, Glass, Grass, Normal, Plastic, Snow, Stone, Wood, Sand.
		if(digSounds.Length == 0)
		{
			return;
		}

		// play sounds
		if (block.type.digSound == BlockType.DigSound.Clay)
			gameObject.audio.clip = digSounds[0];
		
		else if(block.type.digSound == BlockType.DigSound.Dirt)
			gameObject.audio.clip = digSounds[1];
		
		else if(block.type.digSound == BlockType.DigSound.Glass)
			gameObject.audio.clip = digSounds[2];
		
		else if(block.type.digSound == BlockType.DigSound.Grass)
			gameObject.audio.clip = digSounds[3];
		
		else if(block.type.digSound == BlockType.DigSound.Normal)
			gameObject.audio.clip = digSounds[4];
		
		else if(block.type.digSound == BlockType.DigSound.Plastic)
			gameObject.audio.clip = digSounds[5];
		
		else if(block.type.digSound == BlockType.DigSound.Snow)
			gameObject.audio.clip = digSounds[6];
		
		else if(block.type.digSound == BlockType.DigSound.Stone)
			gameObject.audio.clip = digSounds[7];
		
		else if(block.type.digSound == BlockType.DigSound.Wood)
			gameObject.audio.clip = digSounds[8];
		
		else if(block.type.digSound == BlockType.DigSound.Sand)
			gameObject.audio.clip = digSounds[9];
		
		// For NONE no clip is chosen and nothing plays.
		if (block.type.digSound != BlockType.DigSound.NONE) 
		{
			NGUITools.PlaySound (gameObject.audio.clip);
		}
	}

	protected virtual void DestroyBlock(IWorld world, Vector3i currentBlock, Block block)
	{
		BlockType type = block.type;
		
		// Blocks of model 6 or 8 make the player stop climbing 0.1 s later, through StopClimb.
		if (type.model == 6 || type.model == 8)
		{
			StartCoroutine(StopClimb());
		}

		if (type.id == BlockTypes.Bed.id)
		{
			world.removeBed(currentBlock); 
		}

		if (type.id == BlockTypes.Safebox.id)
		{
			DropLootFromSafe (currentBlock);
		}

		if (type.id == BlockTypes.CraftTable.id || type.id == BlockTypes.ColoringBlock.id) 
		{
			DropLootFromCraftTable (currentBlock);
		}

		if (type.id == BlockTypes.Furnace.id)
		{
            Debug.Log("DIGGER: Removing Furnace at " + currentBlock);
            // The static location is shared by the furnace and cauldron slots, so it is set right
            // before each CalculateDrop call.
            CraftingOutputSlotSpeedUp.location = currentBlock;
            Digger.furnaceOutput.CalculateDrop();
			DropLootFromTimed(currentBlock);
            MasterDatabase.instance.RemoveFurnace(currentBlock);
		}

		if (type.id == BlockTypes.Cauldron.id)
		{
			Debug.Log("DIGGER: Removing Cauldron at " + currentBlock);
            CraftingOutputSlotSpeedUp.location = currentBlock;
            Digger.cauldronOutput.CalculateDrop();
            DropLootFromTimed(currentBlock);
            MasterDatabase.instance.RemoveCauldron(currentBlock);
		}

        if (type.id == BlockTypes.Anvil.id) 
        {
            Debug.Log("DIGGER: Removing Anvil at " + currentBlock);
            RepairSlot.location = currentBlock;
            Digger.anvilOutput.CalculateDrop();
            DropLootFromRepair(currentBlock);
            MasterDatabase.instance.RemoveAnvil(currentBlock);
        }


		
		// Colliders tagged FencePlank or Pipe that touch a 0.5-radius sphere at the block centre
		// lose their whole parent object.
		Collider[] colliders = Physics.OverlapSphere(new Vector3(currentBlock.X+0.5f,currentBlock.Y+0.5f,currentBlock.Z+0.5f), 0.5f);
		foreach (Collider a in colliders) 
		{
			if(a.CompareTag("FencePlank"))
			{
				Destroy(a.gameObject.transform.parent.gameObject);
			}
			else if(a.CompareTag("Pipe"))
			{
				Destroy(a.gameObject.transform.parent.gameObject);
			}
		}

		Vector3 itemPosition = new Vector3(currentBlock.X, currentBlock.Y, currentBlock.Z);
		// The block drops as one item, keeping its data, only when an inventory item with the same
		// name exists and is collectable.
		InvBaseItem item = InvDatabase.FindByName(block.type.name);
		if (item != null) 
		{
			if(item.collectable)
			{
				inventoryCollector.DropLoot(itemPosition, item, block.data, 1, true);
			}
		}
		
		// Extra random loot is skipped in Journey mode.
		if (dropChance != null && TerrainLoader.Mode != WorldMode.Journey)
		{
			dropChance.AttemptDrop(itemPosition, Quaternion.identity);
		}
		
		if(OnDestroyBlock != null)
			OnDestroyBlock(block, currentBlock);

        // Resets the particle throttle so the next block shows particles on its first frame.
        timed = 0;
        hot = true;


    }

	IEnumerator StopClimb()
	{
		yield return new WaitForSeconds(0.1f);
		
		GameObject.FindWithTag("Player").SendMessage("StopClimbing", SendMessageOptions.DontRequireReceiver);
	}

	protected virtual Block GetReplacementBlock(Block block)
	{
		// By default the cell is left empty; subclasses can return another block.
		return new Block(BlockTypes.None);
	}


	protected void BreakBlock()
	{
		float currentTime = Time.time; 
		if (!breaking) 
		{
			breakstart = currentTime;
			breaking = true;
		}
		
		// totalTime is read before the Journey override below, so the 0.25 s rate takes effect
		// from the next call. For example, breakrate 2 with 1 s elapsed gives percentage 0.5.
		float totalTime = breakrate;

		if (TerrainLoader.Mode == WorldMode.Journey) 
		{
			breakrate = 0.25f;
			reach = 20;
		}

		percentage = (float)((currentTime - breakstart) / totalTime);
		SetBreakLevel(percentage);
		
		if (percentage < 1) 
		{
            broken = false;
        }

        Vector3i v = selected;

        Block block = world[v.X, v.Y, v.Z];

        BlockType type = block.type;
       

        timed = timed + Time.deltaTime;

		if(GameSettings.enableDigParticles == true)
        {
            if (type.HasParticles && particle2D != null)
            {           
                // Particles spawn at once while hot, and after that only once timed passes one
                // second.
                if (timed > 1 || hot == true)
                {
					SpawnParticles(block, particle2D, new Vector3(v.X + 0.5f, v.Y + 0.5f, v.Z + 0.5f));
					timed = 0;
					hot = false;
                }
            }
        }
        
        // A value of exactly 1 neither destroys the block nor clears broken; destruction happens
        // on the first frame past 1.
        if (percentage > 1 && !broken) 
        {
            Debug.Log(String.Format("Destroy block ({0},{1},{2})", v.X, v.Y, v.Z));

            broken = true;

            GameObject.FindWithTag("Player").SendMessage("AddjustCurrentExperience", 1);
            Block replacement = GetReplacementBlock(block);
            // The world cell is replaced before DestroyBlock runs, but DestroyBlock still receives
            // the original block for its type and data.
            world[v.X, v.Y, v.Z] = replacement;
		
            percentage = 0;
            
            // spawn block break particles

            if(GameSettings.enableDigParticles == true)
            {
	            if(type.HasParticles)
	            {
					GameObject particles = (GameObject)Instantiate(particleEffect, new Vector3(v.X, v.Y, v.Z), transform.rotation);
					particles.BroadcastMessage("SelectBlock", block);
	            }
			}
            
			DestroyBlock(world, v, block);

			if(NGUITools.mute == false)
			{
				PlaySound(block);			
			}

			if(canConsume)
			{
				inventoryCollector.Consume();
			}
        }
    }

	public void SpawnParticles(Block block, GameObject prefab, Vector3 pos)
    {
		GameObject particles = (GameObject)Instantiate(prefab, new Vector3(pos.x, pos.y, pos.z), transform.rotation);
		particles.BroadcastMessage("SelectBlock", block);
    }

	/// <summary>
	/// Resets all progress state but leaves the selector visible, unlike Releasing.
	/// </summary>
	protected void UnbreakBlock()
	{
		SetBreakLevel(0.0f);
		breaking = false;
        percentage = 0;
        timed = 0;
        hot = true;
		selectorTimer = activateTime;   
		if (indicator != null)
			indicator.UpdatableIndicator(percentage, iconName);
	}

	protected virtual bool ContinueRay(Block block)
	{
		return true;
	}

	protected virtual bool CanDig(Block block)
	{
		return block.type.diggable;
	}

	protected void HitBlocks(Vector3 pos, Vector3 dir) 
	{
		IWorld world = terrain.world;

		foreach (RayTracer.Hit hit in RayTracer.trace(pos, dir)) 
		{
			// The squared distance from the ray origin to the block centre is compared with reach
			// squared. With reach 10, offsets (6,8,0) give 100, which is still in reach.
			double dx = hit.x + 0.5f - pos.x;
			double dy = hit.y + 0.5f - pos.y;
			double dz = hit.z + 0.5f - pos.z;
			
			double dist = dx * dx + dy * dy + dz * dz;
			
			if (dist > reach * reach) 
			{
				Releasing();
				break;
			}

			Block block = world[hit.x, hit.y, hit.z];

			// A block that stops the ray releases the selection, just as an out-of-reach hit does.
			if(!ContinueRay(block))
			{
				Releasing();
				break;
			}

			// The first diggable block ends the trace; if the trace finds none, the selection
			// stays as it was.
			if (CanDig(block))
			{
				// A new cell, or a hidden selector, restarts progress and recomputes breakrate;
				// the same cell only re-centres the selector and keeps progress.
				if (selected.X != hit.x || selected.Y != hit.y || selected.Z != hit.z || renderer.enabled == false) 
				{
					breaking = false;
					SetBreakLevel(0.0f);

					selected = new Vector3i(hit.x, hit.y, hit.z);
					
					transform.position = new Vector3(hit.x + 0.5f, hit.y + 0.5f, hit.z + 0.5f);

					renderer.enabled = true;

					CharacterAttributeMin attr = attributes[InvStat.Identifier.DigSpeed] as CharacterAttributeMin;

					// breakrate is the matching strength times diggerPower times the DigSpeed
					// attribute, for example 2 × 1 × 0.5 = 1 s.
					if(diggerType == DiggerType.Pickaxe)
					{
						// kind of dirty way of doing this 
						breakrate = (block.type.strength * diggerPower) * attr.value;
					}
					else if(diggerType == DiggerType.Axe)
					{
						breakrate = (block.type.axestrength * diggerPower) * attr.value;
					}
					else if(diggerType == DiggerType.Shovel)
					{
						breakrate = (block.type.shovelstrength * diggerPower) * attr.value;
					}
					else if(diggerType == DiggerType.Hammer)
					{
						breakrate = (block.type.hammerstrength * diggerPower) * attr.value;
					}
				}
				else
				{
					transform.position = new Vector3(hit.x + 0.5f, hit.y + 0.5f, hit.z + 0.5f);
				}

				return;
			}
		}
	}

	void Firing(Ray ray)
	{
		// With activateTime 0.3 this takes about 18 frames at 60 fps; after that the timer stays
		// at 0, so every later call hit-tests.
		selectorTimer -= Time.deltaTime;
		if (selectorTimer <= 0)
		{
			selectorTimer = 0;
			HitBlocks(ray.origin, ray.direction);

			// BreakBlock runs only while HitBlocks has a block selected.
			if (renderer.enabled)
				BreakBlock();
			if (indicator != null)
				indicator.UpdatableIndicator(percentage, iconName);
		}
	}

	void Looking(Ray ray)
	{
		// Aiming without firing drops progress; with highlight on, the selector still follows the
		// aimed block.
		selectorTimer = activateTime;
		UnbreakBlock();
		if (highlight)
			HitBlocks(ray.origin, ray.direction);
	}

	void Releasing()
	{
		selectorTimer = activateTime;
		UnbreakBlock();
		// Hiding the selector makes the next hit count as a new selection in HitBlocks.
		renderer.enabled = false;
	}

}

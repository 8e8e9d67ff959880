/*
 * Drives a descending acid column. Start caches the transform and world and launches AcidCheck.
 * Once a second, AcidCheck reads the block type at the object's floored position and starts or
 * stops AcidAction, depending on whether that type is named "Unknown". AcidAction, every acidSpeed
 * seconds, turns the cell step blocks below the start into acid and clears cells behind it, until
 * the object destroys itself.
 */
using System.Collections;
using System.Collections.Generic;

using Blocksters.MathLib;
using Blocksters.Terrain.chunk;

using UnityEngine;

public class Acid : MonoBehaviour
{
    private Transform tr;
    private int step;
    private IWorld world;
    private BlockType type;
    private bool canGrow;
    private bool growing;

    public float acidSpeed;

    public void Start()
    {
        tr = gameObject.transform;
        world = MasterDatabase.instance.terrain.world;
        growing = false;
        StartCoroutine(AcidCheck());
    }

    private IEnumerator<YieldInstruction> AcidCheck()
    {
        yield return new WaitForSeconds(1);
        while (true)
        {
            var x = Mathf.FloorToInt(tr.position.x);
            var y = Mathf.FloorToInt(tr.position.y);
            var z = Mathf.FloorToInt(tr.position.z);
            type = world[x, y, z].type;
            canGrow = type.name != "Unknown";

            if (canGrow && !growing)
            {
                // Started by name so that the StopCoroutine call below, which also takes the name,
                // can stop it.
                StartCoroutine("AcidAction");
                growing = true;
            }
            else if ((!canGrow && growing))
            {
                StopCoroutine("AcidAction");
                growing = false;
            }
            yield return new WaitForSeconds(1);
        }
    }

    private IEnumerator AcidAction()
    {
        var acidBlocks = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());
        var stop = false;
        var i = 0;
        while (true)
        {
            yield return new WaitForSeconds(acidSpeed);

            var x = Mathf.FloorToInt(tr.position.x);
            // step is a field, so a restarted AcidAction continues from the depth already reached,
            // while its locals stop and i start over.
            var y = Mathf.FloorToInt(tr.position.y + step);
            var z = Mathf.FloorToInt(tr.position.z);
            var wayType = world[x, y, z].type;

            // At step 0 the cell is the acid block the placer wrote, so only acid found further
            // down halts the fall.
            if (wayType.name == "Glass" || (wayType.name == "Acid" && step != 0))
            {
                stop = true;
            }

            if (!stop && step > -7)
            {
                var delta = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());
                delta.Add(new Vector3i(x, y, z), Helper.AcidBlock);
                // From three cells down, the cell three above is emptied, so about three cells
                // stay acid; for example, at step -3 acid goes to start-3 and the start cell is
                // cleared.
                if (step <= -3)
                {
                    delta.Add(new Vector3i(x, y + 3, z), Helper.NoneBlock);
                }
                world.Modify(delta);
            }
            else
            {
                // Once the fall ends, the next two ticks clear one more trailing cell each;
                // acidBlocks keeps earlier entries, so every Modify reapplies them.
                if (i <= 1 && step <= -3)
                {
                    acidBlocks.Add(new Vector3i(x, y + 3, z), Helper.NoneBlock);
                    world.Modify(acidBlocks);
                }
                i++;
            }

            step--;

            if (step <= -7 && !stop)
            {
                var delta = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());
                delta.Add(new Vector3i(x, y+3, z), Helper.NoneBlock);
                world.Modify(delta);
            }

            // step drops by one per tick, so the object lives about ten ticks after growth starts.
            if (step <= -10)
            {
                Destroy(gameObject);
            }
            Debug.Log("Acid moved down");

        }
    }
}

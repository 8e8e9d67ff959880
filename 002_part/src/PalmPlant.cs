/*
 * Grows a palm by writing blocks into the delta dictionary that Grow receives for each step,
 * mostly at height data.position.Y + step, and calls Stop after the coconut step. A random height
 * (5 to 11) and orientation (0 to 3) are kept in the serializable PalmData. SetCroneCenter turns
 * the orientation into a crown offset and a bark delegate, and both constructors call it, so a
 * plant rebuilt from saved data keeps its shape. The trunk starts straight and leans two blocks
 * toward the crown centre. The crown is built in order: a plus of leaves, two 3x3 slabs, drooping
 * fronds, then four coconuts.
 */
using UnityEngine;
using System.Collections.Generic;
using Blocksters.Terrain.chunk;
using System;
using Blocksters.MathLib;

public class PalmPlant : GrowingPlant
{
    /// <summary>
    /// The saved state for this plant; its orientation picks the lean and its height fixes when the
    /// crown starts.
    /// </summary>
    public PalmData data;
    
    /// <summary>
    /// Used by PalmData.Create, so the saved height and orientation are reused and not rolled
    /// again.
    /// </summary>
    public PalmPlant(PalmData data) : base(data)
    {
        this.data = data;
        SetCroneCenter();
    }

    /// <summary>
    /// Builds fresh data for a new palm: ro is cast back to PalmData and Init rolls height and
    /// orientation before SetCroneCenter reads them.
    /// </summary>
    public PalmPlant(Vector3i position) : base(new PalmData(position))
    {
        this.data = ro as PalmData;
        data.Init();
        SetCroneCenter();
    }

    /// <summary>
    /// The crown centre is the trunk's final horizontal offset from data.position, and each
    /// GenerateBark variant leans toward that same offset. For example, orientation 1 gives (2, 0),
    /// and GenerateBark_1 ends its trunk at x + 2.
    /// </summary>
    private void SetCroneCenter()
    {
        switch (data.orientation)
        {
            case 0:
                croneCenterX = 0;
                croneCenterZ = -2;
                GenerateBark = GenerateBark_0;
                break;
            case 1:
                croneCenterX = 2;
                croneCenterZ = 0;
                GenerateBark = GenerateBark_1;
                break;
            case 2:
                croneCenterX = -2;
                croneCenterZ = 0;
                GenerateBark = GenerateBark_2;
                break;
            case 3:
                croneCenterX = 0;
                croneCenterZ = 2;
                GenerateBark = GenerateBark_3;
                break;
            // An orientation outside 0..3, such as one from edited saved data, falls back to the
            // orientation 0 layout.
            default:
                croneCenterX = 0;
                croneCenterZ = -2;
                GenerateBark = GenerateBark_0;
                break;
        }
    }

    /// <summary>
    /// Sets the inherited growEvery to 15 and creates the three block values that every later Grow
    /// call writes.
    /// </summary>
    protected override void Init()
    {
        growEvery = 15f;
        bark = GetBarkBlock();
        leaves = GetLeavesBlock();
        coconut = GetCoconutBlock();
    }

    /// <summary>
    /// Leans the trunk toward +x. Steps 0 and 1 are at the base column, step 2 adds x + 1, step 3
    /// is at x + 1, step 4 adds x + 2, and every later step stays at x + 2. The doubled blocks at
    /// steps 2 and 4 keep each shift joined to the layer below.
    /// </summary>
    private void GenerateBark_1(int x, int y, int z, Dictionary<Vector3i, Block> delta)
    {
        if (step == 0)
        {
            delta[new Vector3i(x, y, z)] = bark;
        }
        else if (step == 1)
        {
            delta[new Vector3i(x, y, z)] = bark;
        }
        else if (step == 2)
        {
            delta[new Vector3i(x, y, z)] = bark;
            delta[new Vector3i(x + 1, y, z)] = bark;
        }
        else if (step == 3)
        {
            delta[new Vector3i(x + 1, y, z)] = bark;
        }
        else if (step == 4)
        {
            delta[new Vector3i(x + 1, y, z)] = bark;
            delta[new Vector3i(x + 2, y, z)] = bark;
        }
        else
        {
            delta[new Vector3i(x + 2, y, z)] = bark;
        }
    }

    /// <summary>
    /// Same pattern as GenerateBark_1 mirrored toward -x; Grow calls it only while step &lt;=
    /// data.height.
    /// </summary>
    private void GenerateBark_2(int x, int y, int z, Dictionary<Vector3i, Block> delta)
    {
        if (step == 0)
        {
            delta[new Vector3i(x, y, z)] = bark;
        }
        else if (step == 1)
        {
            delta[new Vector3i(x, y, z)] = bark;
        }
        else if (step == 2)
        {
            delta[new Vector3i(x, y, z)] = bark;
            delta[new Vector3i(x - 1, y, z)] = bark;
        }
        else if (step == 3)
        {
            delta[new Vector3i(x - 1, y, z)] = bark;
        }
        else if (step == 4)
        {
            delta[new Vector3i(x - 1, y, z)] = bark;
            delta[new Vector3i(x - 2, y, z)] = bark;
        }
        else if (step <= data.height)
        {
            delta[new Vector3i(x - 2, y, z)] = bark;
        }
    }

    /// <summary>
    /// Same pattern leaning toward +z, ending at z + 2 to match a crown centre of (0, 2).
    /// </summary>
    private void GenerateBark_3(int x, int y, int z, Dictionary<Vector3i, Block> delta)
    {
        if (step == 0)
        {
            delta[new Vector3i(x, y, z)] = bark;
        }
        else if (step == 1)
        {
            delta[new Vector3i(x, y, z)] = bark;
        }
        else if (step == 2)
        {
            delta[new Vector3i(x, y, z)] = bark;
            delta[new Vector3i(x, y, z + 1)] = bark;
        }
        else if (step == 3)
        {
            delta[new Vector3i(x, y, z + 1)] = bark;
        }
        else if (step == 4)
        {
            delta[new Vector3i(x, y, z + 1)] = bark;
            delta[new Vector3i(x, y, z + 2)] = bark;
        }
        else
        {
            delta[new Vector3i(x, y, z + 2)] = bark;
        }
    }

    /// <summary>
    /// Same pattern leaning toward -z; this is also the fallback for an unknown orientation.
    /// </summary>
    private void GenerateBark_0(int x, int y, int z, Dictionary<Vector3i, Block> delta)
    {
        if (step == 0)
        {
            delta[new Vector3i(x, y, z)] = bark;
        }
        else if (step == 1)
        {
            delta[new Vector3i(x, y, z)] = bark;

        }
        else if (step == 2)
        {
            delta[new Vector3i(x, y, z)] = bark;
            delta[new Vector3i(x, y, z - 1)] = bark;

        }
        else if (step == 3)
        {
            delta[new Vector3i(x, y, z - 1)] = bark;

        }
        else if (step == 4)
        {
            delta[new Vector3i(x, y, z - 1)] = bark;
            delta[new Vector3i(x, y, z - 2)] = bark;

        }
        else
        {
            delta[new Vector3i(x, y, z - 2)] = bark;

        }
    }

    /// <summary>
    /// Each call handles one step. Bark runs while step &lt;= data.height, and the crown fills the
    /// next five steps. Example: with height 7, orientation 1 and position (10, 64, 10), the trunk
    /// reaches (12, 71, 10) at step 7 and the coconuts come at step 11.
    /// </summary>
    protected override void Grow(int step, Dictionary<Vector3i, Block> delta)
    {
        int x = data.position.X;
        // Each step moves up one layer, so the step number is also the height above the base
        // block.
        int y = data.position.Y + step;
        int z = data.position.Z;
        if (step <= data.height)
        {
            // The bark delegates read the field step and not a parameter, so it must be set before
            // the call.
            this.step = step;
            GenerateBark(x, y, z, delta);
        }

        // This is the top bark step: the four neighbours of the crown centre get leaves, and the
        // centre itself already holds bark from this same step.
        if (step == data.height)
        {
            delta[new Vector3i(x + croneCenterX, y, z + croneCenterZ - 1)] = leaves;
            delta[new Vector3i(x + croneCenterX - 1, y, z + croneCenterZ)] = leaves;
            delta[new Vector3i(x + croneCenterX, y, z + croneCenterZ + 1)] = leaves;
            delta[new Vector3i(x + croneCenterX + 1, y, z + croneCenterZ)] = leaves;
       
        }
        else if (step == data.height + 1)
        {
            // The two layers above the trunk top are full 3x3 slabs centred on the crown, centre
            // included.
            delta[new Vector3i(x + croneCenterX, y, z + croneCenterZ)] = leaves;
            delta[new Vector3i(x + croneCenterX, y, z + croneCenterZ - 1)] = leaves;
            delta[new Vector3i(x + croneCenterX - 1, y, z + croneCenterZ)] = leaves;
            delta[new Vector3i(x + croneCenterX - 1, y, z + croneCenterZ - 1)] = leaves;
            delta[new Vector3i(x + croneCenterX - 1, y, z + croneCenterZ + 1)] = leaves;
            delta[new Vector3i(x + croneCenterX, y, z + croneCenterZ + 1)] = leaves;
            delta[new Vector3i(x + croneCenterX + 1, y, z + croneCenterZ)] = leaves;
            delta[new Vector3i(x + croneCenterX + 1, y, z + croneCenterZ - 1)] = leaves;
            delta[new Vector3i(x + croneCenterX + 1, y, z + croneCenterZ + 1)] = leaves;
        }
        else if (step == data.height + 2)
        {
            // Same 3x3 slab one layer higher, because y has grown by one with the step.
            delta[new Vector3i(x + croneCenterX, y, z + croneCenterZ)] = leaves;
            delta[new Vector3i(x + croneCenterX, y, z + croneCenterZ - 1)] = leaves;
            delta[new Vector3i(x + croneCenterX - 1, y, z + croneCenterZ)] = leaves;
            delta[new Vector3i(x + croneCenterX - 1, y, z + croneCenterZ - 1)] = leaves;
            delta[new Vector3i(x + croneCenterX - 1, y, z + croneCenterZ + 1)] = leaves;
            delta[new Vector3i(x + croneCenterX, y, z + croneCenterZ + 1)] = leaves;
            delta[new Vector3i(x + croneCenterX + 1, y, z + croneCenterZ)] = leaves;
            delta[new Vector3i(x + croneCenterX + 1, y, z + croneCenterZ - 1)] = leaves;
            delta[new Vector3i(x + croneCenterX + 1, y, z + croneCenterZ + 1)] = leaves;

        }
        else if (step == data.height + 3)
        {
            // Fronds hang from the crown edge: each group starts at layer y about two blocks out,
            // then drops to y - 1 and y - 2 as it reaches three or four blocks out. Each of the
            // six groups points a different way.
            delta[new Vector3i(x + croneCenterX + 2, y, z + croneCenterZ - 1)] = leaves;
            delta[new Vector3i(x + croneCenterX + 2, y - 1, z + croneCenterZ - 1)] = leaves;
            delta[new Vector3i(x + croneCenterX + 2, y - 1, z + croneCenterZ - 2)] = leaves;
            delta[new Vector3i(x + croneCenterX + 3, y - 2, z + croneCenterZ - 3)] = leaves;
            delta[new Vector3i(x + croneCenterX + 3, y - 1, z + croneCenterZ - 1)] = leaves;
            delta[new Vector3i(x + croneCenterX + 4, y - 2, z + croneCenterZ - 1)] = leaves;

            delta[new Vector3i(x + croneCenterX, y, z + croneCenterZ - 2)] = leaves;
            delta[new Vector3i(x + croneCenterX, y - 1, z + croneCenterZ - 2)] = leaves;
            delta[new Vector3i(x + croneCenterX, y - 1, z + croneCenterZ - 3)] = leaves;
            delta[new Vector3i(x + croneCenterX - 1, y - 2, z + croneCenterZ - 4)] = leaves;
            delta[new Vector3i(x + croneCenterX + 1, y - 2, z + croneCenterZ - 4)] = leaves;

            delta[new Vector3i(x + croneCenterX + 2, y, z + croneCenterZ + 2)] = leaves;
            delta[new Vector3i(x + croneCenterX + 2, y - 1, z + croneCenterZ + 2)] = leaves;
            delta[new Vector3i(x + croneCenterX + 3, y - 1, z + croneCenterZ + 3)] = leaves;
            delta[new Vector3i(x + croneCenterX + 4, y - 2, z + croneCenterZ + 2)] = leaves;
            delta[new Vector3i(x + croneCenterX + 2, y - 2, z + croneCenterZ + 4)] = leaves;

            delta[new Vector3i(x + croneCenterX - 1, y, z + croneCenterZ + 2)] = leaves;
            delta[new Vector3i(x + croneCenterX - 1, y - 1, z + croneCenterZ + 2)] = leaves;
            delta[new Vector3i(x + croneCenterX - 1, y - 1, z + croneCenterZ + 3)] = leaves;
            delta[new Vector3i(x + croneCenterX - 2, y - 2, z + croneCenterZ + 4)] = leaves;
            delta[new Vector3i(x + croneCenterX, y - 2, z + croneCenterZ + 4)] = leaves;

            delta[new Vector3i(x + croneCenterX - 2, y, z + croneCenterZ + 1)] = leaves;
            delta[new Vector3i(x + croneCenterX - 2, y - 1, z + croneCenterZ + 1)] = leaves;
            delta[new Vector3i(x + croneCenterX - 3, y - 1, z + croneCenterZ + 1)] = leaves;
            delta[new Vector3i(x + croneCenterX - 4, y - 2, z + croneCenterZ + 1)] = leaves;

            delta[new Vector3i(x + croneCenterX - 2, y, z + croneCenterZ - 2)] = leaves;
            delta[new Vector3i(x + croneCenterX - 2, y - 1, z + croneCenterZ - 2)] = leaves;
            delta[new Vector3i(x + croneCenterX - 3, y - 1, z + croneCenterZ - 3)] = leaves;
            delta[new Vector3i(x + croneCenterX - 4, y - 2, z + croneCenterZ - 2)] = leaves;
            delta[new Vector3i(x + croneCenterX - 2, y - 2, z + croneCenterZ - 4)] = leaves;


            // The top plus closes the crown above the two 3x3 slabs.
            delta[new Vector3i(x + croneCenterX, y, z + croneCenterZ)] = leaves; //mid
            delta[new Vector3i(x + croneCenterX, y, z + croneCenterZ - 1)] = leaves;
            delta[new Vector3i(x + croneCenterX - 1, y, z + croneCenterZ)] = leaves;
            delta[new Vector3i(x + croneCenterX, y, z + croneCenterZ + 1)] = leaves;
            delta[new Vector3i(x + croneCenterX + 1, y, z + croneCenterZ)] = leaves;

        }
        else if (step == data.height + 4)
        {
            // y - 4 is back at the trunk-top layer (step height + 4 minus 4). There, only the
            // centre and its plus neighbours are filled, so these four diagonal cells are still
            // free; with the earlier example they land at (13, 71, 11), (13, 71, 9), (11, 71, 11)
            // and (11, 71, 9).
            delta[new Vector3i(x + croneCenterX + 1, y - 4, z + croneCenterZ + 1)] = coconut;
            delta[new Vector3i(x + croneCenterX + 1, y - 4, z + croneCenterZ - 1)] = coconut;
            delta[new Vector3i(x + croneCenterX - 1, y - 4, z + croneCenterZ + 1)] = coconut;
            delta[new Vector3i(x + croneCenterX - 1, y - 4, z + croneCenterZ - 1)] = coconut;

            // The coconut step is the last one written, so growth ends here.
            Stop();
        }
    }

    /// <summary>
    /// If constructing the block throws, a None block is returned instead, and Grow writes that
    /// value wherever bark would go.
    /// </summary>
    protected Block GetBarkBlock()
    {
        try
        {
            return new Block(BlockTypes.CocoBark);
        }
        catch (Exception)
        {
            return new Block(BlockTypes.None);
        }
    }

    protected Block GetLeavesBlock()
    {
        try
        {
            return new Block(BlockTypes.CocoLeaves);
        }
        catch (Exception)
        {
            return new Block(BlockTypes.None);
        }
    }

    protected Block GetCoconutBlock()
    {
        try
        {
            return new Block(BlockTypes.CocoBean);
        }
        catch (Exception)
        {
            return new Block(BlockTypes.None);
        }
    }

    private Block bark;
    private Block leaves;
    private Block coconut;
    /// <summary>
    /// Set by Grow just before GenerateBark runs; it is not part of the saved data.
    /// </summary>
    private int step;
    /// <summary>
    /// Horizontal crown offsets from data.position, derived from orientation and not saved.
    /// </summary>
    private int croneCenterX;
    private int croneCenterZ;

    /// <summary>
    /// Chosen by SetCroneCenter; a PalmPlant needs it set before Grow runs.
    /// </summary>
    private Action<int, int, int, Dictionary<Vector3i, Block>> GenerateBark;

    /// <summary>
    /// Holds the two random values a palm needs, so a saved palm can be rebuilt with the same
    /// shape.
    /// </summary>
    [Serializable]
    public class PalmData : PlantData
    {
        public int height, orientation;

        public PalmData(Vector3i position) : base(position)
        {
        }

        public void Init()
        {
            // Random.Range with int arguments excludes the maximum, so height is 5 to 11.
            height = UnityEngine.Random.Range(5, 12);
            // Gives 0 to 3, one value for each case in SetCroneCenter.
            orientation = UnityEngine.Random.Range(0, 4);
        }

        /// <summary>
        /// Rebuilds the plant through the constructor that keeps this data as it is.
        /// </summary>
        public override GrowingPlant Create()
        {
            return new PalmPlant(this);
        }
    }
}

/*
 * Grows an apple tree one step at a time by writing the blocks to place into a delta dictionary
 * keyed by position. Steps below the rolled height add one trunk block each, the step equal to the
 * height adds the leaf crown and upper trunk, and the next step hangs four apples and stops.
 * AppleData carries the position and height and can rebuild the plant.
 */
using System.Collections.Generic;
using Blocksters.MathLib;
using UnityEngine;
using Blocksters.Terrain.chunk;

public class ApplePlant : GrowingPlant
{
    private Block bark;
    private Block leaves;
    private Block apple;

    public AppleData data;

    public ApplePlant(AppleData data) : base(data)
    {
        this.data = data;
    }

    /// <summary>
    /// New plant: takes the base's data back as AppleData and rolls its height, while the other
    /// constructor keeps an existing height.
    /// </summary>
    public ApplePlant(Vector3i position) : base(new AppleData(position))
    {
        data = ro as AppleData;
        data.Init();
    }

    protected override void Init()
    {
        growEvery = 20;
        bark = GetBarkBlock();
        leaves = GetLeavesBlock();
        apple = GetAppleBlock();
    }

    protected override void Grow(int step, Dictionary<Vector3i, Block> delta)
    {
        int x = data.position.X;
        int y = data.position.Y + step;
        int z = data.position.Z;

        // With height 6, steps 0 to 5 put bark at Y to Y+5, step 6 builds the crown, and step 7
        // adds apples at Y+5.
        if (step < data.height)
        {
            delta[new Vector3i(x, y, z)] = bark;
        }
        else if (step == data.height)
        {
            GenerateLeaves(x, y, z, delta, 4, 4 * 4 + 5);

            // GenerateLeaves skips the column where i and k are 0, so these lines fill it with
            // bark up to y+5 and leaves at y+6 to y+8.
            delta[new Vector3i(x, y, z)] = bark;
            delta[new Vector3i(x, y + 1, z)] = bark;
            delta[new Vector3i(x, y + 2, z)] = bark;
            delta[new Vector3i(x, y + 3, z)] = bark;
            delta[new Vector3i(x, y + 4, z)] = bark;
            delta[new Vector3i(x, y + 5, z)] = bark;

            delta[new Vector3i(x, y + 6, z)] = leaves;
            delta[new Vector3i(x, y + 7, z)] = leaves;
            delta[new Vector3i(x, y + 8, z)] = leaves;
        }
        else 
        {
            // Apples sit two blocks out on each horizontal axis, one block below the crown step's
            // y.
            delta[new Vector3i(x + 2, y - 2, z)] = apple;
            delta[new Vector3i(x - 2, y - 2, z)] = apple;
            delta[new Vector3i(x, y - 2, z - 2)] = apple;
            delta[new Vector3i(x, y - 2, z + 2)] = apple;
            Stop();
        }
    }

    private void GenerateLeaves(int x, int y, int z, Dictionary<Vector3i, Block> delta, int radius, int radius2)
    {
        for (int i = -radius; i <= radius; i++)
        {
            for (int j = -radius; j <= radius; j++)
            {
                for (int k = -radius; k <= radius; k++)
                {
                    // Keeps points with squared length below radius2, raised by 3: with radius2
                    // 21, (4,2,0) gives 20 and is kept, (4,2,1) gives 21 and is not.
                    float value = new Vector3(i, j, k).sqrMagnitude;
                    if (value < radius2)
                        if (!(i + x == x && k + z == z))
                            delta[new Vector3i(i + x, j + y + 3, k + z)] = leaves;
                }
            }
        }
    }

    protected Block GetBarkBlock()
    {
        // Falls back to a None block if building the block throws.
        try
        {
            return new Block(BlockTypes.Bark);
        }
        catch
        {
            return new Block(BlockTypes.None);
        }
    }

    protected Block GetLeavesBlock()
    {
        try
        {
            return new Block(BlockTypes.Leaves);
        }
        catch
        {
            return new Block(BlockTypes.None);
        }
    }

    protected Block GetAppleBlock()
    {
        try
        {
            return new Block(BlockTypes.Apple);
        }
        catch
        {
            return new Block(BlockTypes.None);
        }
    }

    [System.Serializable]    
    public class AppleData : PlantData
    {
        public int height;

        public AppleData(Vector3i position) : base(position)
        {
        }

        public void Init()
        {
            // Integer Random.Range excludes the maximum, so the height is 5, 6 or 7.
            height = Random.Range(5, 8);
        }

        public override GrowingPlant Create()
        {
            return new ApplePlant(this);
        }
    }
}

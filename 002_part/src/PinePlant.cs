/*
 * Grows a pine from one trunk column. For each step, Grow puts bark at data.position.Y + step
 * while step < data.height. Over the last six steps it adds stacked leaf discs that shrink toward
 * the top, then calls Stop. The height is rolled once into the serializable PineData and reused
 * when Create rebuilds the plant. Blocks go in through Dictionary.Add, which throws on a key
 * already present, so the disc generator leaves out the trunk cell.
 */
using UnityEngine;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;
using System;
using System.Collections.Generic;

public class PinePlant : GrowingPlant
{
    private Block bark;
    private Block leaves;
    public PineData data;

    public PinePlant(PineData data) : base(data)
    {
        this.data = data;
    }

    /// <summary>
    /// A new pine rolls its height here; the other constructor keeps the saved height.
    /// </summary>
    public PinePlant(Vector3i position) : base(new PineData(position))
    {
        this.data = ro as PineData;
        data.Init();
    }

    protected override void Init()
    {
        growEvery = 20f;
        bark = GetBarkBlock();
        leaves = GetLeavesBlock();
    }

    protected override void Grow(int step, Dictionary<Vector3i, Block> delta)
    {
        int x = data.position.X;
        int y = data.position.Y + step;
        int z = data.position.Z;

        // Bark covers steps 0 to height - 1, so the top two leaf layers have no trunk under their
        // centre.
        if (step < data.height)
            delta.Add(new Vector3i(x, y, z), bark);

        // The leaf window is height - 4 to height + 1. Example: with height 10, discs come at
        // steps 6 to 9, a plus at 10, and one block at 11, after which growth stops.
        if (step <= data.height + 1 && step >= data.height - 4)
        {
            if (step == data.height - 4)
                GenerateLeaves(x, y, z, delta, 4, 15);
            else if (step == data.height - 3)
                GenerateLeaves(x, y, z, delta, 3, 12);
            else if (step == data.height - 2)
                GenerateLeaves(x, y, z, delta, 2, 8);
            else if (step == data.height - 1)
                GenerateLeaves(x, y, z, delta, 2, 5);
            else if (step == data.height)
                GenerateLeavesTop(x, y, z, delta, 1, 2);
            else
            {
                GenerateLeavesTop(x, y, z, delta, 1, 1);
                Stop();
            }
        }
    }

    /// <summary>
    /// Adds each cell in the square of half-width radius whose squared distance _x² + _z² is below
    /// radius2. Example: with radius 2 and radius2 5, (2, 0) gives 4 and is added, while (2, 1)
    /// gives 5 and is left out.
    /// </summary>
    void GenerateLeaves(int x, int y, int z, Dictionary<Vector3i, Block> delta, int radius, int radius2)
    {
        for (int _x = -radius; _x <= radius; _x++)
        {
            for (int _z = -radius; _z <= radius; _z++)
            {
                float length = new Vector3(_x, 0, _z).sqrMagnitude;
                if (length < radius2)
                {
                    // This is the trunk cell, which already got bark in this step's delta, so
                    // adding it again would make Add throw.
                    if (_x + x == x && _z + z == z)
                        continue;
                    delta.Add(new Vector3i(_x + x, y, _z + z), leaves);
                }
            }
        }
    }

    /// <summary>
    /// Keeps the centre cell because no bark is written at these steps. Radius2 2 gives the centre
    /// and its four neighbours; radius2 1 gives the centre only.
    /// </summary>
    void GenerateLeavesTop(int x, int y, int z, Dictionary<Vector3i, Block> delta, int radius, int radius2)
    {
        for (int _x = -radius; _x <= radius; _x++)
        {
            for (int _z = -radius; _z <= radius; _z++)
            {
                float length = new Vector3(_x, 0, _z).sqrMagnitude;
                if (length < radius2)
                    delta.Add(new Vector3i(_x + x, y, _z + z), leaves);
            }
        }
    }

    protected Block GetBarkBlock()
    {
        try
        {
            return new Block(BlockTypes.Bark);
        }
        catch (Exception)
        {
            // Falls back to a None block if constructing the block throws.
            return new Block(BlockTypes.None);
        }
    }

    protected Block GetLeavesBlock()
    {
        try
        {
            return new Block(BlockTypes.PineLeaves);
        }
        catch (Exception)
        {
            return new Block(BlockTypes.None);
        }
    }

    [Serializable]
    public class PineData : PlantData
    {
        public int height;

        public PineData(Vector3i position) : base(position)
        {
        }

        public void Init()
        {
            // Gives 10 to 13, because the int maximum is excluded.
            height = UnityEngine.Random.Range(10, 14);
        }

        public override GrowingPlant Create()
        {
            return new PinePlant(this);
        }
    }
}

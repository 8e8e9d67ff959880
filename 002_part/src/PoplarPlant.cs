/*
 * Grows a poplar. For each step, Grow writes a bark column, and on every second step near the top
 * it adds small leaf tufts on alternating sides. One step past the trunk top, it fills a tall,
 * narrow, noise-thinned body of leaves and calls Stop. The height is rolled once into the
 * serializable PoplarData and reused by Create. All writes use the dictionary indexer, so a later
 * write to the same cell within one call replaces an earlier one.
 */
using UnityEngine;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;
using System;
using System.Collections.Generic;

public class PoplarPlant : GrowingPlant
{
    /// <summary>
    /// Half-widths of the crown box: 5 cells across in x and z, and up to 19 in y. The sphere test
    /// below trims the y extent.
    /// </summary>
    private const int widthLeafRadius = 2;
    private const int heightLeafRadius = 9;

    private Block bark;
    private Block leaves;
    public PoplarData data;

    public PoplarPlant(PoplarData data) : base(data)
    {
        this.data = data;
    }

    /// <summary>
    /// A new poplar rolls its height here; the other constructor keeps the saved one.
    /// </summary>
    public PoplarPlant(Vector3i position) : base(new PoplarData(position))
    {
        this.data = ro as PoplarData;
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

        // Unlike the pine, bark also goes on the step equal to height.
        if (step <= data.height)
            delta[new Vector3i(x, y, z)] = bark;

        // The tufts come at height - 7, - 5, - 3 and - 1, and they swap between the -x/-z side and
        // the +x/+z side.
        if (step == data.height - 7)
        {
            delta[new Vector3i(x - 1, y, z - 1)] = leaves;
            delta[new Vector3i(x - 1, y, z)] = leaves;

        }
        else if (step == data.height - 5)
        {
            delta[new Vector3i(x, y, z + 1)] = leaves;
            delta[new Vector3i(x + 1, y, z)] = leaves;
            delta[new Vector3i(x + 1, y, z + 1)] = leaves;

        }
        else if (step == data.height - 3)
        {
            delta[new Vector3i(x, y, z - 1)] = leaves;
            delta[new Vector3i(x - 1, y, z)] = leaves;
            delta[new Vector3i(x - 1, y, z - 1)] = leaves;


        }
        else if (step == data.height - 1)
        {
            delta[new Vector3i(x - 1, y, z + 1)] = leaves;
            delta[new Vector3i(x, y, z + 1)] = leaves;
        }
        else if (step == data.height + 1)
        {
            // 81 is 9 squared, so only cells strictly inside a radius-9 sphere around the crown
            // centre are kept.
            int numSquare = 81;

            for (int _x = -widthLeafRadius; _x <= widthLeafRadius; _x++)
            {
                int __x = _x + x;
                for (int _y = -heightLeafRadius; _y <= heightLeafRadius; _y++)
                {
                    int __y = _y + y;
                    for (int _z = -widthLeafRadius; _z <= widthLeafRadius; _z++)
                    {
                        int __z = _z + z;
                        // Example: offset (2, 8, 2) gives 72 < 81 and is kept, while (0, 9, 0)
                        // gives exactly 81 and is dropped. The y reach is therefore ±8. The noise
                        // is sampled at world coordinates and scaled 0.1 in y against 0.3 in x and
                        // z, so the filled patches stretch vertically.
                        if (_x * _x + _y * _y + _z * _z < numSquare && perlin.Noise(__x * 0.3f, __y * 0.1f, __z * 0.3f) > 0)
                            delta[new Vector3i(__x, __y, __z)] = leaves;

                    }
                }
            }

            // The crown is written in one call, so this is the poplar's last step.
            Stop();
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
            return new Block(BlockTypes.None);
        }
    }

    protected Block GetLeavesBlock()
    {
        try
        {
            return new Block(BlockTypes.PoplarLeaves);
        }
        catch (Exception)
        {
            return new Block(BlockTypes.None);
        }
    }

    [Serializable]
    public class PoplarData : PlantData
    {
        public int height;

        public PoplarData(Vector3i position) : base(position)
        {
        }

        public void Init()
        {
            // Gives 10 to 13, because the int maximum is excluded.
            height = UnityEngine.Random.Range(10, 14);
        }

        public override GrowingPlant Create()
        {
            return new PoplarPlant(this);
        }
    }
}

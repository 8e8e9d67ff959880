/*
 * Grows an oak one layer per step into the delta map: a single-block trunk up to height, small
 * leaf tufts on the four layers from height - 6 to height - 3, a Perlin-filtered leaf sphere at
 * the top step, and three wax blocks one step later before Stop. Height and canopy radius are
 * rolled once in OakData, so a plant rebuilt through Create keeps them.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using Blocksters.MathLib;
using Blocksters.Terrain.chunk;

public class OakPlant : GrowingPlant
{
	private Block bark;
	private Block leaves;
	private Block wax;

	[Serializable]
	public class OakData : PlantData
	{
		public int height;
		public int radius;

		public OakData(Vector3i position) : base(position)
		{
		}

		public void Init()
		{
			// Int Range excludes the upper bound: height is 8 to 11 and radius 4 to 6.
			height = UnityEngine.Random.Range(8, 12);
			radius = UnityEngine.Random.Range(4, 7);
		}

		public override GrowingPlant Create()
		{
			return new OakPlant(this);
		}
	};
	public OakData data;

	public OakPlant(OakData data) : base(data)
	{
		this.data = data;
	}

	/// <summary>
	/// Fresh plants roll their sizes here; the data-taking constructor keeps the sizes it is given.
	/// </summary>
	public OakPlant(Vector3i position) : base(new OakData(position))
	{
		data = ro as OakData;
		data.Init();
	}

	protected override void Init()
	{
		growEvery = 20f;
		bark = GetBarkBlock();
		leaves = GetLeavesBlock ();
		wax = GetWaxBlock ();
	}

	protected override void Grow(int step, Dictionary<Vector3i, Block> delta)
	{
		//set pos
		int x = data.position.X;
		int y = data.position.Y + step;
		int z = data.position.Z;

		//trunk grows up to the full height
		if (step <= data.height)
		{
			// Trunk steps include step == height, so the trunk is height + 1 blocks tall.
			delta[new Vector3i(x, y, z)] = bark;
		}

		//small leaf tufts along the upper trunk
		if (step == data.height - 6)
		{
			// The trunk write above is separate from this chain, so tuft layers still get their
			// trunk block; each tuft places two or three leaves beside it.
			delta[new Vector3i(x - 1, y, z - 1)] = leaves;
			delta[new Vector3i(x - 1, y, z    )] = leaves;
		}
		else if (step == data.height - 5)
		{
			delta[new Vector3i(x    , y, z + 1)] = leaves;
			delta[new Vector3i(x + 1, y, z    )] = leaves;
			delta[new Vector3i(x + 1, y, z + 1)] = leaves;
		}
		else if (step == data.height - 4)
		{
			delta[new Vector3i(x    , y, z - 1)] = leaves;
			delta[new Vector3i(x - 1, y, z    )] = leaves;
			delta[new Vector3i(x - 1, y, z - 1)] = leaves;
		}
		else if (step == data.height - 3)
		{
			delta[new Vector3i(x - 1, y, z + 1)] = leaves;
			delta[new Vector3i(x    , y, z + 1)] = leaves;
		}
		else if (step == data.height)
		{
			//makes a perlin based spherical cannopy
			for (int i = -data.radius; i <= data.radius; i++)
			{
				// The sphere is centred on the top trunk block and keeps cells with i*i + j*j +
				// k*k < radius*radius; with radius 4, (2, 2, 2) at 12 qualifies but (3, 2, 2) at
				// 17 does not. With no ContainsKey check, a positive noise value at the centre
				// replaces the top bark written earlier in this step.
				var xPos = i + x;
				for (int j = -data.radius; j <= data.radius; j++)
				{
					var yPos = j + y;
					for (int k = -data.radius; k <= data.radius; k++)
					{
						var zPos = k + z;
						if (i * i + j * j + k * k < data.radius * data.radius)
						{
							var perlinValue = perlin.Noise(xPos * 0.3f, yPos * 0.3f, zPos * 0.3f);

							if (perlinValue > 0f)
							{
								delta[new Vector3i(xPos, yPos, zPos)] = leaves;
							}
						}
					}
				}
			}
		}
		else if (step == data.height + 1)
		{
			// y - 6 equals position.Y + height - 5, the layer of the second tuft; e.g. height 8
			// gives step 9 and wax on layer Y + 3.
			delta[new Vector3i(x + 1, y - 6, z - 1)] = wax;
			delta[new Vector3i(x    , y - 6, z - 1)] = wax;
			delta[new Vector3i(x + 1, y - 6, z + 1)] = wax;
			Stop();
		}
	}
	
	protected Blocksters.Terrain.chunk.Block GetBarkBlock()
	{
		try
		{
			return new Blocksters.Terrain.chunk.Block(Blocksters.Terrain.chunk.BlockTypes.Bark);
		}
		catch
		{
			return new Blocksters.Terrain.chunk.Block(Blocksters.Terrain.chunk.BlockTypes.None);
		}
	}

	protected Blocksters.Terrain.chunk.Block GetLeavesBlock ()
	{
		try
		{
			return new Blocksters.Terrain.chunk.Block(Blocksters.Terrain.chunk.BlockTypes.OakLeaves);
		}
		catch
		{
			return new Blocksters.Terrain.chunk.Block(Blocksters.Terrain.chunk.BlockTypes.None);
		}
	}

	protected Blocksters.Terrain.chunk.Block GetWaxBlock ()
	{
		try
		{
			return new Blocksters.Terrain.chunk.Block(Blocksters.Terrain.chunk.BlockTypes.Paraffin);
		}
		catch
		{
			return new Blocksters.Terrain.chunk.Block(Blocksters.Terrain.chunk.BlockTypes.None);
		}
	}
}

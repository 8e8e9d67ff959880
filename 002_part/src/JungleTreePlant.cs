/*
 * Grows a jungle tree one layer per step, writing each layer's blocks into the delta map handed to
 * Grow. A JungleTreeData object holds the position, the randomly rolled trunk height and the two
 * branch heights, so a tree rebuilt from existing data through Create keeps the same shape. Steps
 * below the height each add a 2x2 trunk layer, with a sideways branch and small canopy at the
 * branch steps. The step equal to the height lays a scattered ring of bark, and the next step adds
 * the large crown canopy and calls Stop. Canopy cells are filtered by a shrinking radius, by what
 * is already in the delta or solid in the world, and by Perlin noise.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using Blocksters.MathLib;
using Blocksters.Terrain.chunk;

public class JungleTreePlant : GrowingPlant
{
	/// <summary>
	/// Extents passed to GenerateCannopy: the small pair shapes each branch canopy, the large pair
	/// the crown.
	/// </summary>
	private const int cannopyHzRadius = 4;
	private const int cannopyVtRadius = 2;
	private const int largeCannopyHzRadius = 6;
	private const int largeCannopyVtRadius = 3;

	private Block bark;
	private Block leaves;
	private Block batSpawner;

	[Serializable]
	public class JungleTreeData : PlantData
	{
		public int height;
		public int h1;
		public int h2;

		public JungleTreeData(Vector3i position) : base(position)
		{
		}

		public void Init()
		{
			// Range with ints excludes the upper bound, so height is 10 to 18.
			height = UnityEngine.Random.Range(10, 19);
			// Branch steps fall in 3 to height - 3, e.g. 3 to 7 for height 10, so they always land
			// on trunk layers; h1 and h2 may be equal, which gives a single branch at that step.
			h1 = UnityEngine.Random.Range(3, height - 2);
			h2 = UnityEngine.Random.Range(3, height - 2);
		}

		/// <summary>
		/// Builds a plant around this existing data, so the rolled sizes are kept rather than
		/// rolled again.
		/// </summary>
		public override GrowingPlant Create()
		{
			return new JungleTreePlant(this);
		}
	};
	public JungleTreeData data;

	public JungleTreePlant(JungleTreeData data) : base(data)
	{
		this.data = data;
	}

	/// <summary>
	/// Used for a freshly placed tree: the new data starts with no sizes, so Init must run here
	/// before any Grow step reads height, h1 or h2.
	/// </summary>
	public JungleTreePlant(Vector3i position) : base(new JungleTreeData(position))
	{
		data = ro as JungleTreeData;
		data.Init();
	}

	/// <summary>
	/// The three block instances are created once per plant and reused by every write into the
	/// delta.
	/// </summary>
	protected override void Init()
	{
		growEvery = 20f;
		bark = GetBarkBlock();
		leaves = GetLeavesBlock ();
		batSpawner = GetBatSpawner();
	}

	protected override void Grow(int step, Dictionary<Vector3i, Block> delta)
	{
		int x = data.position.X;
		// y is the layer for this step, so step 0 is the layer at the plant position.
		int y = data.position.Y + step;
		int z = data.position.Z;

		if (step < data.height)
		{
			GenerateBase(x, y, z, delta);
			//at the chosen heights, generate a branch with a small cannopy
			if (step == data.h1 || step == data.h2)
			{
				// Picks one of four branch directions uniformly, since the int Range excludes 4.
				switch (UnityEngine.Random.Range(0, 4))
				{
					case 0: GenerateEastStick(x, y, z, delta); break;
					case 1: GenerateSouthStick(x, y, z, delta); break;
					case 2: GenerateWestStick(x, y, z, delta); break;
					case 3: GenerateNorthStick(x, y, z, delta); break;
				}
			}
		}

		//generate cheeky bit on tip
		else if (step == data.height)
		{
			// The bark ring lies on the layer directly above the last trunk layer (step height -
			// 1).
			switch (UnityEngine.Random.Range(0, 4))
			{
				case 0: GenerateEastCroneStick(x, y, z, delta); break;
				case 1: GenerateSouthCroneStick(x, y, z, delta); break;
				case 2: GenerateWestCroneStick(x, y, z, delta); break;
				case 3: GenerateNorthCroneStick(x, y, z, delta); break;
			}
		}

		//generate top
		else
		{
			// Reached first at step height + 1; the canopy's lowest layer (j = -1) is the layer of
			// the bark ring laid in the previous step.
			GenerateCannopy(x, y, z, delta, largeCannopyHzRadius, largeCannopyVtRadius);
			Stop();
		}
	}

	private void GenerateBase(int x, int y, int z, Dictionary<Vector3i, Block> delta)
	{
		// The trunk is two by two, covering x..x+1 and z..z+1 on this layer.
		delta[new Vector3i(x    , y, z    )] = bark;
		delta[new Vector3i(x + 1, y, z    )] = bark;
		delta[new Vector3i(x    , y, z + 1)] = bark;
		delta[new Vector3i(x + 1, y, z + 1)] = bark;
	}

	/// <summary>
	/// Each branch runs three blocks outward from the trunk's edge on this layer, rises one block
	/// at its end, and centres a small canopy on that raised block; the bark is written first so
	/// the canopy's ContainsKey check leaves it in place.
	/// </summary>
	private void GenerateEastStick(int x, int y, int z, Dictionary<Vector3i, Block> delta)
	{
		delta[new Vector3i(x + 2, y    , z)] = bark;
		delta[new Vector3i(x + 3, y    , z)] = bark;
		delta[new Vector3i(x + 4, y    , z)] = bark;
		delta[new Vector3i(x + 4, y + 1, z)] = bark;

		GenerateCannopy(x + 4, y + 1, z, delta, cannopyHzRadius, cannopyVtRadius);
	}

	private void GenerateSouthStick(int x, int y, int z, Dictionary<Vector3i, Block> delta)
	{
		delta[new Vector3i(x, y,     z - 1)] = bark;
		delta[new Vector3i(x, y,     z - 2)] = bark;
		delta[new Vector3i(x, y,     z - 3)] = bark;
		delta[new Vector3i(x, y + 1, z - 3)] = bark;

		GenerateCannopy(x, y + 1, z - 3, delta, cannopyHzRadius, cannopyVtRadius);
	}

	private void GenerateWestStick(int x, int y, int z, Dictionary<Vector3i, Block> delta)
	{
		delta[new Vector3i(x - 1, y,     z + 1)] = bark;
		delta[new Vector3i(x - 2, y,     z + 1)] = bark;
		delta[new Vector3i(x - 3, y,     z + 1)] = bark;
		delta[new Vector3i(x - 3, y + 1, z + 1)] = bark;

		GenerateCannopy(x - 3, y + 1, z + 1, delta, cannopyHzRadius, cannopyVtRadius);
	}

	/// <summary>
	/// South and West start just past the trunk's low edges (z - 1, x - 1) while East and North
	/// start past its high edges, hence the +2 offsets there.
	/// </summary>
	private void GenerateNorthStick(int x, int y, int z, Dictionary<Vector3i, Block> delta)
	{
		delta[new Vector3i(x + 1, y,     z + 2)] = bark;
		delta[new Vector3i(x + 1, y,     z + 3)] = bark;
		delta[new Vector3i(x + 1, y,     z + 4)] = bark;
		delta[new Vector3i(x + 1, y + 1, z + 4)] = bark;

		GenerateCannopy(x + 1, y + 1, z + 4, delta, cannopyHzRadius, cannopyVtRadius);
	}

	/// <summary>
	/// "Generates" a cannopy around the given block, going outwards from it.
	/// </summary>
	/// <param name="cx">X of the center.</param>
	/// <param name="cy">Y of the center.</param>
	/// <param name="cz">Z of the center.</param>
	/// <param name="horizontalRadius">Horizontal radius.</param>
	/// <param name="verticalRadius">Vertical radius.</param>
	private void GenerateCannopy(int cx, int cy, int cz, Dictionary<Vector3i, Block> delta, int horizontalRadius, int verticalRadius)
	{
		//cut off corners of the square by drawing circles
		var radiusSq = horizontalRadius * horizontalRadius;
		// j runs from one layer below the centre to verticalRadius above it, so a canopy is
		// verticalRadius + 2 layers tall.
		for (int i = -horizontalRadius; i <= horizontalRadius; i++)
		{
			for (int j = -1; j <= verticalRadius; j++)
			{
				// A cell is kept only while i*i + k*k < radiusSq - (j + 1); with radius 4 the
				// bound is 16 on the bottom layer and 13 at j = 2, so a cell at i = 3, k = 2 (sum
				// 13) appears on the lower layers but not on the top one.
				for (int k = -horizontalRadius; k <= horizontalRadius; k++)
				{
					//stop if horizontal distance is bigger than radius
					//NOTE: this will make the "cannopy" slowly slim towards the top
					if (i * i + k * k >= radiusSq - (j + 1)) continue;

					//get position and skip it if it already has been registered
					var pos = new Vector3i(cx + i, cy + j, cz + k);
					// Cells already written in this delta, such as branch bark or an overlapping
					// earlier canopy, are not overwritten.
					if (delta.ContainsKey(pos)) continue;

					//don't place leaves when block is solid (and replace air with leaves)
					if (MasterDatabase.instance.world[pos].IsSolid) continue;

					//use perlin noise to get a chunk :D
					var perlinValue = perlin.Noise(pos.X * 0.3f, pos.Y * 0.3f, pos.Z * 0.3f);
					// Noise is sampled at the cell's world coordinates scaled by 0.3; only
					// positive values get a block, and values above 0.8 get batSpawner instead of
					// leaves.
					if (perlinValue > 0f)
					{
						delta[pos] = perlinValue > 0.8f ? batSpawner : leaves;
					}
				}
			}
		}
	}

	/// <summary>
	/// Eleven bark blocks scattered around the trunk top on this one layer; the four variants
	/// differ only in layout, and none place anything above this layer.
	/// </summary>
	private void GenerateEastCroneStick(int x, int y, int z, Dictionary<Vector3i, Block> delta)
	{
		delta[new Vector3i(x, y    , z - 2)] = bark;
		delta[new Vector3i(x + 1, y    , z - 2)] = bark;
		delta[new Vector3i(x + 2, y    , z - 1)] = bark;
		delta[new Vector3i(x + 2, y    , z + 1)] = bark;
		delta[new Vector3i(x + 3, y    , z + 1)] = bark;
		delta[new Vector3i(x + 4, y    , z + 2)] = bark;
		delta[new Vector3i(x - 1, y    , z + 1)] = bark;
		delta[new Vector3i(x - 2, y    , z    )] = bark;
		delta[new Vector3i(x    , y    , z + 2)] = bark;
		delta[new Vector3i(x - 1, y    , z + 3)] = bark;
		delta[new Vector3i(x + 1, y    , z + 3)] = bark;
	}

	private void GenerateSouthCroneStick(int x, int y, int z, Dictionary<Vector3i, Block> delta)
	{
		delta[new Vector3i(x + 1, y, z - 1)] = bark;
		delta[new Vector3i(x + 1, y, z - 2)] = bark;
		delta[new Vector3i(x + 2, y, z - 3)] = bark;
		delta[new Vector3i(x + 2, y, z + 1)] = bark;
		delta[new Vector3i(x + 3, y, z    )] = bark;
		delta[new Vector3i(x + 3, y, z + 2)] = bark;
		delta[new Vector3i(x - 1, y, z - 1)] = bark;
		delta[new Vector3i(x - 2, y, z    )] = bark;
		delta[new Vector3i(x - 2, y, z + 1)] = bark;
		delta[new Vector3i(x    , y, z + 3)] = bark;
		delta[new Vector3i(x + 1, y, z + 2)] = bark;
	}

	private void GenerateWestCroneStick(int x, int y, int z, Dictionary<Vector3i, Block> delta)
	{
		delta[new Vector3i(x, y, z - 2)] = bark;
		delta[new Vector3i(x + 1, y, z - 1)] = bark;
		delta[new Vector3i(x + 2, y, z - 2)] = bark;
		delta[new Vector3i(x + 2, y, z    )] = bark;
		delta[new Vector3i(x + 3, y, z + 1)] = bark;
		delta[new Vector3i(x - 1, y, z)] = bark;
		delta[new Vector3i(x - 2, y, z)] = bark;
		delta[new Vector3i(x - 3, y, z - 1)] = bark;
		delta[new Vector3i(x - 1, y, z + 2)] = bark;
		delta[new Vector3i(x    , y, z + 3)] = bark;
		delta[new Vector3i(x + 1, y, z + 3)] = bark;
	}

	private void GenerateNorthCroneStick(int x, int y, int z, Dictionary<Vector3i, Block> delta)
	{
		delta[new Vector3i(x    , y, z - 1)] = bark;
		delta[new Vector3i(x + 1, y, z - 2)] = bark;
		delta[new Vector3i(x + 3, y, z    )] = bark;
		delta[new Vector3i(x + 3, y, z + 1)] = bark;
		delta[new Vector3i(x + 2, y, z + 2)] = bark;
		delta[new Vector3i(x - 1, y, z    )] = bark;
		delta[new Vector3i(x - 2, y, z - 1)] = bark;
		delta[new Vector3i(x - 2, y, z + 1)] = bark;
		delta[new Vector3i(x    , y, z + 2)] = bark;
		delta[new Vector3i(x    , y, z + 3)] = bark;
		delta[new Vector3i(x - 1, y, z + 4)] = bark;
	}

	/// <summary>
	/// If constructing the Bark block throws, a BlockTypes.None block is returned instead, so the
	/// exception is not passed on to Init; the two getters below follow the same pattern.
	/// </summary>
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
			return new Blocksters.Terrain.chunk.Block(Blocksters.Terrain.chunk.BlockTypes.JungleLeaves);
		}
		catch
		{
			return new Blocksters.Terrain.chunk.Block(Blocksters.Terrain.chunk.BlockTypes.None);
		}
	}

	protected Blocksters.Terrain.chunk.Block GetBatSpawner()
	{
		try
		{
			return new Blocksters.Terrain.chunk.Block(Blocksters.Terrain.chunk.BlockTypes.JungleFlower);
		}
		catch
		{
			return new Blocksters.Terrain.chunk.Block(Blocksters.Terrain.chunk.BlockTypes.None);
		}
	}
}

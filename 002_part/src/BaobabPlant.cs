/*
 * Grows a baobab tree one horizontal layer per growth step by writing block assignments into a
 * position-keyed delta dictionary. BaobabData holds the serializable per-tree state: the base
 * position, a random trunk height and a 0/1 tall variant. Create rebuilds a plant from that state
 * without re-rolling it. Init caches the bark, leaf and spawner blocks that Grow later writes.
 * Grow maps each step to a layer: steps 0 to height-1 form the trunk, with a solid disk at the
 * bottom and top and a hollow ring between; the next three steps form a canopy that narrows
 * upward, and the last of them calls Stop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random=UnityEngine.Random;

/// <summary>
/// A tree whose data came from BaobabData.Init takes height+3 steps: 6 to 11 trunk layers plus 3
/// canopy layers, so 9 to 14 layers in all, each written at its own y.
/// </summary>
public class BaobabPlant
	:
	GrowingPlant
{
	/// <summary>
	/// Written to every trunk cell. It is filled by Init, so Init must have run before the first
	/// Grow or the trunk helpers write an unset value.
	/// </summary>
	private Blocksters.Terrain.chunk.Block bark;
	/// <summary>
	/// Written to every canopy cell of the three leaf layers; filled by Init like bark.
	/// </summary>
	private Blocksters.Terrain.chunk.Block leaves;

	/// <summary>
	/// Placed exactly once per tree, during the top solid trunk step, inside the hollow part of the
	/// trunk.
	/// </summary>
	private	Blocksters.Terrain.chunk.Block batSpawner;

	/// <summary>
	/// The same object handed to the base constructor, kept typed as BaobabData so Grow can read
	/// height, tall and position without casting.
	/// </summary>
	public	BaobabData	data;

	/// <summary>
	/// Rebuilds a plant from existing data, as Create does. It does not call data.Init, so a saved
	/// height and tall are kept rather than rolled again.
	/// </summary>
	public	BaobabPlant(BaobabData data)
		:
		base(data)
	{
		this.data		= data;
	}

	/// <summary>
	/// Starts a new tree at position. The fresh BaobabData is built inline for the base
	/// constructor, so it is recovered through the base member on the next line instead of from a
	/// local.
	/// </summary>
	public BaobabPlant(Blocksters.MathLib.Vector3i position)
		:
		base(new BaobabData(position))
	{
		data = ro as BaobabData;
		// This is BaobabData.Init, which rolls height and tall, not the plant's own Init override
		// below.
		data.Init();
	}

	/// <summary>
	/// Sets the inherited growEvery to 25 and caches the three blocks that Grow writes.
	/// </summary>
	protected override void Init()
	{
		growEvery = 25;
		bark = GetBarkBlock();
		leaves = GetLeavesBlock();
		batSpawner	= GetBatSpawner();
	}

	/// <summary>
	/// Step is the layer index above the root, and y is position.Y+step, so each call writes
	/// exactly one horizontal layer. For example, with height 8, steps 0 and 7 are solid disks and
	/// 1 to 6 are hollow rings. Step 8 is the lower leaves, 9 the centre leaves, and 10 the top
	/// leaves, followed by Stop.
	/// </summary>
	protected override void Grow(int step, Dictionary<Blocksters.MathLib.Vector3i, Blocksters.Terrain.chunk.Block> delta)
	{
		int x = data.position.X;
		int y = data.position.Y + step;
		int z = data.position.Z;

		// Trunk layers. The first and last are solid so the hollow rings between them are capped
		// at both ends.
		if (step < data.height) {
			if(step==0)
			{
				// tall 0 selects the wider profile: a disk of scan radius 4 with squared-distance
				// limit 21 (69 cells) and a ring of 3/12. tall 1 uses 3/14 (45 cells) and 2/7.
				if(data.tall==0)
				{
					GenerateTrunk( x , y,  z , delta, 4, 21);
				}
				else
				{
					GenerateTrunk( x , y,  z , delta, 3, 14);
				}
			}
			else if(step==data.height-1)
			{
				if(data.tall==0)
				{
					GenerateTrunk( x , y, z , delta, 4, 21);
				}
				else
				{
					GenerateTrunk( x , y, z , delta, 3, 14);
				}

				// Here y is position.Y+height-1, so y-height+2 is position.Y+1, the first hollow
				// layer. The spawner lands at the ring's centre, which the hollow helper never
				// fills. Because Init rolls height of at least 6, step 1 is always a hollow step,
				// so a solid disk is never overwritten.
				delta [new Blocksters.MathLib.Vector3i(x,y-data.height+2,z)] = batSpawner;
			}
			else
			{
				if(data.tall==0)
				{
					// With 3/12 the ring keeps squared distances 8 to 10, giving 16 cells such as
					// (2,2), (3,0) and (3,1). With 2/7 it keeps 4 and 5, giving 12 cells such as
					// (2,0) and (2,1).
					GenerateHollowTrunk( x , y, z , delta, 3, 12);
				}
				else
				{
					GenerateHollowTrunk( x , y, z , delta, 2, 7);
				}
			}
		}
		else if (step == data.height) {
			GenerateLowerLeavesLayer(x, y, z, delta);
		} 
		else if (step == data.height+1) {
			GenerateCenterLeavesLayer(x, y, z, delta);
		} 
		else {
			GenerateTopLeavesLayer(x, y, z, delta);
			Stop();
		}		
	}

	/// <summary>
	/// Scans the square from -radius to radius on both axes and keeps cells whose i²+j² is strictly
	/// below radius2. The radius only bounds the scan, so it must reach the largest |i| with i²
	/// below radius2, or the disk is clipped to the square. With 4 and 21: (4,2) gives 20 and is
	/// kept, (3,3) gives 18 and is kept, and (4,3) gives 25 and is dropped.
	/// </summary>
	void GenerateTrunk(int x, int y, int z, Dictionary<Blocksters.MathLib.Vector3i, Blocksters.Terrain.chunk.Block> delta, int radius, int radius2)
	{
		for(int i=-radius;i<=radius;i++)
		{
			for(int j=-radius;j<=radius;j++)
			{
				// With y set to 0 this is i²+j² as a float, which is exact for these small
				// integers.
				float distanceSqr = new Vector3(i, 0, j).sqrMagnitude;
				if(distanceSqr<radius2)
				{
					// Keys are world positions, so a later write to the same key replaces an
					// earlier one.
					delta [new Blocksters.MathLib.Vector3i( i+x, y, j+z)] = bark;
				}
			}
		}
	}

	/// <summary>
	/// Keeps only the band radius2-5 &lt; i²+j² &lt; radius2. The centre (distance 0) therefore
	/// stays empty whenever radius2 is at least 5, which is the gap the spawner uses.
	/// </summary>
	void GenerateHollowTrunk(int x, int y, int z, Dictionary<Blocksters.MathLib.Vector3i, Blocksters.Terrain.chunk.Block> delta, int radius, int radius2)
	{
		for(int i=-radius;i<=radius;i++)
		{
			for(int j=-radius;j<=radius;j++)
			{
				float distanceSqr = new Vector3(i, 0, j).sqrMagnitude;
				// Both bounds are strict. For 2/7, (1,1) gives 2, which is not above 2, so it is
				// dropped and the ring stays one cell thick.
				if(distanceSqr<radius2 && distanceSqr>radius2-5)
				{
					delta [new Blocksters.MathLib.Vector3i( i+x, y, j+z)] = bark;
				}
			}
		}
	}

	/// <summary>
	/// A hard-coded cross-section listed as explicit coordinates. It spans x-6 to x+7 and z-7 to
	/// z+8 around the trunk centre and is not symmetric, so reshaping it means editing these
	/// entries directly. A repeated coordinate would only overwrite the same leaves value.
	/// </summary>
	void GenerateLowerLeavesLayer(int x, int y, int z, Dictionary<Blocksters.MathLib.Vector3i, Blocksters.Terrain.chunk.Block> delta) 
	{
		// The centre column and the axis arms come first; the runs below are grouped by z offset,
		// each starting one cell off the x axis.
		delta [new Blocksters.MathLib.Vector3i(x,y,z)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z-1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z-2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z-3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z-4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z-5)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z-6)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z-7)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z+1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z+2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z+3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z+4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z+5)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z+6)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z+7)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z+8)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+1,y,z)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+3,y,z)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+4,y,z)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+5,y,z)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+6,y,z)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+7,y,z)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x+1,y,z+1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z+1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+3,y,z+1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+4,y,z+1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+5,y,z+1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+6,y,z+1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+7,y,z+1)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x+1,y,z+2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z+2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+3,y,z+2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+4,y,z+2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+5,y,z+2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+6,y,z+2)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x+1,y,z+3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z+3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+3,y,z+3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+4,y,z+3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+5,y,z+3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+6,y,z+3)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x+1,y,z+4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z+4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+3,y,z+4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+4,y,z+4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+5,y,z+4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+6,y,z+4)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x+1,y,z+5)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z+5)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+3,y,z+5)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+4,y,z+5)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+5,y,z+5)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x+1,y,z+6)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z+6)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+3,y,z+6)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+4,y,z+6)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x+1,y,z+7)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z+7)] = leaves;

		// From here the runs extend toward negative x for positive z offsets; the longest reach
		// x-6 at z, z+2 and z+4.
		delta [new Blocksters.MathLib.Vector3i(x-1,y,z)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-3,y,z)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-4,y,z)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-5,y,z)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-6,y,z)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z+1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z+1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-3,y,z+1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-4,y,z+1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-5,y,z+1)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z+2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z+2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-3,y,z+2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-4,y,z+2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-5,y,z+2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-6,y,z+2)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z+3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z+3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-3,y,z+3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-4,y,z+3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-5,y,z+3)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z+4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z+4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-3,y,z+4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-4,y,z+4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-5,y,z+4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-6,y,z+4)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z+5)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z+5)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-3,y,z+5)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-4,y,z+5)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-5,y,z+5)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z+6)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z+6)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-3,y,z+6)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-4,y,z+6)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z+7)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z+7)] = leaves;


		// Positive x with negative z. These rows end at x+7 on z-1 and shrink to two cells at z-7.
		delta [new Blocksters.MathLib.Vector3i(x+1,y,z-1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z-1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+3,y,z-1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+4,y,z-1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+5,y,z-1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+6,y,z-1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+7,y,z-1)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x+1,y,z-2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z-2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+3,y,z-2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+4,y,z-2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+5,y,z-2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+6,y,z-2)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x+1,y,z-3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z-3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+3,y,z-3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+4,y,z-3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+5,y,z-3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+6,y,z-3)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x+1,y,z-4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z-4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+3,y,z-4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+4,y,z-4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+5,y,z-4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+6,y,z-4)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x+1,y,z-5)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z-5)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+3,y,z-5)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+4,y,z-5)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+5,y,z-5)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x+1,y,z-6)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z-6)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+3,y,z-6)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+4,y,z-6)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x+1,y,z-7)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z-7)] = leaves;


		// The negative-x, negative-z quadrant is the sparsest part of this layer, reaching x-6
		// only at z-4.
		delta [new Blocksters.MathLib.Vector3i(x-1,y,z-1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z-1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-3,y,z-1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-4,y,z-1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-5,y,z-1)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z-2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z-2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-3,y,z-2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-4,y,z-2)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z-3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z-3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-3,y,z-3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-4,y,z-3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-5,y,z-3)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z-4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z-4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-3,y,z-4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-4,y,z-4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-5,y,z-4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-6,y,z-4)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z-5)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z-5)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-3,y,z-5)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-4,y,z-5)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-5,y,z-5)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z-6)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z-6)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-3,y,z-6)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-4,y,z-6)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z-7)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z-7)] = leaves;
	}

	/// <summary>
	/// The middle canopy layer is narrower than the one below, spanning x-4 to x+5 and z-6 to z+6,
	/// and is also hand-listed and asymmetric.
	/// </summary>
	void GenerateCenterLeavesLayer(int x, int y, int z, Dictionary<Blocksters.MathLib.Vector3i, Blocksters.Terrain.chunk.Block> delta) 
	{
		delta [new Blocksters.MathLib.Vector3i(x,y,z)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z-1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z-2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z-3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z-4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z-5)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z+1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z+2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z+3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z+4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z+5)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+1,y,z)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+3,y,z)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+4,y,z)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+5,y,z)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x+1,y,z+1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z+1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+3,y,z+1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+4,y,z+1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+5,y,z+1)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x+1,y,z+2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z+2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+3,y,z+2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+4,y,z+2)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x+1,y,z+3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z+3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+3,y,z+3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+4,y,z+3)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x+1,y,z+4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z+4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+3,y,z+4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+4,y,z+4)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x+1,y,z+5)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z+5)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+3,y,z+5)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x+1,y,z+6)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z+6)] = leaves;

		// On the negative-x side the rows alternate between three and four cells, so the edge is
		// jagged rather than a smooth arc.
		delta [new Blocksters.MathLib.Vector3i(x-1,y,z)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-3,y,z)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-4,y,z)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z+1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z+1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-3,y,z+1)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z+2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z+2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-3,y,z+2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-4,y,z+2)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z+3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z+3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-3,y,z+3)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z+4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z+4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-3,y,z+4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-4,y,z+4)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z+5)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z+5)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-3,y,z+5)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z+6)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z+6)] = leaves;


		delta [new Blocksters.MathLib.Vector3i(x+1,y,z-1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z-1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+3,y,z-1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+4,y,z-1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+5,y,z-1)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x+1,y,z-2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z-2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+3,y,z-2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+4,y,z-2)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x+1,y,z-3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z-3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+3,y,z-3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+4,y,z-3)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x+1,y,z-4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z-4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+3,y,z-4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+4,y,z-4)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x+1,y,z-5)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z-5)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+3,y,z-5)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z-1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z-1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-3,y,z-1)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z-2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z-2)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z-3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z-3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-3,y,z-3)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z-4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z-4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-3,y,z-4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-4,y,z-4)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z-5)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z-5)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-3,y,z-5)] = leaves;

		// These two cells extend the negative-z side to z-6, one row beyond the quadrant groups
		// above.
		delta [new Blocksters.MathLib.Vector3i(x,y,z-6)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-1,y,z-6)] = leaves;
	}

	/// <summary>
	/// The top layer, written on the final step, spans x-2 to x+3 and z-4 to z+4, with some rows
	/// reduced to a single cell.
	/// </summary>
	void GenerateTopLeavesLayer(int x, int y, int z, Dictionary<Blocksters.MathLib.Vector3i, Blocksters.Terrain.chunk.Block> delta) 
	{
		delta [new Blocksters.MathLib.Vector3i(x,y,z)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z-1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z-2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z-3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z+1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z+2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x,y,z+3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+1,y,z)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+3,y,z)] = leaves;


		delta [new Blocksters.MathLib.Vector3i(x+1,y,z+1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z+1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+3,y,z+1)] = leaves;


		delta [new Blocksters.MathLib.Vector3i(x+1,y,z+2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z+2)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x+1,y,z+3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z+3)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x+1,y,z+4)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z+1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z+1)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z+2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z+2)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z+3)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z+4)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x+1,y,z-1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z-1)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+3,y,z-1)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x+1,y,z-2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z-2)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x+1,y,z-3)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x+2,y,z-3)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x+1,y,z-4)] = leaves;


		// The negative-x, negative-z corner is reduced to a few scattered cells, thinning the
		// crown's top edge.
		delta [new Blocksters.MathLib.Vector3i(x-1,y,z-1)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z-2)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z-2)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z-3)] = leaves;

		delta [new Blocksters.MathLib.Vector3i(x-1,y,z-4)] = leaves;
		delta [new Blocksters.MathLib.Vector3i(x-2,y,z-4)] = leaves;
	}


	/// <summary>
	/// If constructing the bark block throws, a block of type None is returned instead, so Init
	/// still completes and Grow writes that block rather than failing.
	/// </summary>
	protected Blocksters.Terrain.chunk.Block GetBarkBlock()
	{
		try{
			return new Blocksters.Terrain.chunk.Block(Blocksters.Terrain.chunk.BlockTypes.Bark);
		}
		catch{
			return new Blocksters.Terrain.chunk.Block(Blocksters.Terrain.chunk.BlockTypes.None);
		}
	}

	/// <summary>
	/// Same fallback pattern as GetBarkBlock, for the leaf block.
	/// </summary>
	protected Blocksters.Terrain.chunk.Block GetLeavesBlock()
	{
		try{
			return new Blocksters.Terrain.chunk.Block(Blocksters.Terrain.chunk.BlockTypes.BaobabLeaves);
		}
		catch{
			return new Blocksters.Terrain.chunk.Block(Blocksters.Terrain.chunk.BlockTypes.None);
		}
	}

	/// <summary>
	/// Uses the two-argument constructor, pairing the DesertBirdSpawner block type with the
	/// BlackBirdSpawner mob type, and falls back to a None block if that throws.
	/// </summary>
	protected Blocksters.Terrain.chunk.Block GetBatSpawner()
	{
		try{
			return new Blocksters.Terrain.chunk.Block(Blocksters.Terrain.chunk.BlockTypes.DesertBirdSpawner,Blocksters.Terrain.chunk.MOBTypes.BlackBirdSpawner);
		}
		catch{
			return new Blocksters.Terrain.chunk.Block(Blocksters.Terrain.chunk.BlockTypes.None);
		}
	}




	/// <summary>
	/// Marked Serializable so standard serializers can include height and tall, which are public
	/// int fields, along with the base state.
	/// </summary>
	[Serializable]
	public class	BaobabData
		:
		PlantData
	{		
		/// <summary>
		/// Number of trunk layers. The canopy occupies steps height to height+2.
		/// </summary>
		public	int	height;
		/// <summary>
		/// Selects the trunk profile: 0 gives the wider disk and ring, and any other value gives
		/// the narrower pair.
		/// </summary>
		public	int tall;


		/// <summary>
		/// Leaves height and tall at 0 until Init is called. With height 0, Grow would write no
		/// trunk and would start with the lower leaves at step 0.
		/// </summary>
		public BaobabData(Blocksters.MathLib.Vector3i position)
			:
			base(position)
		{
		}

		/// <summary>
		/// Called once, by the position constructor of BaobabPlant, so a tree's shape is rolled
		/// only when it is first created.
		/// </summary>
		public void Init()
		{
			// UnityEngine's integer Random.Range excludes the upper bound, so height is 6 to 11.
			height	= Random.Range(6, 12);
			// The exclusive upper bound makes tall either 0 or 1.
			tall	= Random.Range(0, 2);
		}

		/// <summary>
		/// Uses the data-taking constructor, so a restored plant keeps this object's height and
		/// tall instead of rolling new ones.
		/// </summary>
		public override GrowingPlant Create()
		{
			return new BaobabPlant(this);
		}
	}
}

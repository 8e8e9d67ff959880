/*
 * Grows a birch one layer per growth step: a bark trunk rising from the stored position, a
 * plus-shaped ring of leaves partway up, and then a full crown written in one final step that also
 * ends growth. BirchData holds the serializable state, including a random trunk height, and Create
 * rebuilds a plant from saved data. The GrowingPlant base calls Init from its constructor, then
 * calls Grow once per step with an empty delta dictionary. Grow fills that dictionary with
 * position-to-block entries for the base to write into the world. Because delta is a dictionary, a
 * later write to the same position replaces an earlier one.
 */
using System;
using System.Collections.Generic;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using UnityEngine;

public class BirchPlant : GrowingPlant {

	[Serializable]
	public class BirchData : PlantData {

		/// <summary>
		/// Trunk height is 4 to 7, because Random.Range's integer upper bound is exclusive. It sets
		/// the step of the leaf ring, and height plus four is the crown step.
		/// </summary>
		public int height;
		public BirchData (Vector3i position) : base(position) {}

		/// <summary>
		/// Only the position constructor calls this, so a plant rebuilt from saved data keeps its
		/// stored height instead of rolling a new one.
		/// </summary>
		public void Init () {
			height = UnityEngine.Random.Range(4, 8);
		}

		public override GrowingPlant Create () {
			return new BirchPlant(this);
		}
	}

	private Block bark;
	private Block leaves;

	public BirchData data;

	/// <summary>
	/// Create uses this constructor when restoring saved state. The base constructor has already
	/// run Init before data is assigned here.
	/// </summary>
	public BirchPlant (BirchData data) : base(data) {
		this.data = data;
	}

	/// <summary>
	/// New-plant path: the base stores the fresh BirchData in ro, which is cast back here so the
	/// height can be rolled.
	/// </summary>
	public BirchPlant (Vector3i position) : base(new BirchData(position)) {
		data = ro as BirchData;
		data.Init();
	}

	/// <summary>
	/// This runs from the base constructor, before either constructor body sets data, so it must
	/// not read data. A step fires every 20 seconds.
	/// </summary>
	override protected void Init () {
		this.growEvery = 20.0f;
		bark = GetBarkBlock();
		leaves = GetLeavesBlock();
	}

	override protected void Grow (int step, Dictionary<Vector3i, Block> delta) {

		// Each step works one block higher: y is the stored Y plus the step number.
		int x = data.position.X;
		int y = data.position.Y + step;
		int z = data.position.Z;

		// Bark goes in for steps 0 through height+3, so with height 6 the trunk spans Y to Y+9.
		// The crown step itself gets no bark.
		if (step < data.height + 4) {
			delta[new Vector3i(x, y, z)] = bark;
		}

		// At the ring step, four leaves surround the bark block placed at the same y in this
		// delta.
		if (step == data.height) {
			delta[new Vector3i(x, y, z + 1)] = leaves;
			delta[new Vector3i(x + 1, y, z)] = leaves;
			delta[new Vector3i(x, y, z - 1)] = leaves;
			delta[new Vector3i(x - 1, y, z)] = leaves;
		}

		else if (step == data.height + 4) {
			// Crown step, height+4 (Y+10 for height 6). Layers are written relative to this top y,
			// from y-3 up to y+2, followed by hanging strands reaching down to y-7. The y-3 layer
			// leaves the trunk's centre column uncovered.
			delta[new Vector3i(x + 2, y - 3, z)] = leaves;
			delta[new Vector3i(x - 2, y - 3, z)] = leaves;
			delta[new Vector3i(x, y - 3, z - 2)] = leaves;
			delta[new Vector3i(x, y - 3, z + 2)] = leaves;
			delta[new Vector3i(x, y - 3, z + 1)] = leaves;
			delta[new Vector3i(x + 1, y - 3, z)] = leaves;
			delta[new Vector3i(x, y - 3, z - 1)] = leaves;
			delta[new Vector3i(x - 1, y - 3, z)] = leaves;
			delta[new Vector3i(x + 1, y - 3, z + 1)] = leaves;
			delta[new Vector3i(x - 1, y - 3, z - 1)] = leaves;
			delta[new Vector3i(x + 1, y - 3, z - 1)] = leaves;
			delta[new Vector3i(x - 1, y - 3, z + 1)] = leaves;

			// Layers y-2 and y-1 share one outline: a 3x3 square, tips two and three blocks out on
			// each axis, and eight one-by-two offsets between them.
			delta[new Vector3i(x, y - 2, z + 1)] = leaves;
			delta[new Vector3i(x + 1, y - 2, z)] = leaves;
			delta[new Vector3i(x, y - 2, z - 1)] = leaves;
			delta[new Vector3i(x - 1, y - 2, z)] = leaves;
			delta[new Vector3i(x + 1, y - 2, z + 1)] = leaves;
			delta[new Vector3i(x - 1, y - 2, z - 1)] = leaves;
			delta[new Vector3i(x + 1, y - 2, z - 1)] = leaves;
			delta[new Vector3i(x - 1, y - 2, z + 1)] = leaves;
			delta[new Vector3i(x + 2, y - 2, z)] = leaves;
			delta[new Vector3i(x - 2, y - 2, z)] = leaves;
			delta[new Vector3i(x, y - 2, z + 2)] = leaves;
			delta[new Vector3i(x, y - 2, z - 2)] = leaves;
			delta[new Vector3i(x + 3, y - 2, z)] = leaves;
			delta[new Vector3i(x - 3, y - 2, z)] = leaves;
			delta[new Vector3i(x, y - 2, z + 3)] = leaves;
			delta[new Vector3i(x, y - 2, z - 3)] = leaves;
			delta[new Vector3i(x + 1, y - 2, z + 2)] = leaves;
			delta[new Vector3i(x + 2, y - 2, z + 1)] = leaves;
			delta[new Vector3i(x + 2, y - 2, z - 1)] = leaves;
			delta[new Vector3i(x - 1, y - 2, z + 2)] = leaves;
			delta[new Vector3i(x - 1, y - 2, z - 2)] = leaves;
			delta[new Vector3i(x - 2, y - 2, z - 1)] = leaves;
			delta[new Vector3i(x - 2, y - 2, z + 1)] = leaves;
			delta[new Vector3i(x + 1, y - 2, z - 2)] = leaves;

			delta[new Vector3i(x, y - 1, z + 1)] = leaves;
			delta[new Vector3i(x + 1, y - 1, z)] = leaves;
			delta[new Vector3i(x, y - 1, z - 1)] = leaves;
			delta[new Vector3i(x - 1, y - 1, z)] = leaves;
			delta[new Vector3i(x + 1, y - 1, z + 1)] = leaves;
			delta[new Vector3i(x - 1, y - 1, z - 1)] = leaves;
			delta[new Vector3i(x + 1, y - 1, z - 1)] = leaves;
			delta[new Vector3i(x - 1, y - 1, z + 1)] = leaves;
			delta[new Vector3i(x + 2, y - 1, z)] = leaves;
			delta[new Vector3i(x - 2, y - 1, z)] = leaves;
			delta[new Vector3i(x, y - 1, z + 2)] = leaves;
			delta[new Vector3i(x, y - 1, z - 2)] = leaves;
			delta[new Vector3i(x + 3, y - 1, z)] = leaves;
			delta[new Vector3i(x - 3, y - 1, z)] = leaves;
			delta[new Vector3i(x, y - 1, z + 3)] = leaves;
			delta[new Vector3i(x, y - 1, z - 3)] = leaves;
			delta[new Vector3i(x + 1, y - 1, z + 2)] = leaves;
			delta[new Vector3i(x + 2, y - 1, z + 1)] = leaves;
			delta[new Vector3i(x + 2, y - 1, z - 1)] = leaves;
			delta[new Vector3i(x - 1, y - 1, z + 2)] = leaves;
			delta[new Vector3i(x - 1, y - 1, z - 2)] = leaves;
			delta[new Vector3i(x - 2, y - 1, z - 1)] = leaves;
			delta[new Vector3i(x - 2, y - 1, z + 1)] = leaves;
			delta[new Vector3i(x + 1, y - 1, z - 2)] = leaves;

			// The top of the column becomes leaves, since this step placed no bark.
			delta[new Vector3i(x, y, z)] = leaves;
			delta[new Vector3i(x, y, z + 1)] = leaves;
			delta[new Vector3i(x + 1, y, z)] = leaves;
			delta[new Vector3i(x, y, z - 1)] = leaves;
			delta[new Vector3i(x - 1, y, z)] = leaves;
			delta[new Vector3i(x + 1, y, z + 1)] = leaves;
			delta[new Vector3i(x - 1, y, z - 1)] = leaves;
			delta[new Vector3i(x + 1, y, z - 1)] = leaves;
			delta[new Vector3i(x - 1, y, z + 1)] = leaves;
			delta[new Vector3i(x + 2, y, z)] = leaves;
			delta[new Vector3i(x - 2, y, z)] = leaves;
			delta[new Vector3i(x, y, z + 2)] = leaves;
			delta[new Vector3i(x, y, z - 2)] = leaves;

			delta[new Vector3i(x, y + 1, z)] = leaves;
			delta[new Vector3i(x, y + 1, z + 1)] = leaves;
			delta[new Vector3i(x + 1, y + 1, z)] = leaves;
			delta[new Vector3i(x, y + 1, z - 1)] = leaves;
			delta[new Vector3i(x - 1, y + 1, z)] = leaves;

			delta[new Vector3i(x, y + 2, z)] = leaves;

			// Strands hang below the crown's outer tips; the longest runs down the -z side to y-7.
			delta[new Vector3i(x + 3, y - 3, z)] = leaves;
			delta[new Vector3i(x - 3, y - 3, z)] = leaves;
			delta[new Vector3i(x, y - 3, z + 3)] = leaves;
			delta[new Vector3i(x, y - 3, z - 3)] = leaves;
			delta[new Vector3i(x + 3, y - 4, z)] = leaves;
			delta[new Vector3i(x - 3, y - 4, z)] = leaves;
			delta[new Vector3i(x, y - 4, z + 3)] = leaves;
			delta[new Vector3i(x, y - 4, z + 4)] = leaves;
			delta[new Vector3i(x, y - 5, z + 4)] = leaves;
			delta[new Vector3i(x, y - 6, z + 4)] = leaves;
			delta[new Vector3i(x, y - 4, z - 3)] = leaves;

			delta[new Vector3i(x + 3, y - 5, z)] = leaves;
			delta[new Vector3i(x, y - 5, z - 3)] = leaves;

			delta[new Vector3i(x, y - 6, z - 3)] = leaves;

			delta[new Vector3i(x, y - 6, z - 4)] = leaves;
			delta[new Vector3i(x, y - 7, z - 4)] = leaves;

			// Growth ends here. This step's delta is still queued, because ActivateGrowth stores
			// it after Grow returns.
			this.Stop();

		}
	}

	/// <summary>
	/// If constructing the bark block throws, this returns a None block, so Init does not fail.
	/// </summary>
	protected Block GetBarkBlock () {
		try {
			return new Block(BlockTypes.BirchBark);
		}
		catch {
			return new Block(BlockTypes.None);
		}
	}
	
	/// <summary>
	/// Same None fallback as for bark, applied to the leaves block.
	/// </summary>
	protected Block GetLeavesBlock () {
		try {
			return new Block(BlockTypes.BirchLeaves);
		}
		catch {
			return new Block(BlockTypes.None);
		}
	}
}

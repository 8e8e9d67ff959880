/*
 * Grows a low bush. Step 0 places one leaves block at the stored position, and each later step
 * scatters a random layer of leaves and green blocks one block higher. JungleBushData rolls the
 * layer count, spread radius and blocks per layer once for a new plant; restored plants keep their
 * saved values. A step fires every 15 seconds, and growth stops after the layer at step height.
 */
using System;
using System.Collections.Generic;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using UnityEngine;

public class JungleBushPlant : GrowingPlant {

	[Serializable]
	public class JungleBushData : PlantData {

		public int height;
		public int radius;
		public int count;

		public JungleBushData (Vector3i position) : base(position) {}

		public void Init () {
			// height is 1 to 3 and radius is 2 or 3. A radius of 2 tries 10 blocks per layer, and
			// a radius of 3 tries 25.
			height = UnityEngine.Random.Range(1, 4);
			radius = UnityEngine.Random.Range(2, 4);
			count = radius == 2 ? 10 : 25;
		}

		public override GrowingPlant Create () {
			return new JungleBushPlant(this);
		}
	}

	private Block leaves;
	private Block green;

	public JungleBushData data;

	public JungleBushPlant (JungleBushData data) : base(data) {
		this.data = data;
	}

	public JungleBushPlant (Vector3i position) : base(new JungleBushData(position)) {
		data = ro as JungleBushData;
		data.Init();
	}

	override protected void Init () {
		this.growEvery = 15.0f;
		leaves = GetLeavesBlock();
		green = GetGreenBlock();
	}

	override protected void Grow (int step, Dictionary<Vector3i, Block> delta) {

		int x = data.position.X;
		int y = data.position.Y + step;
		int z = data.position.Z;

		if (step == 0) {
			delta[new Vector3i(x, y, z)] = leaves;
		}

		else if (step < data.height) {
			GenerateBush(x, y, z, delta);
		}

		else {
			// This is reached at step height. For example, with height 1 growth goes from the seed
			// block at step 0 straight to this final layer at step 1.
			GenerateBush(x, y, z, delta);
			this.Stop();
		}
	}

	private void GenerateBush (int x, int y, int z, Dictionary<Vector3i, Block> delta) {

		for (int i = 0; i < data.count; i++) {

			// A point inside a disc of the given radius, floored, gives offsets between -radius
			// and radius. Repeated offsets overwrite each other, so a layer can hold fewer than
			// count blocks.
			Vector2 randomness = UnityEngine.Random.insideUnitCircle * data.radius;
			int dx = Mathf.FloorToInt(randomness.x);
			int dz = Mathf.FloorToInt(randomness.y);
			
			// Range(0, 2) yields 0 or 1, giving an even split between leaves and green.
			Block block =
				UnityEngine.Random.Range(0, 2) == 0 ?
					leaves :
					green
				;

			delta[new Vector3i(x + dx, y, z + dz)] = block;
		}
	}

	protected Block GetLeavesBlock () {
		try {
			return new Block(BlockTypes.JungleBushLeaves);
		}
		catch (Exception) {
			return new Block(BlockTypes.None);
		}
	}

	protected Block GetGreenBlock () {
		try {
			return new Block(BlockTypes.JungleBushGreen);
		}
		catch (Exception) {
			return new Block(BlockTypes.None);
		}
	}
}

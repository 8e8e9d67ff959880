/*
 * Grows a cactus over six steps, one layer per step at the stored Y plus the step number, with
 * arms at fixed offsets along x and z. Step 5 places the top block and stops growth. CactusData
 * holds no random state, so new and restored cacti grow identically. A step fires every 25
 * seconds, and a None block stands in if the cactus block cannot be constructed.
 */
using System;
using System.Collections.Generic;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using UnityEngine;

public class CactusPlant : GrowingPlant {

	[Serializable]
	public class CactusData : PlantData {

		public CactusData (Vector3i position) : base(position) {}

		public override GrowingPlant Create () {
			return new CactusPlant(this);
		}
	}

	private Block cactus;

	public CactusData data;

	public CactusPlant (CactusData data) : base(data) {
		this.data = data;
	}

	public CactusPlant (Vector3i position) : base(new CactusData(position)) {
		// Unlike the other plants, there is no random data to roll here.
		data = ro as CactusData;
	}

	override protected void Init () {
		this.growEvery = 25.0f;
		cactus = GetCactusBlock();
	}

	override protected void Grow (int step, Dictionary<Vector3i, Block> delta) {

		int x = data.position.X;
		int y = data.position.Y + step;
		int z = data.position.Z;

		// Each case lists the whole layer for its step. The centre column appears in every case,
		// so the stem is six blocks tall, from Y to Y+5.
		switch (step) {
			case 0:
				delta[new Vector3i(x, y, z)] = cactus;
				break;
			case 1:
				delta[new Vector3i(x, y, z)] = cactus;
				delta[new Vector3i(x, y, z - 2)] = cactus;
				delta[new Vector3i(x, y, z - 1)] = cactus;
				delta[new Vector3i(x + 1, y, z)] = cactus;
				delta[new Vector3i(x + 2, y, z)] = cactus;
				break;
			case 2:
				delta[new Vector3i(x, y, z)] = cactus;
				delta[new Vector3i(x - 2, y, z)] = cactus;
				delta[new Vector3i(x - 1, y, z)] = cactus;
				delta[new Vector3i(x, y, z - 2)] = cactus;
				delta[new Vector3i(x + 2, y, z)] = cactus;
				delta[new Vector3i(x, y, z + 1)] = cactus;
				delta[new Vector3i(x, y, z + 2)] = cactus;
				break;
			case 3:
				delta[new Vector3i(x, y, z)] = cactus;
				delta[new Vector3i(x - 2, y, z)] = cactus;
				delta[new Vector3i(x, y, z - 2)] = cactus;
				delta[new Vector3i(x, y, z + 2)] = cactus;
				break;
			case 4:
				delta[new Vector3i(x, y, z)] = cactus;
				delta[new Vector3i(x - 2, y, z)] = cactus;
				break;
			case 5:
				delta[new Vector3i(x, y, z)] = cactus;
				// The top block is still queued, because ActivateGrowth stores this delta after
				// Grow returns.
				this.Stop();
				break;
		}
	}

	protected Block GetCactusBlock () {
		try {
			return new Block(BlockTypes.Cactus);
		}
		catch {
			return new Block(BlockTypes.None);
		}
	}
}

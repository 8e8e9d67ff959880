/*
 * Base for plants that grow in timed steps. Each step, the subclass's Grow fills a delta that is
 * queued in drawn; a draw coroutine writes it into the world and counts the step once its blocks
 * are in place. All timing runs as coroutines on MasterDatabase.instance, and static flags let
 * only one plant at a time load, grow or draw. A new plant runs Start, then CheckIfDestroyed, then
 * StartGrowing; a restored plant runs LoadData, Create, then Load, which replays steps missed
 * since the saved start time. Breaking the block at the plant's position stops it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using UnityEngine;

public abstract class GrowingPlant {

	[Serializable]
	public abstract class PlantData {
		
		public Vector3i position;
		public DateTime start;
		/// <summary>
		/// Counts steps confirmed drawn into the world. It is saved and used on load to skip steps
		/// already applied.
		/// </summary>
		public int step;

		public abstract GrowingPlant Create();

		public PlantData (Vector3i position) {
			this.position = position;
		}

		override public string ToString () {
			return
				this.GetType().ToString() + "; position = " + position.ToString() +
				"; start = " + start.ToString() + "; step = " + step;
		}
	}

	public static IWorld world;

	/// <summary>
	/// This is the next step handed to Grow; it can run ahead of ro.step while deltas wait in
	/// drawn.
	/// </summary>
	private int step;
	protected PlantData ro;

	private IEnumerator LoadFunc;
	private IEnumerator CheckIfDestroyedFunc;
	private IEnumerator StartGrowingFunc;

	private bool isDestroyed;

	protected abstract void Grow (int step, Dictionary<Vector3i, Block> delta);

	protected float growEvery = 5.0f;
	/// <summary>
	/// Pending deltas, in growth order, consumed from the front by Draw.
	/// </summary>
	protected List<Dictionary<Vector3i, Block>> drawn = new List<Dictionary<Vector3i, Block>>();

	protected GrowingPlant (PlantData data) {
		this.ro = data;
		this.step = data.step;
		this.Init();
	}

	protected static Noise3D perlin = new Noise3D(new Prng(DateTime.Now.ToString()));
	protected static HashSet<GrowingPlant> plants = new HashSet<GrowingPlant>();

	private static bool isLoading = false;
	private static bool isGrowing = false;
	private static bool isDrawing = false;

	virtual protected void Init () {}

	public void Load () {
		LoadFunc = _Load();
		MasterDatabase.instance.StartCoroutine(LoadFunc);
	}

	/// <summary>
	/// Waits for a non-zero block id at the position, then for any other loading plant. If the
	/// block vanishes meanwhile, it unsubscribes and starts over.
	/// </summary>
	private IEnumerator _Load () {

		bool ready = false;

		while (!ready) {

			while (world[ro.position].id == 0)
				yield return new WaitForSeconds(0.1f);

			if (ro.step == 0)
				Digger.OnDestroyBlock += OnDestroyBlock;

			ready = true;

			while (isLoading) {
				yield return new WaitForSeconds(0.1f);
				if (world[ro.position].id == 0) {
					Digger.OnDestroyBlock -= OnDestroyBlock;
					ready = false;
					break;
				}
			}
		}

		isLoading = true;
		plants.Add(this);

		// Example: growEvery 20, started 70 s ago, step 2 gives 70 - 40 = 30. One step fires at
		// once, and the next about 10 s later.
		float duration = (float)(DateTime.Now - ro.start	).TotalSeconds;

		if (duration < growEvery) {
			// CheckIfDestroyed subscribes again, so removing the handler first prevents a second
			// subscription.
			Digger.OnDestroyBlock -= OnDestroyBlock;
			CheckIfDestroyed(growEvery - duration);
		}
		else {
			duration -= growEvery * ro.step;
			StartGrowing(duration);
		}

		yield return new WaitForSeconds(0.1f);
		isLoading = false;
	}

	public void Start () {
		this.ro.start = DateTime.Now;
		plants.Add(this);
		CheckIfDestroyed(growEvery);
	}

	private void CheckIfDestroyed (float duration) {
		CheckIfDestroyedFunc = _CheckIfDestroyed(duration);
		MasterDatabase.instance.StartCoroutine(CheckIfDestroyedFunc);
	}

	private IEnumerator _CheckIfDestroyed (float duration) {
		Digger.OnDestroyBlock += OnDestroyBlock;
		yield return new WaitForSeconds(duration);
		// Passing growEvery makes the first step fire as soon as growing begins.
		StartGrowing(growEvery);
	}

	private void StartGrowing (float duration) {
		StartGrowingFunc = _StartGrowing(duration);
		MasterDatabase.instance.StartCoroutine(_Draw());
		MasterDatabase.instance.StartCoroutine(StartGrowingFunc);
	}

	private IEnumerator _StartGrowing (float duration) {
		while (true) {

			// Time spent waiting counts toward the next step, so missed steps are caught up 0.1 s
			// apart.
			while (isGrowing || world[ro.position].id == 0) {
				yield return new WaitForSeconds(0.1f);
				duration += 0.1f;
			}

			isGrowing = true;

			while (duration >= growEvery) {
				ActivateGrowth();
				yield return new WaitForSeconds(0.1f);
				duration += 0.1f - growEvery;
			}

			float wait = growEvery - duration;

			isGrowing = false;

			yield return new WaitForSeconds(wait);
			duration += wait;
		}
	}

	public void ActivateGrowth () {

		Debug.Log("grow " + this.GetType().ToString() + " @ " + ro.position.ToString() + " @ step " + step);

		Dictionary<Vector3i, Block> delta = new Dictionary<Vector3i, Block>();
		Grow(step, delta);
		drawn.Add(delta);

		step += 1;
	}

	private IEnumerator _Draw () {

		while (true) {

			// Draws only when no other plant is drawing, something is queued and the position's
			// block exists. It then waits until the world modification reports done.
			if (!isDrawing && drawn.Count > 0 && world[ro.position].id != 0) {		
				Draw(world);
				do yield return new WaitForSeconds(0.1f);
				while (isDrawing);
			}
			else {
				yield return new WaitForSeconds(0.1f);
				if (isDestroyed)
					yield break;
			}

			// Ends once growth has stopped and the queue is empty, dropping the plant from what
			// SaveData stores.
			if (drawn.Count == 0 && StartGrowingFunc == null) {
				plants.Remove(this);
				break;
			}
		}
	}

	private void Draw (IWorld world) {

		isDrawing = true;

		List<Dictionary<Vector3i, Block>> finished = new List<Dictionary<Vector3i, Block>>();
		Dictionary<Vector3i, Block> delta = new Dictionary<Vector3i, Block>();

		// Pending deltas are merged into one modification that holds only blocks differing from
		// the world.
		foreach (Dictionary<Vector3i, Block> d in drawn) {
			
			bool success = true;
			
			foreach (Vector3i v in d.Keys) {
				Block block = d[v];
				if (world[v] != block) {
					delta[v] = block;
					success = false;
				}
			}
			
			// drawn[0] does not change during this loop, so only the oldest delta can be confirmed
			// per pass, and only when all its blocks match.
			if (success && drawn[0] == d) {
				ro.step += 1;
				finished.Add(d);
			}
		}

		foreach (Dictionary<Vector3i, Block> d in finished)
			drawn.Remove(d);
	
		if (delta.Count > 0)
			world.Modify(delta, () => { isDrawing = false; Digger.OnDestroyBlock -= OnDestroyBlock; });
		else
			isDrawing = false;
	}

	protected void OnDestroyBlock (Block block, Vector3i pos) {
		if (pos == ro.position)
			OnDestroyed();
	}

	protected void OnDestroyed () {

		Debug.Log("destroyed " + this.GetType().ToString() + " @ " + ro.position.ToString());

		MasterDatabase database = MasterDatabase.instance;
		if (LoadFunc != null)
			database.StopCoroutine(LoadFunc);
		if (CheckIfDestroyedFunc != null)
			database.StopCoroutine(CheckIfDestroyedFunc);
		Stop();

		isLoading = false;
		isDestroyed = true;

		Digger.OnDestroyBlock -= OnDestroyBlock;
		plants.Remove(this);
	}

	protected void Stop () {
		Debug.Log("stop @ " + ro.position.ToString());
		if (StartGrowingFunc != null) {
			MasterDatabase.instance.StopCoroutine(StartGrowingFunc);
			// Clearing this lets _Draw finish once the queue drains.
			StartGrowingFunc = null;
			isGrowing = false;
		}
	}

	public static void SaveData () {

		List<PlantData> datums = new List<PlantData>();

		foreach (GrowingPlant plant in plants)
			datums.Add(plant.ro);

		MasterDatabase.instance.world.SetData("Plants", datums);
	}

	public static void LoadData () {

		try {
			List<PlantData> datums = (MasterDatabase.instance.world.GetData("Plants") as List<PlantData>);
			
			// Each Load adds its plant back to the set only when the plant's position has loaded;
			// any failure leaves an empty set.
			if (datums != null || (datums != null && datums.Count > 0)) {
				Debug.Log("loading " + datums.Count + " plants");
				plants = new HashSet<GrowingPlant>();
				foreach (PlantData data in datums) {
					GrowingPlant plant = data.Create();
					plant.Load();
				}
			}
			else {
				plants = new HashSet<GrowingPlant>();
			}
		}
		catch (Exception e) {
			Debug.LogWarning(e.ToString());
			plants = new HashSet<GrowingPlant>();
		}
	}
}

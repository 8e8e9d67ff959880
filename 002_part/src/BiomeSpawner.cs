/*
 * Spawns creatures near the player at intervals. Start builds a per-biome table of Presition
 * slots, filled with mob types in proportion to their probabilities. A coroutine then waits a
 * random period that grows with the number of child objects and calls SpawnTick. SpawnTick picks a
 * random point, resolves its biome, draws a slot and asks the mob manager to spawn.
 */
using UnityEngine;
using System.Collections;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.logic;
using Blocksters.MathLib;
using System.Collections.Generic;

using System;
using System.Xml.Serialization;
using Blocksters.Performance;
using System.Runtime.CompilerServices;

[RequireComponent(typeof(MOBManagement))]
public class BiomeSpawner : MonoBehaviour
{
	[System.Serializable]
	public class MobSpec
	{
		public Blocksters.Terrain.chunk.MOBTypes name;
		public float probability = 1.0F;
	}

	[System.Serializable]
	public class Fauna
	{
		public MobSpec[] mobs;
	}

	public TerrainLoader terrainLoader;
	public WorldManager manager;
	public MOBManagement mobManager;
	public Transform player;

	public float minPeriod = 0.3f, maxPeriod = 30;
	const int Presition = 100; // must be dividable by 100
	MOBTypes[,] mobIndex;
	/// <summary>
	/// Slots filled per biome; draws at or above it spawn nothing, so totals below 1 leave a chance
	/// of no spawn.
	/// </summary>
	int[] indexCount;
	public Fauna[] fauna;

	void CreateIndex () {
		mobIndex = new MOBTypes[fauna.Length, Presition];
		indexCount = new int[fauna.Length];

		for (int biomeN = 0; biomeN < fauna.Length; biomeN++) {
			int count = 0;
			foreach (var mob in fauna[biomeN].mobs) {
				// Truncates, so a probability of 0.255 yields 25 of 100 slots.
				var prob = (int)(mob.probability * Presition);
				if (prob <= 0) Debug.LogWarning (string.Format ("Probability cannot be less than {0}", 1.0F / Presition));
				if (count + prob > Presition) Debug.LogWarning (string.Format ("for biome {0}, total prob is more than 1", (Biome)biomeN));
				// Slots past Presition are dropped, while count still grows.
				for (int i=0; i<prob && i+count < Presition; i++) {
					mobIndex[biomeN, i+count] = mob.name;
				}
				count += prob;
			}
			indexCount[biomeN] = count;
		}
	}

	void Start () {
		if (mobManager == null) mobManager = GetComponent<MOBManagement>();
		CreateIndex ();
		StartCoroutine (SpawnMobs ());
	}

	void SpawnTick () {
		var spawnPos = UnityEngine.Random.insideUnitSphere * mobManager.maxSpawnDistance + player.position;
		var pos = Vector3i.Floor (spawnPos);
		int surfaceHeight;
		var environment = terrainLoader.world.GetEnvironment (pos, out surfaceHeight);
		Block block = terrainLoader.world[pos];
		var biome = environment.biome;
		// Points whose height relative to the surface lies between environment.depth and
		// environment.height - 10 count as Cave.
		if (pos.Y - surfaceHeight < environment.height - 10 && pos.Y - surfaceHeight > environment.depth)
			biome = Biome.Cave;
		// Biomes without a fauna row spawn nothing.
		if ((int)biome >= mobIndex.GetLength (0)) {
			return;
		}
		int i = UnityEngine.Random.Range (0, Presition);
		if (i >= indexCount[(int)biome])
			return;

		var mob = mobIndex[(int)biome, i];
		var spec = mobManager.mobs[(int)mob];
		if (spawnPos.sqrMagnitude < spec.MinDist2ToOrigin) {
			return;
		}

		mobManager.TrySpawn (pos, mob, 10);
	}

	IEnumerator SpawnMobs () {
		while (true) {
			// Fraction of maxMobs, clamped to 0..1 and squared: with the defaults, half full gives
			// 0.3 + 0.25 × 29.7 ≈ 7.7 s.
			var period = Mathf.InverseLerp (0, mobManager.maxMobs, transform.childCount);
			period = Mathf.Lerp (minPeriod, maxPeriod, period * period);
			// Randomizes the wait by ±20%.
			yield return StartCoroutine (Helper.WaitForSecondsWithPause (UnityEngine.Random.Range (.8F, 1.2F) * period));
			if (GeneratorVersion.version != "2")
				continue;
			SpawnTick ();
		}
	}
}

/*
 * The spawn-position searches of MOBManagement. Each tries the spawner's own column first (the
 * callers choose it: a quest's spot ahead of the player, a random point near the player or around a
 * summoner), then a few random columns within distance of it (x and z from -distance to distance),
 * and scans each column downward from distance above the spawner to distance below it. Terrestrial
 * wants a solid block with two free blocks above (neither solid nor liquid) and gives the lower free
 * block; Aquatic wants a liquid block with liquid above it and gives the lower one; WaterSurface wants
 * a liquid block with a free block above and gives the liquid block. False when no column has such a
 * place.
 */
using UnityEngine;
using Blocksters.Terrain;
using chunk = Blocksters.Terrain.chunk;
using Blocksters.MathLib;

public partial class MOBManagement
{
	const int positionAttempts = 8;

	delegate bool PositionTest(chunk.Block below, chunk.Block at, chunk.Block above);

	bool findTerrestrialPosition(Vector3i spawnerPos, int distance, out Vector3i spawnPos)
	{
		return findPosition(spawnerPos, distance, out spawnPos, (below, at, above) => below.IsSolid && IsFree(at) && IsFree(above));
	}

	bool findAquaticPosition(Vector3i spawnerPos, int distance, out Vector3i spawnPos)
	{
		return findPosition(spawnerPos, distance, out spawnPos, (below, at, above) => at.IsLiquid && above.IsLiquid);
	}

	bool findWaterSurfacePosition(Vector3i spawnerPos, int distance, out Vector3i spawnPos)
	{
		return findPosition(spawnerPos, distance, out spawnPos, (below, at, above) => at.IsLiquid && IsFree(above));
	}

	static bool IsFree(chunk.Block block)
	{
		return !block.IsSolid && !block.IsLiquid;
	}

	bool findPosition(Vector3i spawnerPos, int distance, out Vector3i spawnPos, PositionTest test)
	{
		for (int attempt = 0; attempt < positionAttempts; attempt++)
		{
			int x = spawnerPos.X + (attempt == 0 ? 0 : Random.Range(-distance, distance + 1));
			int z = spawnerPos.Z + (attempt == 0 ? 0 : Random.Range(-distance, distance + 1));
			for (int y = spawnerPos.Y + distance; y >= spawnerPos.Y - distance; y--)
			{
				chunk.Block below = terrainLoader.world[new Vector3i(x, y - 1, z)];
				chunk.Block at = terrainLoader.world[new Vector3i(x, y, z)];
				chunk.Block above = terrainLoader.world[new Vector3i(x, y + 1, z)];
				if (test(below, at, above))
				{
					spawnPos = new Vector3i(x, y, z);
					return true;
				}
			}
		}
		spawnPos = spawnerPos;
		return false;
	}
}

using UnityEngine;
using System.Collections;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;

public class ElevatorPlacer : SpawnPlacer 
{
	protected override void PlaceBlock()
	{
		Debug.LogWarning("PlaceBlock");
	}

	// this is done so the button can be held down continuously
	protected override IEnumerator AttemptPlace()
	{
		yield return new WaitForEndOfFrame();
		if (!isUsing) 
		{
			if (Time.time - pressStart > selectorTimer) 
				yield break;
			HitBlocks (lastRay.origin, lastRay.direction);
			if (canPlace || (renderer != null && renderer.enabled)) 
				summoner.ButtonSpawnAction ();// if a block would have been placed in this context, activate the button pressed action
		}
		
		if (renderer != null)
			renderer.enabled = false;
		
		isUsing = false;
		yield break;
	}
}

/*
 * Occasionally spawns a random eyes prefab around the player at night. It removes the prefab after
 * a few seconds or when the player comes near. A file named no_herobrine in the persistent data
 * path stops the loop from starting.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class EyeManager : MonoBehaviour {
	public string[] eyes;
	public Transform player;
	
	public DayTimeManager timeManager;
	
	public int minSpawnFrequency = 300;
	public int maxSpawnFrequency = 600;
	public int minEyeDuration = 2; //2 seconds show the eye
	public int maxEyeDuration = 5; //5 second show time
	public int minEyeDistance = 60;
	public int maxEyeDistance = 100;
	
	public float eveningStart = 0.85f;
	public float morningEnd = 0.15f;
	
	void Start () {
		if(player == null) {
			player = GameObject.FindGameObjectWithTag("Player").transform;
		}
		string path = Path.Combine(Application.persistentDataPath, "no_herobrine");
		if(File.Exists (path)) {
			Debug.Log("Disabling evil");
			return;
		}
		StartCoroutine(EyeLoop());
	}
	
	IEnumerator EyeLoop () {
		while(Application.isPlaying) {
			// The integer Random.Range excludes its maximum, so waits run from 300 to 599 seconds
			// by default.
			yield return new WaitForSeconds(Random.Range(minSpawnFrequency, maxSpawnFrequency));
			
			float timeOfDay = timeManager.time;
			// Only the fractional part of the time is used, so the night window wraps across
			// midnight: it is open above eveningStart or below morningEnd.
			timeOfDay -= Mathf.Floor(timeOfDay);
			if(timeOfDay > eveningStart || timeOfDay < morningEnd) {
				GameObject eyes = SpawnEyes();
				
				if(eyes == null) {
					continue;
				}
				
				// This is also the integer overload, so by default the eyes stay 2 to 4 seconds,
				// with the player's distance checked once a second.
				float duration = Random.Range(minEyeDuration, maxEyeDuration);
				for(int i = 0; i < duration; i++) {
					
					yield return new WaitForSeconds(1);
					
					if((player.position - eyes.transform.position).sqrMagnitude < (minEyeDistance * minEyeDistance)) {
						break;
					}
				}
				if(eyes != null) {
					Destroy(eyes);
				}
			}
		}
	}
	
	GameObject SpawnEyes () {
		Vector3 pos = player.position;
		
		Vector3 dir = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f));
		
		dir.Normalize();
		
		// A random vector near zero normalizes to zero, so that spawn is skipped.
		if(dir.sqrMagnitude < 0.9) {
			return null;
		}
		
		dir *= Random.Range(minEyeDistance, maxEyeDistance);
		
		pos += dir;
		
		int index = Random.Range(0, eyes.Length);
		
		GameObject load = (GameObject) Resources.Load(eyes[index]);
		
		GameObject eyesG = (GameObject) Instantiate(load, pos, player.rotation);
		eyesG.transform.parent = transform;
		
		return eyesG;
	}
}

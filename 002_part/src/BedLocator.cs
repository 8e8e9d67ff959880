/*
 * Keeps the radar's bed dots and its single spawn dot in step with the world's bed list and with
 * the spawn position saved as "spawn.pos". Start loads the saved position, picks the bed standing
 * there or a bare spawn spot, builds the dots, and subscribes UpdateRadar to the world's
 * BedChanged event. Bed dots live in bedPoints and are parented to this transform. The spawn bed
 * is marked only by the spawn dot, never by a bed dot.
 */
using System.Collections.Generic;
using UnityEngine;
using Blocksters.MathLib;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;

public class BedLocator : MonoBehaviour {
	public TerrainLoader terrain;
	public RadarPoint bedDot;
	public RadarPoint spawnDot;
	public Transform radar;

	private RadarPoint spawnPoint;
	private Bed _bedSpawn;
	public Inventory inventory;

	public UILabel bedName;
	public UIInput nameInput;
	public Bed bed;

	/// <summary>
	/// Assigning a different bed rebuilds the radar from the world's current beds. Assigning the
	/// same bed does nothing. UpdateRadar writes _bedSpawn directly so that it does not re-enter
	/// itself through this setter.
	/// </summary>
	private Bed bedSpawn {
		get {
			return _bedSpawn;
		} set {
			if (_bedSpawn != value) {
				_bedSpawn = value;
				UpdateRadar(terrain.world.GetBeds());
			}
		}
	}

	public void ShowBedName(Bed bed) {
		inventory.ShowBedNamePanel();
		// Old mobile hack: select the input so the keypad comes up at once
		nameInput.selected = true;
		bedName.text = bed.name;
		this.bed = bed;
	}

	public void OnChangeBedName() {
		inventory.GameMode();
		// The renamed copy keeps the remembered bed's coordinate. Making it the spawn also saves
		// that coordinate.
		Bed bedTmp = new Bed(bed.coord, bedName.text);
		terrain.world.AddBed(bedTmp);
		SetBedSpawn(bedTmp);
	}

	private void CreateSpawnPoint(Vector3i position) {
		Debug.Log("Create spawn radar point " + position);
		if (spawnPoint != null) {
			Destroy(spawnPoint.gameObject);
		}
		// Half a block is added so the dot sits at the block's centre, e.g. block (4, 10, -2)
		// gives (4.5, 10.5, -1.5).
		var v = new Vector3(position.X + 0.5f, position.Y + 0.5f, position.Z + 0.5f);
		spawnPoint = (RadarPoint)Instantiate(spawnDot, v, transform.rotation);
		spawnPoint.transform.parent = transform;
	}

	private RadarPoint CreateBedPoint(Vector3i position) {
		Debug.Log("Create bed radar point " + position);
		var v = new Vector3(position.X + 0.5f, position.Y + 0.5f, position.Z + 0.5f);
		var dot = Instantiate(bedDot, v, transform.rotation) as RadarPoint;
		dot.transform.parent = transform;
		dot.transform.position = v;
		return dot;
	}

	private void ClearBedPoints() {
		foreach (var poi in bedPoints) {
			Destroy(poi.Value.gameObject);
		}
		bedPoints.Clear();
		// The setter is skipped here, so SetBedSpawn below sees no spawn bed and goes on to look
		// up the origin, then saves it as the spawn.
		_bedSpawn = null;
		SetBedSpawn(Vector3i.Zero);
	}

	private Dictionary<Bed, RadarPoint> bedPoints = new Dictionary<Bed, RadarPoint>();
	private void UpdateRadar(List<Bed> beds) {
		if (beds.Count == 0) {
			// If bed list empty, we need to clear point
			ClearBedPoints();
			return;
		}
		// Each bed that is still present has its dot moved from bedPoints into newBedPoints, and
		// dots are created only for new beds. Whatever stays in bedPoints afterwards belongs to
		// removed beds.
		var newBedPoints = new Dictionary<Bed, RadarPoint>();
		var bedCount = beds.Count;
		bool hasSpawnPoint = false;

		// We create all nessessary points
		foreach (var bed in beds) {
			// The current spawn bed gets no bed dot. Any dot it had stays in bedPoints and is
			// destroyed below.
			if (bed == bedSpawn) {
				hasSpawnPoint = true;
				continue;
			}
			RadarPoint poi;
			// We just save already added radar point
			if (bedPoints.TryGetValue(bed, out poi)) {
				bedPoints.Remove(bed);
				newBedPoints.Add(bed, poi);
			} else {
				// Or we create a new one
				var newPOI = CreateBedPoint(bed.coord);
				newBedPoints.Add(bed, newPOI);
			}
		}

		// And delete points for bed we already remove
		foreach (var poi in bedPoints) {
			Destroy(poi.Value.gameObject);
		}

		// If the spawn bed is not in the list, use the last bed
		if (!hasSpawnPoint) {
			// If the spawn bed has left the list, the last bed takes over, e.g. with beds A, B, C
			// remaining, C becomes the spawn.
			_bedSpawn = beds[beds.Count - 1];
		}

		// The fallback bed was given a bed dot in the loop above. That dot is removed so that only
		// the spawn dot marks it.
		if (newBedPoints.ContainsKey(_bedSpawn)) {
			var removePoi = newBedPoints[_bedSpawn];
			newBedPoints.Remove(_bedSpawn);
			Destroy(removePoi.gameObject);
		}


		bedPoints = newBedPoints;
		CreateSpawnPoint(_bedSpawn.coord);
	}

	private void LoadSpawnPoint(List<Bed> beds) {
		// The origin is used when there are no beds or when reading "spawn.pos" throws. Otherwise
		// the saved position is floored, e.g. (12.7, 64.0, -3.2) becomes (12, 64, -4).
		var position = new Vector3i(0, 0, 0);
		try {
			if (beds.Count > 0) {
				var v = terrain.world.persistence.Load<Vector3>("spawn.pos");
				position = new Vector3i(Mathf.FloorToInt(v.x), Mathf.FloorToInt(v.y), Mathf.FloorToInt(v.z));
			}
		} catch {
			Debug.LogWarning("default spawn.pos");
		}
		FindSetBedSpawn(beds, position);
	}

	private void FindSetBedSpawn(List<Bed> beds, Vector3i position) {
		if (beds.Count > 0) {
			foreach (var bed in beds) {
				if (bed.coord == position) {
					SetBedSpawn(bed);
					return;
				}
			}
		}
		CreateSpawnPoint(position);
		terrain.world.persistence.Save("spawn.pos", new Vector3(position.X, position.Y, position.Z));

	}

	public void SetBedSpawn(Bed bed) {
		bedSpawn = bed;
		var position = bed.coord;
		terrain.world.persistence.Save("spawn.pos", new Vector3(position.X, position.Y, position.Z));
	}

	public void SetBedSpawn(Vector3i position) {
		// This does nothing when the spawn bed already stands at the given position.
		if (bedSpawn == null || (bedSpawn != null && bedSpawn.coord != position)) {
			FindSetBedSpawn(terrain.world.GetBeds(), position);
		}
	}

	// Reload world / set spawn / add spawn point
	private void OnReloadWorld() {
		Start();
	}

	// Set spawn / add spawn point on start
	private void Start() {
		var beds = terrain.world.GetBeds();
		LoadSpawnPoint(beds);
		UpdateRadar(beds);
		// Removing the handler before adding it keeps one subscription when OnReloadWorld runs
		// Start again.
		terrain.world.BedChanged -= UpdateRadar;
		terrain.world.BedChanged += UpdateRadar;
	}
}

/*
 * TrailRendererController keeps a trail frozen during a pause by lengthening trail.time each
 * paused frame, then snaps it back to its starting time afterwards. TronTrailSection holds one
 * sample's point, up direction and time.
 */
using UnityEngine;

public class TrailRendererController : MonoBehaviour {
	
	private TrailRenderer trail;
	private float lastTime;
	
	private float renderTime;
	
	private void Awake ()
	{
		this.trail = GetComponent<TrailRenderer>();
		this.trail.autodestruct = false;
		this.renderTime = this.trail.time;
		this.lastTime = this.trail.time;
	}
	
	private void Update ()
	{
		if (Inventory.isPaused)
		{
			// Adding the elapsed frame time keeps existing points from fading while the game is
			// paused.
			this.trail.time += Time.deltaTime;
		}
		else if (this.trail.time > this.renderTime)
		{
			this.trail.time = this.renderTime;
		}
	}
}

internal class TronTrailSection
{
    public Vector3 point;

    public Vector3 upDir;

    public float time;

    public TronTrailSection()
    {
    }

    public TronTrailSection(Vector3 p, float t)
    {
        this.point = p;
        this.time = t;
    }
}

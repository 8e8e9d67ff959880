/*
 * Reports 1-, 7- and 30-day retention goals to an A/B variant. The first run stores the current
 * time as the start. Later runs count whole days since then and step a stored rate from 0 to 1 to
 * 7 to 30, tracking each goal once. It waits for OnInit while A/B testing reports disabled, skips
 * if neither status holds, and removes itself after running.
 */
using UnityEngine;

public class TrackRetention : MonoBehaviour
{
	public ABTestingVariant variant;
	public string experiment;
	// Use this for initialization
	void Start()
	{
		if(ABTestingManager.StatusDisabled)
			ABTestingManager.OnInit += Init;
		else if(ABTestingManager.StatusEnabled)
			Activate();
	}
	
	private void Init()
	{
		Activate();
		ABTestingManager.OnInit -= Init;
	}
	
	private void OnDestroy()
	{
		ABTestingManager.OnInit -= Init;
	}
	
	public void Activate()
	{
		System.DateTime defaultTime = System.DateTime.Now;
		// The start time is one key shared by every experiment, while the rate key is per
		// experiment name.
		string startTime = PlayerPrefs.GetString("StartDateTime", string.Empty);
		if(string.IsNullOrEmpty(startTime))
		{
			startTime = defaultTime.ToString();
			PlayerPrefs.SetString("StartDateTime", startTime);
			Debug.Log("Started playing: " + startTime);
		}
		else
		{
			System.DateTime start;
			// An unparsable start time counts as now, giving zero days.
			if(!System.DateTime.TryParse(startTime, out start))
				start = defaultTime;

			System.TimeSpan elapse = defaultTime - start;
			Debug.Log("Started playing: " + startTime);
			Debug.Log("Elapsed time: " + elapse);
			
			string retention = experiment + " Retention Rate";
			int rate = PlayerPrefs.GetInt(retention, 0);
			
			if(variant == null)
				variant = GetComponent<ABTestingVariant>();
			
			if(variant != null)
			{
				if(!variant.DidInit)
					variant.Activate();
				
				// If activation leaves the variant uninitialized, nothing is tracked and the rate
				// waits for a later run.
				if(variant.DidInit)
				{
					int days = elapse.Days;
					Debug.Log("RETENTION: Days = " + days + " ; Rate = " + rate);
					
					// The steps run in order within one call, so a first check at 40 days tracks
					// all three goals.
					if(days >= 1 && rate == 0)
					{
						Debug.Log("1-Day Retention Rate");
						PlayerPrefs.SetInt(retention, 1);
						variant.TrackGoal("1-Day Retention Rate");
						rate = 1;
					}
					
					if(days >= 7 && rate == 1)
					{
						Debug.Log("7-Day Retention Rate");
						PlayerPrefs.SetInt(retention, 7);
						variant.TrackGoal("7-Day Retention Rate");
						rate = 7;
					}
					
					if(days >= 30 && rate == 7)
					{
						Debug.Log("30-Day Retention Rate");
						PlayerPrefs.SetInt(retention, 30);
						variant.TrackGoal("30-Day Retention Rate");
					}
				}
			}
		}
		
		// Destroy is called only in play mode.
		if(Application.isPlaying)
			Destroy(this);
	}
}

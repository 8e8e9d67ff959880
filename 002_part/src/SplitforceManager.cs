/*
 * Starts the Splitforce SDK and records the result in the shared testing status: Activate
 * registers the callback before calling Init, and the callback sets Failed or Enabled before
 * handing control back to ActivateInit.
 */
using System.Collections;
using UnityEngine;
using UnitySplitForce;

public class SplitforceManager : ABTestingManager
{
	void SplitforceInitialised(bool isFailed, Hashtable additionalData)
	{
		if (isFailed) {
			_status = ABTestingManager.TestingStatus.Failed;
			Debug.LogWarning("SPLITFORCE: Init FAILED", this.gameObject);
		} else {
			_status = ABTestingManager.TestingStatus.Enabled;
			Debug.Log("SPLITFORCE: Init SUCCESS", this.gameObject);
		}
		base.ActivateInit();
	}
	
	protected override void Activate()
	{
		SFManager.Instance.initCallback = SplitforceInitialised;
		Debug.Log("Initializing Splitforce");
		SFManager.Init(appId, appKey);
	}
	
	void OnDestroy()
	{
		_status = TestingStatus.Disabled;
	}
}

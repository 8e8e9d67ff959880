/*
 * Wraps one Splitforce experiment named by variantName: Activate joins it only when the manager
 * reports an enabled status, goal and time tracking are forwarded while a variation is held, and
 * data reads fall back to values cached in PlayerPrefs.
 */
using System;
using UnityEngine;
using UnitySplitForce;

public class SplitforceVariant : ABTestingVariant
{
	private SFVariation variant = null;
	private SFManager sfmanager = null;
	
	public SplitforceVariant ()
	{
	}
	
	public override void Activate()
	{
		if( !ABTestingManager.StatusEnabled )
			return;
		
		sfmanager = SFManager.Instance;
		
		variant = sfmanager.initExperiment(variantName);
		// _didInit is set only when the SDK returns a variation.
		if( variant != null ) {
			Debug.Log("SPLITFORCE: Init Variant " + variantName + " SUCCESS", this);
			_didInit = true;
		}
	}

	public override void Deactivate()
	{
		// Ends the variation only while it still has a valid script and the manager is enabled;
		// otherwise the variant and _didInit are left unchanged.
		if( variant != null &&
		   sfmanager != null &&
		   variant.isValidScript &&
		   ABTestingManager.StatusEnabled ) {
			variant.endVariation();
			variant = null;
			_didInit = false;
		}
	}
	
	public override void TrackGoal(string goalName)
	{
		// Nothing is tracked when P.IsPirate() returns true or no variation is held.
		if( !P.IsPirate() && variant != null ) {
			Debug.Log("SPLITFORCE: " + variantName + ".TrackGoal(" + goalName + ")");
			variant.trackGoal(goalName);
		}
	}
	
	public override void TrackGoal(string goalName, int value)
	{
		if( !P.IsPirate() && variant != null ) {
			Debug.Log("SPLITFORCE: " + variantName + ".TrackGoal(" + goalName + ", " + value + ")");
			variant.trackQuantifiedGoal(goalName, value);
		}
	}
	
	public override void TrackTime(string goalName)
	{
		if( !P.IsPirate() && variant != null ) {
			Debug.Log("SPLITFORCE: " + variantName + ".TrackTime(" + goalName + ")");
			variant.trackTime(goalName);
		}
	}

	public override string GetDataString(string element, string defaultValue)
	{
		// Values are cached under "<variantName>.<element>"; an SDK value replaces the cached one
		// and is written back, so it is still returned later when no variation is held.
		string key = variantName + "." + element;
		
		// Get playerprefs first
		string result = PlayerPrefs.GetString(key, defaultValue);
		
		// If there is valid data, override
		if (variant != null) {
			SFVariationHelper helper = variant.VariationData(element);
			if (helper != null) {
				string sf_result = helper.DataToString();
				// An empty SDK string is ignored, keeping the cached or default value.
				if (!String.IsNullOrEmpty(sf_result)) {
					result = sf_result;
					PlayerPrefs.SetString(key, result);
				}
			}
		}
		
		return result;
	}
	
	public override float GetDataFloat(string element, float defaultValue)
	{
		string key = variantName + "." + element;
		
		// Get playerprefs first
		float result = PlayerPrefs.GetFloat(key, defaultValue);
		
		// If there is valid data, override
		if (variant != null) {
			SFVariationHelper helper = variant.VariationData(element);
			if (helper != null) {
				result = helper.DataToFloat(defaultValue);
				PlayerPrefs.SetFloat(key, result);
			}
		}
		
		return result;
	}
	
	public override bool GetDataBool(string element, bool defaultValue)
	{
		string key = variantName + "." + element;
		
		// Get playerprefs first
		bool result = (PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 0) ? false : true;
		
		// If there is valid data, override
		if (variant != null) {
			SFVariationHelper helper = variant.VariationData(element);
			if (helper != null) {
				result = helper.DataToBool();
				PlayerPrefs.SetInt(key, result ? 1 : 0);
			}
		}
		
		return result;
	}
}

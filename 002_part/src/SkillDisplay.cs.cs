/*
 * Mirrors the skill point count onto the attached label, subscribing while enabled and drawing the
 * current value at once on enable.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class SkillDisplay : MonoBehaviour {

	public StatsCollector stats;
	public string translationKey;

	void OnEnable () {
		stats.OnSkill += OnSkill;
		OnSkill (stats.skillPoints);
	}

	void OnDisable () {
		stats.OnSkill -= OnSkill;
	}

	void OnSkill (int value) {
		string text = string.Empty + value;
		// An empty or null key leaves the plain number.
		if (translationKey != null && translationKey != string.Empty) text = string.Format (T.UI (translationKey), value);
		GetComponent<UILabel>().text = text;
	}

}

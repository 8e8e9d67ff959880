// Stand-in of the SplitForce A/B-testing SDK (UnitySplitForce): variations come from a local settings file in the data
// folder, splitforce.json, shaped {"experiment": {"element": value, …}, …}; with none, Init reports failure. Goals go to the log.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace UnitySplitForce
{
	public class SFManager
	{
		public delegate void InitCallback(bool isFailed, Hashtable additionalData);

		static SFManager instance;
		JObject experiments;

		public static SFManager Instance
		{
			get
			{
				if (instance == null)
					instance = new SFManager();
				return instance;
			}
		}

		/// <summary>Called when Init has finished, with whether it failed.</summary>
		public InitCallback initCallback;

		/// <summary>Loads the experiments from splitforce.json in the data folder and reports to initCallback.</summary>
		public static void Init(string appId, string appKey)
		{
			SFManager manager = Instance;
			string path = Path.Combine(Application.persistentDataPath, "splitforce.json");
			Hashtable data = new Hashtable();
			manager.experiments = null;
			if (!File.Exists(path))
				data["error"] = "no settings file " + path;
			else
			{
				try
				{
					manager.experiments = JObject.Parse(File.ReadAllText(path));
				}
				catch (Newtonsoft.Json.JsonException e)
				{
					data["error"] = "settings file " + path + " is not valid: " + e.Message;
				}
			}
			if (manager.initCallback != null)
				manager.initCallback(manager.experiments == null, data);
		}

		/// <summary>The variation of the named experiment, or null when the settings have no such experiment.</summary>
		public SFVariation initExperiment(string name)
		{
			JObject elements = experiments == null ? null : experiments[name] as JObject;
			if (elements == null)
				return null;
			Debug.Log("SplitForce: experiment " + name + " started");
			return new SFVariation(name, elements);
		}
	}

	/// <summary>One experiment's variation: its data elements, and its goals, which go to the log.</summary>
	public class SFVariation
	{
		readonly string name;
		readonly JObject elements;
		readonly float startTime;

		internal SFVariation(string name, JObject elements)
		{
			this.name = name;
			this.elements = elements;
			startTime = Time.realtimeSinceStartup;
			isValidScript = true;
		}

		/// <summary>True until the variation has ended.</summary>
		public bool isValidScript { get; private set; }

		public void endVariation()
		{
			isValidScript = false;
			Debug.Log("SplitForce: experiment " + name + " ended");
		}

		public void trackGoal(string goal)
		{
			Debug.Log("SplitForce: " + name + " goal " + goal);
		}

		public void trackQuantifiedGoal(string goal, int quantity)
		{
			Debug.Log("SplitForce: " + name + " goal " + goal + " = " + quantity);
		}

		/// <summary>Logs the seconds since the variation started.</summary>
		public void trackTime(string goal)
		{
			Debug.Log("SplitForce: " + name + " time " + goal + " = " + (Time.realtimeSinceStartup - startTime) + " s");
		}

		/// <summary>The named data element, or null when the variation has none.</summary>
		public SFVariationHelper VariationData(string element)
		{
			JToken value = elements[element];
			return value == null ? null : new SFVariationHelper(value);
		}
	}

	/// <summary>A variation's data element, read as text, number or flag.</summary>
	public class SFVariationHelper
	{
		readonly JToken value;

		internal SFVariationHelper(JToken value)
		{
			this.value = value;
		}

		public string DataToString()
		{
			return value.Type == JTokenType.Null ? null : value.ToString();
		}

		public float DataToFloat(float defaultValue)
		{
			if (value.Type == JTokenType.Integer || value.Type == JTokenType.Float)
				return value.Value<float>();
			float result;
			return float.TryParse(value.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result) ? result : defaultValue;
		}

		public bool DataToBool()
		{
			bool result;
			return value.Type == JTokenType.Boolean ? value.Value<bool>() : bool.TryParse(value.ToString(), out result) && result;
		}
	}
}

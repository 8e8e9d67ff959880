// Part of the Unity engine stand-in, and the one member that the real engine lacks: the loop that the
// host and the tests use to load scenes, build prefabs, set input and run frames of game time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class EngineLoop
	{
		static readonly List<string> sceneNames = new List<string>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
		static readonly Dictionary<AsyncOperation, string> loadNames = new Dictionary<AsyncOperation, string>();
		static float fixedAccumulator;

		/// <summary>Empties the scene and sets the data folder (persistentDataPath, PlayerPrefs) for a new run.</summary>
		public static void Reset(string dataFolder)
		{
			Scene.Clear(true);
			Directory.CreateDirectory(dataFolder);
			Application.persistentDataPathValue = Path.GetFullPath(dataFolder);
			// The person's home is the data folder too, so their documents folder is its Documents/.
			Environment.SetEnvironmentVariable("HOME", Application.persistentDataPathValue);
			Directory.CreateDirectory(Path.Combine(dataFolder, "Documents"));
			Resources.textures.Clear();
			PlayerPrefs.Reload();
			Input.Clear();
			Time.scaledTime = Time.realTime = 0f;
			Time.timeScale = 1f;
			fixedAccumulator = 0f;
			pendingLoads.Clear();
			loadNames.Clear();
			prefabs.Clear();
		}

		/// <summary>What Unity loads from a scene file: the builder creates its objects; Awake runs after it.</summary>
		public static void RegisterScene(string name, Action builder)
		{
			if (!sceneNames.Contains(name)) sceneNames.Add(name);
			sceneBuilders[name] = builder;
		}

		/// <summary>A prefab that the code loads by Resources path; built once, on first load.</summary>
		public static void RegisterPrefab(string resourcePath, Func<GameObject> builder) { prefabBuilders[resourcePath] = builder; }

		/// <summary>Builds an asset object (a prefab): not in the scene, and none of its scripts run until it is instantiated.</summary>
		public static GameObject Asset(Func<GameObject> builder)
		{
			Scene.buildingAssets++;
			try { return builder(); }
			finally { Scene.buildingAssets--; }
		}

		internal static GameObject Prefab(string path)
		{
			if (prefabs.TryGetValue(path, out GameObject found)) return found;
			if (!prefabBuilders.TryGetValue(path, out Func<GameObject> builder)) return null;
			return prefabs[path] = Asset(builder);
		}

		/// <summary>Loads a scene at once, as the player does on start.</summary>
		public static void LoadScene(string name)
		{
			if (!sceneBuilders.TryGetValue(name, out Action builder)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
			Scene.Clear(false);
			Scene.DestroyPending();
			Scene.deferLifecycle++;
			try { builder(); }
			finally { Scene.deferLifecycle--; }
			Application.loadedLevelNameValue = name;
			foreach (GameObject go in Scene.objects.ToArray()) if (go.transform.parent == null) Scene.AwakenTree(go);
			int level = sceneNames.IndexOf(name);
			foreach (GameObject go in Scene.objects.ToArray()) Messages.Send(go, "OnLevelWasLoaded", level, true);
		}

		internal static AsyncOperation LoadSceneAsync(string name)
		{
			var op = new AsyncOperation();
			pendingLoads.Add(op);
			loadNames[op] = name;
			return op;
		}

		/// <summary>Runs one frame of dt seconds: FixedUpdate steps, Start, Update, coroutines, LateUpdate, OnGUI, end of frame, destroys, scene loads.</summary>
		public static void Frame(float dt)
		{
			Time.frames++;
			Time.frameDelta = dt;
			Time.scaledTime += dt * Time.timeScale;
			Time.realTime += dt;
			Input.BeginFrame();

			// As in Unity, the scripts new since the last frame start before its physics steps (and those new in them, before Update).
			StartNew();
			fixedAccumulator += dt * Time.timeScale;
			while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				foreach (Behaviour b in Scene.LiveBehaviours().Where(b => b.started).ToArray()) Messages.Call(b, "FixedUpdate");
				Physics.SendTriggers();
				Coroutines.AfterFixedUpdate();
				Time.inFixedStep = false;
			}
			StartNew();
			foreach (Behaviour b in Scene.LiveBehaviours().Where(b => b.started).ToArray()) if (Live(b)) Messages.Call(b, "Update");
			Coroutines.AfterUpdate();
			foreach (Behaviour b in Scene.LiveBehaviours().Where(b => b.started).ToArray()) if (Live(b)) Messages.Call(b, "LateUpdate");
			foreach (Behaviour b in Scene.LiveBehaviours().Where(b => b.started).ToArray()) if (Live(b)) Messages.Call(b, "OnGUI");
			GUI.EndFrame();
			Coroutines.EndOfFrame();
			Scene.DestroyPending();
			foreach (AsyncOperation op in pendingLoads.ToArray())
			{
				pendingLoads.Remove(op);
				LoadScene(loadNames[op]);
				loadNames.Remove(op);
				op.done = true;
			}
		}

		static void StartNew()
		{
			foreach (Behaviour b in Scene.LiveBehaviours().Where(b => !b.started).ToArray())
				if (b.enabled && !b.destroyed && !b.started) { b.started = true; Messages.Call(b, "Start"); }
		}

		static bool Live(Behaviour b) { return b.enabled && !b.destroyed && b.gameObject.activeInHierarchy; }

		/// <summary>Runs frames of dt seconds until the given game time has passed.</summary>
		public static void Run(float seconds, float dt = 1f / 30f)
		{
			for (float t = 0f; t < seconds - 1e-6f; t += dt) Frame(dt);
		}

		// ---- Input: what a person's keys, mouse and touches would set.
		public static void SetKey(KeyCode key, bool down) { if (down) Input.held.Add(key); else Input.held.Remove(key); }
		/// <summary>A button or axis of the project's input settings, as Unity loads them: held while its positive key is
		/// held; as an axis, 1 with the positive key and -1 with the negative one.</summary>
		public static void DefineButton(string name, KeyCode positive, KeyCode negative = KeyCode.None)
		{
			Input.definedButtons[name] = negative == KeyCode.None ? new[] { positive } : new[] { positive, negative };
		}
		public static void SetButton(string name, bool down) { if (down) Input.buttons.Add(name); else Input.buttons.Remove(name); }
		public static void SetAxis(string name, float value) { Input.axes[name] = value; }
		public static void SetMouse(Vector3 position) { Input.mouse = position; }
		public static void SetTouches(params Touch[] touches) { Input.touchList = touches; }
		public static void SetAcceleration(Vector3 value) { Input.accel = value; }
		/// <summary>A click on the IMGUI button (GUI or GUILayout) that shows this text, in the next OnGUI pass.</summary>
		public static void ClickButton(string text) { GUI.clicked = text; }
		/// <summary>The texts that the last OnGUI pass showed (buttons, labels, toggles, boxes), as a person reads them.</summary>
		public static IEnumerable<string> GuiTexts { get { return GUI.lastShown; } }
	}
}

// The start: does Unity's part and no more. It sets the data folder, registers the scene builders, loads
// the Menu scene and runs frames at a steady game-time step; typed commands stand for the person's mouse,
// keyboard and touch screen.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Host
{
	/// <summary>Game time of one frame.</summary>
	public const float Step = 1f / 30f;

	public const string Usage = "commands: click [right|middle] <object path> | hold <seconds> <object path> | drag <object path> -> <object path> | type <object path> <text> | key <KeyCode> [seconds] | mouse <dx> <dy> [wheel] | wait <seconds> | labels | where | quit";

	static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : System.IO.Path.Combine(Environment.CurrentDirectory, "userdata"));
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
			if (!Command(line, Console.Out)) break;
	}

	/// <summary>Sets the data folder, registers the scenes the code loads by name, loads Menu and runs its first frame.</summary>
	public static void Start(string dataFolder)
	{
		EngineLoop.Reset(dataFolder);
		LoadInputSettings();
		EngineLoop.RegisterScene("Menu", MenuScene.Build);
		EngineLoop.RegisterScene("PlayingMobile", PlayScene.Build);
		EngineLoop.LoadScene("Menu");
		EngineLoop.Frame(Step);
	}

	/// <summary>The project's input settings (ProjectSettings/InputManager.txt): its buttons and axes, handed to the engine's Input.</summary>
	public static void LoadInputSettings()
	{
		foreach (string line in File.ReadAllLines(System.IO.Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "InputManager.txt")))
		{
			if (line.StartsWith("#") || !line.Contains(':')) continue;
			string[] keys = line.Substring(line.IndexOf(':') + 1).Split(' ', StringSplitOptions.RemoveEmptyEntries);
			EngineLoop.DefineButton(line.Substring(0, line.IndexOf(':')), Enum.Parse<KeyCode>(keys[0]), keys.Length > 1 ? Enum.Parse<KeyCode>(keys[1]) : KeyCode.None);
		}
	}

	/// <summary>Runs one typed command; false when the person quits.</summary>
	public static bool Command(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string rest = line.Trim().Substring(words[0].Length).Trim();
		switch (words[0])
		{
			case "click":
				{
					// A tap with the left mouse button, or with the right or middle one (NGUI's touch ids -2, -3).
					int button = words.Length > 2 ? Array.IndexOf(new[] { "right", "middle" }, words[1]) + 1 : 0;
					GameObject go = Find(button == 0 ? rest : rest.Substring(words[1].Length).Trim(), output);
					if (go == null) return true;
					UICamera.currentTouchID = -1 - button;
					Tap(go);
					UICamera.currentTouchID = -1;
					EngineLoop.Frame(Step);
					return true;
				}
			case "hold":
				{
					// A press held on the object for that long (NGUI's OnPress(true), frames with the touch on it), then let go
					// (OnPress(false), OnClick).
					if (words.Length < 3) { output.WriteLine(Usage); return true; }
					GameObject go = Find(rest.Substring(words[1].Length).Trim(), output);
					if (go == null) return true;
					UICamera.currentTouch.current = UICamera.currentTouch.pressed = go;
					go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
					EngineLoop.Run(Number(words[1]), Step);
					go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
					go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
					UICamera.currentTouch.pressed = null;
					EngineLoop.Frame(Step);
					return true;
				}
			case "drag":
				{
					// A press on the first object dragged to the second and let go there: OnPress(true) and OnDrag on the
					// first, OnDrop(first) on the second, OnPress(false) on the first.
					string[] ends = rest.Split(" -> ");
					if (ends.Length != 2) { output.WriteLine(Usage); return true; }
					GameObject from = Find(ends[0], output), to = Find(ends[1], output);
					if (from == null || to == null) return true;
					UICamera.currentTouch.current = UICamera.currentTouch.pressed = from;
					from.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
					from.SendMessage("OnDrag", new Vector2(100f, 0f), SendMessageOptions.DontRequireReceiver);
					UICamera.currentTouch.current = to;
					to.SendMessage("OnDrop", from, SendMessageOptions.DontRequireReceiver);
					from.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
					UICamera.currentTouch.pressed = null;
					EngineLoop.Frame(Step);
					return true;
				}
			case "type":
				{
					// The field is tapped (which selects it), the text is typed into it, and Return submits it.
					string path = words.Length > 1 ? words[1] : "";
					GameObject go = Find(path, output);
					if (go == null) return true;
					UIInput input = go.GetComponent<UIInput>();
					if (input == null) { output.WriteLine("not an input field: " + path); return true; }
					Tap(go);
					input.text = rest.Substring(path.Length).Trim();
					EngineLoop.SetKey(KeyCode.Return, true);
					EngineLoop.Frame(Step);
					EngineLoop.SetKey(KeyCode.Return, false);
					EngineLoop.Frame(Step);
					return true;
				}
			case "labels":
				foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
					if (label.enabled && label.gameObject.activeInHierarchy && label.text != "")
						output.WriteLine(Path(label.transform) + ": " + label.text);
				return true;
			case "where":
				{
					// What the view shows: where the player stands and how much of the land is around.
					GameObject player = GameObject.FindWithTag("Player");
					TerrainLoader terrain = UnityEngine.Object.FindObjectOfType<TerrainLoader>();
					if (player == null) { output.WriteLine("no player in " + Application.loadedLevelName); return true; }
					output.WriteLine("player at " + player.transform.position.ToString("F2") + (terrain != null && terrain.world != null ? ", chunks loaded: " + terrain.world.ChunkCount : ""));
					return true;
				}
			case "key":
				{
					if (words.Length < 2 || !Enum.TryParse(words[1], true, out KeyCode key)) { output.WriteLine("unknown key: " + rest); return true; }
					float seconds = words.Length > 2 ? Number(words[2]) : Step;
					EngineLoop.SetKey(key, true);
					EngineLoop.Run(seconds, Step);
					EngineLoop.SetKey(key, false);
					EngineLoop.Frame(Step);
					return true;
				}
			case "mouse":
				{
					if (words.Length < 3) { output.WriteLine(Usage); return true; }
					float dx = Number(words[1]), dy = Number(words[2]);
					EngineLoop.SetMouse(Input.mousePosition + new Vector3(dx, dy, 0f));
					EngineLoop.SetAxis("Mouse X", dx);
					EngineLoop.SetAxis("Mouse Y", dy);
					EngineLoop.SetAxis("Mouse ScrollWheel", words.Length > 3 ? Number(words[3]) : 0f);
					EngineLoop.Frame(Step);
					EngineLoop.SetAxis("Mouse X", 0f);
					EngineLoop.SetAxis("Mouse Y", 0f);
					EngineLoop.SetAxis("Mouse ScrollWheel", 0f);
					return true;
				}
			case "wait":
				EngineLoop.Run(words.Length > 1 ? Number(words[1]) : Step, Step);
				return true;
			case "quit":
				return false;
			default:
				output.WriteLine(Usage);
				return true;
		}
	}

	/// <summary>NGUI's tap: the touch goes down on the object (which selects it) and up, then it is clicked.</summary>
	static void Tap(GameObject go)
	{
		UICamera.currentTouch.current = UICamera.currentTouch.pressed = go;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		UICamera.selectedObject = go;
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		UICamera.currentTouch.pressed = null;
	}

	static bool Shows(Transform t, string text)
	{
		UILabel label = t.GetComponentInChildren<UILabel>();
		return label != null && label.text == text;
	}

	static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	/// <summary>An active object by its path from a root object, each step a child's name or the text that it shows
	/// (a list's rows are copies of one row, told apart by their labels).</summary>
	static GameObject Find(string path, TextWriter output)
	{
		string[] steps = path.Trim('/').Split('/');
		Transform current = null;
		foreach (string step in steps)
		{
			var candidates = current == null
				? UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)
				: current.Cast<Transform>();
			Transform[] active = candidates.Where(t => t.gameObject.activeInHierarchy).ToArray();
			current = active.FirstOrDefault(t => t.name == step) ?? active.FirstOrDefault(t => Shows(t, step));
			if (current == null) { output.WriteLine("no active object: " + path); return null; }
		}
		return current.gameObject;
	}
}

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

	public const string Usage = "commands: click [right|middle] <object path> | hold <seconds> <object path> | type <object path> <text> | key <KeyCode> [seconds] | mouse <dx> <dy> [wheel] | button <text> | slide <object path> <0..1> | drag <object path> <dx> <dy> <seconds> | touch <x> <y> <dx> <dy> <seconds> | tilt <x> <y> <z> | wait <seconds> | labels | where | creatures | block <x> <y> <z> | quit";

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
			case "type":
				{
					// The field is tapped (which selects it), the text is typed into it, and Return submits it.
					string path = words.Length > 1 ? words[1] : "";
					GameObject go = Find(path, output);
					if (go == null) return true;
					UIInput input = go.GetComponent<UIInput>();
					KeyboardInput field = go.GetComponent<KeyboardInput>();
					if (input == null && field == null) { output.WriteLine("not an input field: " + path); return true; }
					Tap(go);
					if (field != null)
					{
						// The game's own field takes the keys as NGUI hands them on, Return last.
						field.text = rest.Substring(path.Length).Trim();
						go.SendMessage("OnInput", "\n", SendMessageOptions.DontRequireReceiver);
						EngineLoop.Frame(Step);
						return true;
					}
					input.text = rest.Substring(path.Length).Trim();
					EngineLoop.SetKey(KeyCode.Return, true);
					EngineLoop.Frame(Step);
					EngineLoop.SetKey(KeyCode.Return, false);
					EngineLoop.Frame(Step);
					return true;
				}
			case "button":
				// A click on the on-screen (IMGUI) button that shows this text.
				EngineLoop.ClickButton(rest);
				EngineLoop.Frame(Step);
				return true;
			case "slide":
				{
					// The slider's thumb dragged to that point of its length, 0 to 1.
					if (words.Length < 3) { output.WriteLine(Usage); return true; }
					GameObject go = Find(rest.Substring(0, rest.LastIndexOf(' ')), output);
					if (go == null) return true;
					UISlider slider = go.GetComponent<UISlider>();
					if (slider == null) { output.WriteLine("not a slider: " + rest); return true; }
					slider.sliderValue = Number(words[words.Length - 1]);
					EngineLoop.Frame(Step);
					return true;
				}
			case "drag":
				{
					// A finger pressed on that object, moved by dx dy pixels and held for the seconds, then lifted.
					if (words.Length < 5) { output.WriteLine(Usage); return true; }
					GameObject go = Find(string.Join(" ", words, 1, words.Length - 4), output);
					if (go == null) return true;
					Vector2 delta = new Vector2(Number(words[words.Length - 3]), Number(words[words.Length - 2]));
					UICamera.currentTouch.current = UICamera.currentTouch.pressed = UICamera.currentTouch.dragged = go;
					UICamera.currentTouch.delta = UICamera.currentTouch.totalDelta = delta;
					go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
					go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
					EngineLoop.Run(Number(words[words.Length - 1]), Step);
					go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
					// The finger is lifted: the next touch starts unmoved (a later tap is not taken for a drag).
					UICamera.currentTouch.pressed = UICamera.currentTouch.dragged = null;
					UICamera.currentTouch.delta = UICamera.currentTouch.totalDelta = Vector2.zero;
					EngineLoop.Frame(Step);
					return true;
				}
			case "touch":
				{
					// A finger on the screen at x y (pixels from the bottom left): down, moved evenly by dx dy over the
					// seconds (or held still), lifted.
					if (words.Length < 6) { output.WriteLine(Usage); return true; }
					Vector2 at = new Vector2(Number(words[1]), Number(words[2]));
					float seconds = Number(words[5]);
					Vector2 step = new Vector2(Number(words[3]), Number(words[4])) * (Step / Mathf.Max(seconds, Step));
					EngineLoop.SetTouches(new Touch { fingerId = 0, position = at, phase = TouchPhase.Began, deltaTime = Step, tapCount = 1 });
					EngineLoop.Frame(Step);
					for (float t = 0f; t < seconds - 1e-6f; t += Step)
					{
						at += step;
						EngineLoop.SetTouches(new Touch { fingerId = 0, position = at, deltaPosition = step, phase = step == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved, deltaTime = Step, tapCount = 1 });
						EngineLoop.Frame(Step);
					}
					EngineLoop.SetTouches(new Touch { fingerId = 0, position = at, phase = TouchPhase.Ended, deltaTime = Step, tapCount = 1 });
					EngineLoop.Frame(Step);
					EngineLoop.SetTouches();
					EngineLoop.Frame(Step);
					return true;
				}
			case "tilt":
				// The device held at that tilt (the accelerometer's reading, in g), as it stays until tilted again.
				if (words.Length < 4) { output.WriteLine(Usage); return true; }
				EngineLoop.SetAcceleration(new Vector3(Number(words[1]), Number(words[2]), Number(words[3])));
				EngineLoop.Frame(Step);
				return true;
			case "labels":
				foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
					if (label.enabled && label.gameObject.activeInHierarchy && label.text != "")
						output.WriteLine(Path(label.transform) + ": " + label.text);
				foreach (string text in EngineLoop.GuiTexts) output.WriteLine("OnGUI: " + text);
				return true;
			case "where":
				{
					// What the view shows: where the player stands and how much of the land is around.
					GameObject player = GameObject.FindWithTag("Player");
					TerrainLoader terrain = UnityEngine.Object.FindObjectOfType<TerrainLoader>();
					if (player == null) output.WriteLine("no player in " + Application.loadedLevelName);
					else output.WriteLine("player at " + player.transform.position.ToString("F2") + (terrain != null && terrain.world != null ? ", chunks loaded: " + terrain.world.ChunkCount : ""));
					// The time and the light, what falls from the sky, and what is heard.
					DayTimeManager day = UnityEngine.Object.FindObjectOfType<DayTimeManager>();
					if (day != null)
					{
						Color sun = day.realSun;
						WeatherController weather = day.weather;
						var falling = new[] { weather.rain, weather.snow, weather.sand }.Where(w => w.effect.activeSelf).Select(w => w.effect.name);
						output.WriteLine("day " + day.daysPassed + " " + TimeSpan.FromHours(day.timeInHours).ToString(@"hh\:mm") + ", light " + ((sun.r + sun.g + sun.b) / 3f).ToString("F2")
							+ (day.nightEffect.activeSelf ? ", night" : "") + ", weather: " + string.Join(" ", falling.DefaultIfEmpty("dry")) + (weather.GetComponent<Thunder>().enabled ? " and thunder" : ""));
					}
					output.WriteLine("playing: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip.name).DefaultIfEmpty("nothing")));
					return true;
				}
			case "creatures":
				{
					// What the view shows of the creatures around: each one's kind, where it stands, how far from the player, its health.
					GameObject player = GameObject.FindWithTag("Player");
					foreach (Health creature in UnityEngine.Object.FindObjectsOfType<Health>())
					{
						Vector3 at = creature.transform.position;
						output.WriteLine(creature.name.Replace("(Clone)", "") + " (" + creature.tag + ") at " + at.ToString("F1")
							+ (player != null ? ", " + Vector3.Distance(at, player.transform.position).ToString("F1", CultureInfo.InvariantCulture) + " m away" : "")
							+ ", health " + Mathf.FloorToInt(creature.curHealth) + "/" + Mathf.FloorToInt(creature.maxHealth) + (creature.IsDead() ? ", dead" : ""));
					}
					return true;
				}
			case "block":
				{
					// What the view shows at a place of the world: the block there, with its data (colour, facing, growth).
					TerrainLoader terrain = UnityEngine.Object.FindObjectOfType<TerrainLoader>();
					if (words.Length < 4 || terrain == null || terrain.world == null) { output.WriteLine(Usage); return true; }
					int x = (int)Number(words[1]), y = (int)Number(words[2]), z = (int)Number(words[3]);
					Blocksters.Terrain.chunk.Block block = terrain.world[x, y, z];
					output.WriteLine(block.type.name + " at (" + x + ", " + y + ", " + z + "), data " + block.data);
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
	/// (a list's rows are copies of one row, told apart by their labels); `name#2` is the second of the rows that show
	/// the same (the creative book's dyes).</summary>
	static GameObject Find(string path, TextWriter output)
	{
		string[] steps = path.Trim('/').Split('/');
		Transform current = null;
		foreach (string part in steps)
		{
			int nth = 1, hash = part.LastIndexOf('#');
			string step = part;
			if (hash > 0 && int.TryParse(part.Substring(hash + 1), out int n)) { step = part.Substring(0, hash); nth = n; }
			var candidates = current == null
				? UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)
				: current.Cast<Transform>();
			Transform[] active = candidates.Where(t => t.gameObject.activeInHierarchy).ToArray();
			Transform[] named = active.Where(t => t.name == step).ToArray();
			current = (named.Length > 0 ? named : active.Where(t => Shows(t, step)).ToArray()).ElementAtOrDefault(nth - 1);
			if (current == null) { output.WriteLine("no active object: " + path); return null; }
		}
		return current.gameObject;
	}
}

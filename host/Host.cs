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

	public const string Usage = "commands: click <object path> | type <object path> <text> | key <KeyCode> [seconds] | mouse <dx> <dy> | wait <seconds> | labels | quit";

	static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : Path.Combine(Environment.CurrentDirectory, "userdata"));
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
			if (!Command(line, Console.Out)) break;
	}

	/// <summary>Sets the data folder, registers the scenes the code loads by name, loads Menu and runs its first frame.</summary>
	public static void Start(string dataFolder)
	{
		EngineLoop.Reset(dataFolder);
		EngineLoop.RegisterScene("Menu", MenuScene.Build);
		EngineLoop.RegisterScene("PlayingMobile", PlayScene.Build);
		EngineLoop.LoadScene("Menu");
		EngineLoop.Frame(Step);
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
					GameObject go = Find(rest, output);
					if (go == null) return true;
					// NGUI's tap: the touch goes down and up on the object, then it is clicked.
					go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
					go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
					go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
					EngineLoop.Frame(Step);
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
					EngineLoop.Frame(Step);
					EngineLoop.SetAxis("Mouse X", 0f);
					EngineLoop.SetAxis("Mouse Y", 0f);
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

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	/// <summary>An active object by its path from a root object, each step a child's name.</summary>
	static GameObject Find(string path, TextWriter output)
	{
		string[] steps = path.Trim('/').Split('/');
		Transform current = null;
		foreach (string step in steps)
		{
			var candidates = current == null
				? UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)
				: current.Cast<Transform>();
			current = candidates.FirstOrDefault(t => t.gameObject.activeInHierarchy && t.name == step);
			if (current == null) { output.WriteLine("no active object: " + path); return null; }
		}
		return current.gameObject;
	}
}

// The start: does Unity's part for the game's scripts. It registers scene 0 (boot) and scene 1 (the game),
// loads scene 0, runs frames of 1/30 s, feeds touches and keys from the commands, and prints the screen.
using System;
using System.IO;
using System.Linq;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		PlayerPrefs.FilePath = Environment.GetEnvironmentVariable("SPACEGAME_SAVE") ?? "game.prefs.txt";
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		Start();
		string line;
		while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
		{
			if (!Run(line.Trim()))
				break;
		}
		return 0;
	}

	public static void Start()
	{
		EngineHost.RegisterScene(0, Scenes.BuildBoot);
		EngineHost.RegisterScene(1, Scenes.BuildGame);
		EngineHost.LoadLevel(0);
		Wait(1f);
	}

	// Runs one command; false ends the program.
	public static bool Run(string line)
	{
		if (line.Length == 0 || line.StartsWith("#"))
			return true;
		Console.WriteLine("> " + line);
		string[] w = line.Split(' ', 2);
		string[] a = w.Length > 1 ? w[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
		switch (w[0])
		{
			case "tap": Tap(a[0]); break;
			case "drag": Drag(a[0], F(a[1]), F(a[2]), a.Length > 3 ? F(a[3]) : 1f, a.Length > 4 ? F(a[4]) : 0.4f); break;
			case "key": EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[0], true)); Wait(0.2f); break;
			case "wait": Wait(F(a[0])); break;
			case "show": Show(); break;
			case "push": PushService.Receive(w[1]); break;
			case "quit": return false;
			default: Console.WriteLine("unknown command: " + w[0]); break;
		}
		return !EngineHost.QuitRequested;
	}

	static float F(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	public static void Wait(float seconds)
	{
		for (int i = 0; i < Mathf.Round(seconds * 30) && !EngineHost.QuitRequested; i++)
			EngineHost.Frame();
	}

	// The screen point over NAME, through the camera of a touch sensor that finds NAME topmost there. Every
	// sensor takes a touch, so the point is one where no other camera's sensor finds a handler (a finger there
	// touches NAME only) where there is one: the middle of the part of the collider on screen, else a point of
	// a 5 x 5 grid on it; else the first point where NAME is topmost in its own camera.
	static Vector2? PointOver(string name, out Camera camera)
	{
		camera = null;
		Vector2? shared = null;
		GameObject go = EngineHost.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name && o.GetComponent<UITouchEventHandler>() != null && o.GetComponent<Collider2D>() != null);
		if (go == null)
			return null;
		foreach (UI2DTouchSensor sensor in Scenes.Sensors())
		{
			Camera cam = sensor.cachedCamera;
			Vector2 lo = cam.WorldToScreenPoint(go.GetComponent<Collider2D>().bounds.min), hi = cam.WorldToScreenPoint(go.GetComponent<Collider2D>().bounds.max);
			if (hi.x < 0 || hi.y < 0 || lo.x > Screen.width || lo.y > Screen.height)
				continue;
			lo = new Vector2(Math.Max(lo.x, 0), Math.Max(lo.y, 0));
			hi = new Vector2(Math.Min(hi.x, Screen.width), Math.Min(hi.y, Screen.height));
			for (int i = -1; i < 25; i++)
			{
				float u = i < 0 ? 0.5f : (i % 5 + 0.5f) / 5, v = i < 0 ? 0.5f : (i / 5 + 0.5f) / 5;
				Vector2 screen = new Vector2(lo.x + (hi.x - lo.x) * u, lo.y + (hi.y - lo.y) * v);
				if (Scenes.Topmost(cam.ScreenToWorldPoint(screen)) != go)
					continue;
				if (shared == null)
				{
					shared = screen;
					camera = cam;
				}
				if (Scenes.Sensors().All(s => s.cachedCamera == cam || Scenes.Topmost(s.cachedCamera.ScreenToWorldPoint(screen)) == null))
				{
					camera = cam;
					return screen;
				}
			}
		}
		return shared;
	}

	// Whether one of the cameras sees this point.
	static bool Seen(Camera[] cameras, Vector3 world)
	{
		return cameras.Any(c =>
		{
			Vector3 p = c.WorldToScreenPoint(world);
			return p.x >= 0 && p.y >= 0 && p.x <= Screen.width && p.y <= Screen.height;
		});
	}

	static void Tap(string name)
	{
		Camera cam;
		Vector2? p = PointOver(name, out cam);
		if (p == null)
		{
			Console.WriteLine("cannot tap " + name + ": not on screen");
			return;
		}
		EngineHost.Touch(p);
		Wait(0.1f);
		EngineHost.Touch(null);
		Wait(0.2f);
	}

	// Holds still for hold seconds first (0 is a swipe, as a scroll is).
	static void Drag(string name, float dx, float dy, float seconds, float hold)
	{
		Camera cam;
		Vector2? p = PointOver(name, out cam);
		if (p == null)
		{
			Console.WriteLine("cannot drag " + name + ": not on screen");
			return;
		}
		Vector2 start = cam.ScreenToWorldPoint(p.Value);
		EngineHost.Touch(p);
		Wait(hold);
		int steps = Mathf.Max(1, (int)Mathf.Round(seconds * 30));
		for (int i = 1; i <= steps; i++)
		{
			Vector2 world = start + new Vector2(dx, dy) * i / steps;
			EngineHost.Touch(cam.WorldToScreenPoint(world));
			EngineHost.Frame();
		}
		EngineHost.Touch(null);
		Wait(0.2f);
	}

	public static void Show()
	{
		Camera[] cameras = EngineHost.Objects.Select(o => o.GetComponent<Camera>()).Where(c => c != null && c.enabled && c.gameObject.activeInHierarchy).ToArray();
		foreach (GameObject go in EngineHost.Objects.Where(o => o.activeInHierarchy))
		{
			TextMesh t = go.GetComponent<TextMesh>();
			if (t != null && !string.IsNullOrEmpty(t.text) && t.color.a > 0 && Seen(cameras, go.transform.position))
				Console.WriteLine("  " + go.name + ": " + t.text.Replace("\n", "\\n"));
		}
		foreach (GameObject go in EngineHost.Objects.Where(o => o.activeInHierarchy))
		{
			Animation a = go.GetComponent<Animation>();
			if (a != null && !string.IsNullOrEmpty(a.LastPlayed))
				Console.WriteLine("  " + go.name + " playing " + a.LastPlayed);
		}
		string[] names = EngineHost.Objects.Where(o => o.activeInHierarchy && o.GetComponent<UITouchEventHandler>() != null).Select(o => o.name).Where(n => PointOverName(n)).Distinct().ToArray();
		Console.WriteLine("  tap: " + string.Join(" ", names));
	}

	static bool PointOverName(string name)
	{
		Camera cam;
		return PointOver(name, out cam) != null;
	}
}

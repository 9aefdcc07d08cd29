using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using static PartData;

// Starts the host as a new process with its commands and a save file of its own, and returns what it printed;
// or starts it in this process. Builds the saves the tests start from.
public static class HostRun
{
	// A new save file, holding these lines (key, type, value) if given.
	public static string Save(params string[] lines)
	{
		string path = Path.Combine(Path.GetTempPath(), "spacegame-" + Guid.NewGuid().ToString("N") + ".prefs.txt");
		File.WriteAllLines(path, lines.Select(l => l.Replace(' ', '\t')));
		return path;
	}

	// Parts of a saved ship: the mothership's points are 0 right, 1 up, 2 left (the base gun's cell), 3 down;
	// a body's 0 and 4 beside its first cell, 1 and 3 beside its second, 2 at its end.
	public static PartData Gun(WeaponType type, int level = 1) => new PartData { type = PartType.Weapon, weaponType = type, level = level, partVersion = 1 };

	// A body with these parts on its points 0, 1, 2, ... (a plain one is BodyType.None, level 1).
	public static PartData Body(BodyType type = BodyType.BodyFuelUp, int level = 8, params PartData[] parts)
	{
		PartData body = new PartData { bodyType = type, level = level, partVersion = 1 };
		parts.CopyTo(body.attachedPart, 0);
		return body;
	}

	// The mothership with these parts on its points.
	public static PartData Ship(params PartData[] parts)
	{
		PartData root = new PartData();
		parts.CopyTo(root.attachedPart, 0);
		return root;
	}

	public static string Data(object o) => Convert.ToBase64String(NCLibrary.Util.SerializeToStream(o).ToArray());

	// A save past the tutorial with this ship and these lines.
	public static string Save(PartData ship, params string[] lines)
	{
		return Save(new[] { "tutorial int 28", "isNewVersionForShip int 1", "gamedata string " + Data(ship) }.Concat(lines).ToArray());
	}

	// A save past the tutorial with this gold, ship and inventory.
	public static string Save(int gold, PartData ship, params InventoryItem[] items)
	{
		InventoryData inventory = new InventoryData();
		for (int i = 0; i < items.Length; i++)
			(inventory.items[i] = items[i]).number = i;
		return Save(ship, "gold int " + gold, "isNewVersionForInventory int 1", "invendata string " + Data(inventory));
	}

	// The host in this process on this save, started as a new process would be (the game's statics fresh).
	public static void Start(string save)
	{
		PlayerPrefs.FilePath = save;
		EngineHost.Reset();
		GameManager.isGamePause = true;
		GameManager.gameMode = GameManager.GameMode.Main;
		GameManager.isNextPoint = GameManager.isDestinationUnLock = false;
		GameManager.playCount = 0;
		IngameUIManager.onUIObject = IngameUIManager.onPopup = IngameUIManager.onQuitButton = IngameUIManager.onQuitTitle = false;
		Program.Start();
	}

	// What `show` prints now, of the host in this process.
	public static string Screen()
	{
		TextWriter console = Console.Out;
		StringWriter screen = new StringWriter();
		Console.SetOut(screen);
		Program.Show();
		Console.SetOut(console);
		return screen.ToString();
	}

	public static string Play(string save, params string[] commands)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\"")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			WorkingDirectory = AppContext.BaseDirectory,
		};
		start.Environment["SPACEGAME_SAVE"] = save;
		using (Process p = Process.Start(start))
		{
			p.ErrorDataReceived += (s, e) => { };
			p.BeginErrorReadLine();
			p.StandardInput.Write(string.Join("\n", commands) + "\n");
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output;
		}
	}

	// The value of a key in a save file, or null.
	public static string Saved(string save, string key)
	{
		string line = File.ReadAllLines(save).FirstOrDefault(l => l.StartsWith(key + "\t"));
		return line == null ? null : line.Split('\t')[2];
	}
}

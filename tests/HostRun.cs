using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

// Starts the host as a new process with its commands and a save file of its own, and returns what it printed.
public static class HostRun
{
	// A new save file, holding these lines (key, type, value) if given.
	public static string Save(params string[] lines)
	{
		string path = Path.Combine(Path.GetTempPath(), "spacegame-" + Guid.NewGuid().ToString("N") + ".prefs.txt");
		File.WriteAllLines(path, lines.Select(l => l.Replace(' ', '\t')));
		return path;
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

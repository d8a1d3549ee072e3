// The host: plays Unity's part. Builds the scene and prefabs, loads the scene, runs frames in real time
// (about 30 a second) and takes typed commands, one a line, from standard input:
//   tap NAME | tap PARENT/NAME, drag DX [NAME], wait SECONDS, look, prefs, quit
// Options: --platform NAME (a RuntimePlatform member), --data DIR (where PlayerPrefs and files live).
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string platform = null;
		string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".find-differences");
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--platform") { platform = args[i + 1]; }
			else if (args[i] == "--data") { data = args[i + 1]; }
		}
		Console.OutputEncoding = Encoding.UTF8;
		Launch(data, platform);
		Engine.RealTime = true;

		BlockingCollection<string> lines = new BlockingCollection<string>();
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) { lines.Add(line); }
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();

		while (!lines.IsCompleted)
		{
			if (!lines.TryTake(out string line)) { Engine.Frame(); }
			else if (!Execute(line, Console.Out)) { break; }
		}
		Engine.Quit();
		return 0;
	}

	/// <summary>A clean start of the game on the data folder: the scene is built and loaded.</summary>
	public static void Launch(string dataDir, string platform = null)
	{
		Engine.Reset(dataDir);
		if (platform != null) { Application.platform = Enum.Parse<RuntimePlatform>(platform, true); }
		Engine.Load(new SceneBuilder().Scene);
	}

	/// <summary>Runs one typed command; false for quit.</summary>
	public static bool Execute(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words.FirstOrDefault())
		{
			case "tap":
				GameObject target = Find(arg);
				if (target == null) { output.WriteLine("nothing to tap: " + arg); }
				else { Engine.Tap(target); }
				break;
			case "drag":
				string[] drag = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				GameObject from = drag.Length > 1 ? Find(drag[1]) : null;
				Engine.Drag(from ? from.transform.position : new Vector3(0, -3, 0), float.Parse(drag[0], CultureInfo.InvariantCulture));
				break;
			case "wait":
				Engine.Run(double.Parse(arg, CultureInfo.InvariantCulture));
				break;
			case "look":
				foreach (GameObject root in Engine.Roots) { Look(root, 0, output); }
				break;
			case "prefs":
				foreach (var p in PlayerPrefs.All.OrderBy(p => p.Key, StringComparer.Ordinal)) { output.WriteLine(p.Key + " = " + p.Value); }
				break;
			case "quit":
				return false;
			case null:
				break;
			default:
				output.WriteLine("commands: tap NAME, drag DX [NAME], wait SECONDS, look, prefs, quit");
				break;
		}
		return true;
	}

	/// <summary>The newest live, active object of that name (or PARENT/NAME) with an enabled collider.</summary>
	public static GameObject Find(string path)
	{
		string[] parts = path.Split('/');
		return Engine.Roots.SelectMany(All).LastOrDefault(o => o.name == parts[^1] && Engine.CanTap(o) &&
			(parts.Length == 1 || o.transform.parent?.gameObject.name == parts[^2]));
	}

	static System.Collections.Generic.IEnumerable<GameObject> All(GameObject go) =>
		new[] { go }.Concat(go.transform.Cast<Transform>().SelectMany(c => All(c.gameObject)));

	static void Look(GameObject go, int depth, TextWriter output)
	{
		if (!go.activeSelf) { return; }
		SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
		Collider2D col = go.GetComponent<Collider2D>();
		AudioSource audio = go.GetComponent<AudioSource>();
		Vector3 p = go.transform.position;
		output.WriteLine(new string(' ', depth * 2) + go.name + FormattableString.Invariant($" ({p.x:0.##}, {p.y:0.##})") +
			(sr != null && sr.enabled && sr.sprite != null ? " [" + sr.sprite.name + "]" : "") +
			(col != null && !col.enabled ? " (no tap)" : "") +
			(audio != null && audio.isPlaying ? " (playing)" : ""));
		foreach (Transform c in go.transform) { Look(c.gameObject, depth + 1, output); }
	}
}

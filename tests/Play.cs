using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game as the host does: a clean launch on a data folder, then typed commands, on engine time.</summary>
static class Play
{
	public static string Dir;

	static readonly (FieldInfo, object)[] firstValues = typeof(CmnMng).Assembly.GetTypes()
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly && !f.DeclaringType.ContainsGenericParameters)
		.Select(f => (f, f.GetValue(null))).ToArray();

	static Process geoip;
	static int port;

	/// <summary>The geoip stand-in on a free port, with http_proxy pointing the game's lookup at it.</summary>
	[ModuleInitializer]
	internal static void StartGeoip()
	{
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
		AppDomain.CurrentDomain.ProcessExit += (s, e) => StopGeoip();
		RestartGeoip();
	}

	public static void StopGeoip() { geoip.Kill(); geoip.WaitForExit(); }

	public static void RestartGeoip()
	{
		string root = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(root, "Game.slnx"))) { root = Path.GetDirectoryName(root); }
		geoip = Process.Start(new ProcessStartInfo("python3", $"\"{Path.Combine(root, "stubs", "geoip", "server.py")}\" {port}") { RedirectStandardOutput = true });
		geoip.StandardOutput.ReadLine();
	}

	/// <summary>Launches on a new data folder (or dir, as a later launch), with prefs saved beforehand.</summary>
	public static void Launch(string platform = null, string dir = null, params (string key, object value)[] prefs)
	{
		Dir = dir ?? Directory.CreateTempSubdirectory("game").FullName;
		// A new process: the game's static fields back to their first values.
		foreach ((FieldInfo field, object value) in firstValues) { field.SetValue(null, value); }
		Engine.Output = null;
		Engine.Reset(Dir);
		foreach ((string key, object value) in prefs)
		{
			if (value is int i) { PlayerPrefs.SetInt(key, i); } else { PlayerPrefs.SetString(key, value.ToString()); }
		}
		PlayerPrefs.Save();
		Program.Launch(Dir, platform);
	}

	public static void Do(params string[] commands)
	{
		foreach (string c in commands) { Program.Execute(c, TextWriter.Null); }
	}

	/// <summary>Runs frames, a little wall time apart, until an answer from a server has come.</summary>
	public static void Until(Func<bool> done)
	{
		for (int i = 0; i < 500 && !done(); i++) { System.Threading.Thread.Sleep(10); Engine.Frame(); }
	}

	public static void ToMap(params string[] more) => Do(new[] { "wait 3", "tap Play", "wait 1" }.Concat(more).ToArray());

	public static bool CanTap(string path) => Program.Find(path) != null;

	public static void NoErrors() => Assert.False(Engine.Errors > 0, string.Join("\n", Engine.Logged.Where(l => l.StartsWith("Error"))));

	public static bool Logged(string text) => Engine.Logged.Any(l => l.Contains(text));

	public static string Sprite(string name) => GameObject.Find(name).GetComponent<SpriteRenderer>().sprite?.name;

	/// <summary>A counter as drawn: its digit objects under parent, highest first, blanks left out.</summary>
	public static string Counter(string parent, string digits) => string.Concat(GameObject.Find(parent).transform.Cast<Transform>()
		.Where(t => t.name.StartsWith(digits)).Select(t => t.GetComponent<SpriteRenderer>().sprite?.name[^1..]));

	public static bool Playing(string sound) => GameObject.Find(sound).GetComponent<AudioSource>().isPlaying;
}

static class Saved
{
	/// <summary>A store balance of n cookies, the starter cookies given long ago.</summary>
	public static (string, object)[] Cookies(int n) => new (string, object)[] { ("soomla.balance.currency_cookie", n), ("boolInitialCookies", 1) };
	public static (string, object) Lives(int n) => ("recLifeCnt", n);
	public static (string, object) LastPlay(double minutesAgo) => ("recLastPlay", System.DateTime.Now.AddMinutes(-minutesAgo).ToString(System.Globalization.CultureInfo.InvariantCulture));
}

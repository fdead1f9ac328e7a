using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's game afresh, as a new run with its own saved data, and plays typed commands.
/// </summary>
static class Run {
	public static string prefs;

	public static void Start (int seed = 1) {
		prefs = Path.GetTempFileName();
		File.Delete(prefs);
		Restart(seed);
	}

	/// <summary>
	/// A new run of the program on the same saved data.
	/// </summary>
	public static void Restart (int seed = 1) {
		typeof(Single).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		PlayerPrefs.path = prefs;
		UnityEngine.Random.seed = seed;
		Game.Start();
	}

	public static void Do (params string[] lines) {
		foreach (string line in lines) { Game.Execute(line); }
	}

	public static GameObject Find (string path) { return Game.Find(path); }

	public static T Get<T> (string path) where T : Component { return Game.Find(path).GetComponent<T>(); }

	public static string Text (string path) { return Get<GUIText>(path).text; }

	/// <summary>
	/// From the logo to a stage, with Ready and Go over.
	/// </summary>
	public static LevelInitial Stage (int index) {
		Do("wait 3.2", "load " + index, "wait 3");
		return LevelInitial.inst;
	}
}

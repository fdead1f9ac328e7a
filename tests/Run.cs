using System.Globalization;
using System.IO;
using System.Linq;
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
	/// From the logo to a stage, with Ready and Go over and the first monsters solid.
	/// </summary>
	public static LevelInitial Stage (int index) {
		Do("wait 3.2", "load " + index, "wait 4");
		return LevelInitial.inst;
	}

	/// <summary>
	/// Puts the object on the target and back, as the hammer's swing or a step of the player.
	/// </summary>
	public static void Touch (string name, Component target) {
		Vector3 back = Find(name).transform.position;
		Do(Move(name, target.transform.position), Move(name, back));
	}

	public static string Move (string name, Vector3 p) {
		return string.Format(CultureInfo.InvariantCulture, "move {0} {1} {2} {3}", name, p.x, p.y, p.z);
	}

	public static T[] All<T> () where T : Component {
		return Host.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();
	}
}

/*
 * Turns each typed line into an engine action. Start clears the host, registers the scenes and
 * asks for scene 0. Execute passes each line to Perform, which splits it into words, finds the
 * target object with Find and acts on it. After a click, move, send or set that succeeds, Perform
 * runs one frame with Host.Frame so the change is processed; show and comment lines run none. Show
 * and Format print an object's path, state and public fields by reflection. Find and Show read
 * Host.Objects, so registered prefabs are never found.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part: starts the game and carries out typed commands (wait, click, move, send, set,
/// load, show).
/// </summary>
public static class Game {
	public static void Start () {
		Host.Reset();
		Scenes.Register();
		Application.LoadLevel(0);
		// One frame runs before the first command is read.
		Host.Frame();
	}

	/// <summary>
	/// A value that can't be read (a number, a field's type) is said in one line and the run goes on.
	/// </summary>
	public static void Execute (string line) {
		try { Perform(line); }
		catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException || e is OverflowException) {
			// Only these four exception types are reported here; any other leaves Execute.
			Console.WriteLine("Bad value in: " + line.Trim());
		}
	}

	static void Perform (string line) {
		// A null separator array splits on any whitespace, and RemoveEmptyEntries drops the gaps,
		// so "  move  Player 1 0 2" gives five words.
		string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # do nothing and run no frame.
		if (words.Length == 0 || words[0].StartsWith("#")) { return; }
		string command = words[0];
		// "wait 1.5" runs 75 frames of Host.step (0.02 s); the half-step margin in Run keeps float
		// drift from adding a 76th.
		if (command == "wait" && words.Length == 2) { Host.Run(Number(words[1])); return; }
		if (command == "load" && words.Length == 2) {
			int index;
			// "load 3" loads build index 3, while a word that is not a number, as in "load Map1",
			// is taken as a scene name.
			if (int.TryParse(words[1], out index)) { Application.LoadLevel(index); }
			else { Application.LoadLevel(line.Trim().Substring(5)); }
			Host.Frame();
			return;
		}
		if (command == "show" && words.Length == 1) {
			// Without an object name, show lists the full path of every active object.
			foreach (GameObject each in Host.Objects.Where(o => o.activeInHierarchy)) { Console.WriteLine(Path(each.transform)); }
			return;
		}
		// Every command left needs an object name in words[1].
		if (words.Length < 2 || !new[] { "click", "move", "send", "set", "show" }.Contains(command)) {
			Console.WriteLine("Unknown command: " + line.Trim());
			return;
		}
		GameObject go = Find(words[1]);
		if (go == null) {
			Console.WriteLine("No object " + words[1]);
			return;
		}
		// Shown with a name, an object's details print and no frame runs.
		if (command == "show") { Show(go); return; }
		if (command == "click" && words.Length == 2) {
			// The press is only queued; the Frame at the end delivers OnMouseDown and then
			// OnMouseUp.
			Host.Press(go);
		}
		else if (command == "move" && words.Length == 5) {
			go.transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
		}
		else if (command == "send" && words.Length >= 3) {
			object value = null;
			// "send Crystal Hit 2" passes an int, "send Crystal Hit 2.5" a float, and three words
			// pass null.
			if (words.Length > 3) { value = words[3].Contains(".") ? (object)Number(words[3]) : int.Parse(words[3], CultureInfo.InvariantCulture); }
			go.SendMessage(words[2], value, SendMessageOptions.RequireReceiver);
		}
		else if (command == "set" && words.Length == 5) {
			// The component is matched by its short type name and only among the object's own
			// components.
			Component c = Components(go).FirstOrDefault(k => k.GetType().Name == words[2]);
			FieldInfo f = c == null ? null : c.GetType().GetField(words[3]);
			if (f == null) {
				Console.WriteLine("No field " + words[2] + "." + words[3] + " on " + words[1]);
				return;
			}
			// Enum fields take a member name; other types go through Convert.ChangeType, so "set
			// Level LevelInitial LEVELSTATE 3" stores the int 3.
			f.SetValue(c, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, words[4]) : Convert.ChangeType(words[4], f.FieldType, CultureInfo.InvariantCulture));
		}
		else {
			Console.WriteLine("Unknown command: " + line.Trim());
			return;
		}
		Host.Frame();
	}

	static float Number (string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>
	/// An object by name, or by a path such as GUI-Passed/Replay; an active one first.
	/// </summary>
	public static GameObject Find (string path) {
		string[] names = path.Split('/');
		// Any object with the first name is a candidate, not only roots; sorting on
		// !activeInHierarchy puts active ones (false) first, and OrderBy keeps the rest in list
		// order.
		GameObject[] candidates = Host.Objects.Where(o => o.name == names[0]).OrderBy(o => !o.activeInHierarchy).ToArray();
		foreach (GameObject candidate in candidates) {
			Transform t = candidate.transform;
			// Each further name steps one level down through Transform.Find; a missing step leaves
			// t null and the next candidate is tried.
			for (int i = 1; i < names.Length && t != null; i++) { t = t.Find(names[i]); }
			if (t != null) { return t.gameObject; }
		}
		return null;
	}

	/// <summary>
	/// The object's own components, without its children's.
	/// </summary>
	static Component[] Components (GameObject go) {
		// GetComponentsInChildren also returns the children's components, so the filter keeps only
		// those on go itself.
		return go.GetComponentsInChildren<Component>().Where(k => k.gameObject == go).ToArray();
	}

	/// <summary>
	/// Recursion to the root builds paths such as "GUI-Passed/Replay".
	/// </summary>
	static string Path (Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

	static void Show (GameObject go) {
		Console.WriteLine(Path(go.transform) + (go.activeInHierarchy ? " active" : " inactive") + " at " + go.transform.position);
		// The Transform is skipped because the position has already been printed.
		foreach (Component c in Components(go).Where(k => !(k is Transform))) {
			var fields = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public);
			Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", fields.Select(f => f.Name + "=" + Format(f.GetValue(c)))));
		}
	}

	static string Format (object value) {
		if (value is UnityEngine.Object) {
			UnityEngine.Object o = (UnityEngine.Object)value;
			// The bool conversion of a Unity object is false when it is null or destroyed, so such
			// a reference prints as "null".
			if (!o) { return "null"; }
			return value is Material ? ((Material)value).color.ToString() : o.name;
		}
		if (value is string || value == null) { return value == null ? "null" : "\"" + value + "\""; }
		// Long collections print only their count, so a 76-slot mission table shows as "[76
		// items]".
		if (value is ICollection && ((ICollection)value).Count > 20) { return "[" + ((ICollection)value).Count + " items]"; }
		if (value is IEnumerable) { return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Format)) + "]"; }
		// Numbers print in invariant culture, with a dot, whatever the machine's locale.
		if (value is IFormattable) { return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture); }
		// Other class instances, such as a Single.MissionData, print their public fields in
		// braces; structs that are not formattable fall through to ToString.
		if (value.GetType().IsClass) { return "{" + string.Join(", ", value.GetType().GetFields().Select(f => f.Name + "=" + Format(f.GetValue(value)))) + "}"; }
		return value.ToString();
	}
}

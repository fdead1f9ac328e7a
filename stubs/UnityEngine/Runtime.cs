// A stand-in for the engine (UnityEngine): time, scenes, resources, physics, GUI drawing and saved
// preferences as the game scripts use them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {
	public static class Time {
		internal static double now;
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)now; } }
	}

	public static class Screen {
		public static int width = 640;
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }
		public static bool isEditor { get { return false; } }

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void LoadLevel (string name) { Host.pendingScene = name; }
		public static void LoadLevel (int index) { Host.pendingScene = index; }
	}

	public static class Resources {
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load (string path) {
			Object asset;
			return assets.TryGetValue(path, out asset) ? asset : null;
		}

		/// <summary>
		/// A component type gives the prefab's component, such as its Transform.
		/// </summary>
		public static T Load<T> (string path) where T : Object {
			Object asset = Load(path);
			GameObject go = asset as GameObject;
			if (go != null && typeof(Component).IsAssignableFrom(typeof(T))) {
				return (T)(Object)go.components.Find(c => c is T);
			}
			return asset as T;
		}
	}

	public static class Physics {
		static List<Tuple<Collider, Collider>> touching = new List<Tuple<Collider, Collider>>();

		static List<Collider> Colliders () {
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Host.objects) {
				Collider c = go.GetComponent<Collider>();
				if (c != null && c.enabled && go.activeInHierarchy) { list.Add(c); }
			}
			return list;
		}

		/// <summary>
		/// The nearest collider in the mask within the distance, skipping one that holds the origin.
		/// </summary>
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float distance, int layerMask) {
			hitInfo = new RaycastHit();
			float nearest = distance;
			foreach (Collider c in Colliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) { continue; }
				Vector3 oc = ray.origin - c.transform.position;
				float outside = Vector3.Dot(oc, oc) - c.radius * c.radius;
				float b = Vector3.Dot(oc, ray.direction);
				if (outside <= 0 || b * b - outside < 0) { continue; }
				float d = -b - (float)Math.Sqrt(b * b - outside);
				if (d >= 0 && d <= nearest) {
					nearest = d;
					hitInfo.transform = c.transform;
				}
			}
			return hitInfo.transform != null;
		}

		static bool Related (Transform a, Transform b) {
			for (Transform t = a.parent; t != null; t = t.parent) { if (t == b) { return true; } }
			for (Transform t = b.parent; t != null; t = t.parent) { if (t == a) { return true; } }
			return false;
		}

		/// <summary>
		/// Sends OnTriggerEnter, OnTriggerStay and OnTriggerExit to both sides of each pair of
		/// overlapping colliders; parts of one object (a parent and its child) do not meet.
		/// </summary>
		internal static void Step () {
			List<Collider> list = Colliders();
			List<Tuple<Collider, Collider>> now = new List<Tuple<Collider, Collider>>();
			for (int i = 0; i < list.Count; i++) {
				for (int j = i + 1; j < list.Count; j++) {
					Collider a = list[i], b = list[j];
					if (Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius && !Related(a.transform, b.transform)) {
						now.Add(Tuple.Create(a, b));
					}
				}
			}
			List<Tuple<Collider, Collider>> before = touching;
			touching = now;
			foreach (Tuple<Collider, Collider> pair in now) { Trigger(pair, before.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter"); }
			foreach (Tuple<Collider, Collider> pair in before) {
				if (!now.Contains(pair)) { Trigger(pair, "OnTriggerExit"); }
			}
		}

		static void Trigger (Tuple<Collider, Collider> pair, string message) {
			pair.Item1.gameObject.Receive(message, pair.Item2);
			pair.Item2.gameObject.Receive(message, pair.Item1);
		}

		internal static void Clear () { touching.Clear(); }
	}

	public static class GUI {
		public static Matrix4x4 matrix = Matrix4x4.identity;

		/// <summary>
		/// What DrawTexture was given this frame, with the matrix in force then.
		/// </summary>
		public static readonly List<Tuple<Rect, Texture, Matrix4x4>> drawn = new List<Tuple<Rect, Texture, Matrix4x4>>();

		public static void DrawTexture (Rect position, Texture image) { drawn.Add(Tuple.Create(position, image, matrix)); }
	}

	public static class GUIUtility {
		/// <summary>
		/// Turns GUI.matrix by angle degrees about the pivot.
		/// </summary>
		public static void RotateAroundPivot (float angle, Vector2 pivotPoint) {
			float c = (float)Math.Cos(angle * Mathf.Deg2Rad), s = (float)Math.Sin(angle * Mathf.Deg2Rad);
			Matrix4x4 turn = new Matrix4x4 {
				m00 = c, m01 = -s, m03 = pivotPoint.x - c * pivotPoint.x + s * pivotPoint.y,
				m10 = s, m11 = c, m13 = pivotPoint.y - s * pivotPoint.x - c * pivotPoint.y
			};
			GUI.matrix = turn * GUI.matrix;
		}
	}

	/// <summary>
	/// Keeps its values in a small text file of key=value lines, written on Save.
	/// </summary>
	public static class PlayerPrefs {
		static string file = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		public static string path {
			get { return file; }
			set { file = value; values = null; }
		}

		static Dictionary<string, int> Values () {
			if (values == null) {
				values = new Dictionary<string, int>();
				if (File.Exists(file)) {
					foreach (string line in File.ReadAllLines(file)) {
						int eq = line.LastIndexOf('=');
						if (eq > 0) { values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1), CultureInfo.InvariantCulture); }
					}
				}
			}
			return values;
		}

		public static int GetInt (string key) {
			int value;
			return Values().TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt (string key, int value) { Values()[key] = value; }

		public static void Save () {
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in Values()) { lines.Add(pair.Key + "=" + pair.Value.ToString(CultureInfo.InvariantCulture)); }
			File.WriteAllLines(file, lines);
		}
	}
}

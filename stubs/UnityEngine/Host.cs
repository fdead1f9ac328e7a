// A stand-in for the engine (UnityEngine): the player loop, scene loading and the few calls the
// host program makes in place of the engine's editor and build (scenes, prefabs, frames, presses).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Host {
		/// <summary>
		/// Real time of one frame.
		/// </summary>
		public const float step = 0.02f;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static object pendingScene;
		internal static int frame;
		static GameObject pressed;
		static List<Tuple<string, int, Action>> scenes = new List<Tuple<string, int, Action>>();

		/// <summary>
		/// The objects of the loaded scenes, including inactive ones; prefabs are not among them.
		/// </summary>
		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		/// <summary>
		/// Forgets every object, scene, asset and clock, as a new run of the program.
		/// </summary>
		public static void Reset () {
			foreach (GameObject go in objects.ToArray()) { Remove(go); }
			destroyQueue.Clear();
			scenes.Clear();
			Resources.assets.Clear();
			Physics.Clear();
			pendingScene = null;
			pressed = null;
			frame = 0;
			Time.now = 0;
			Time.timeScale = 1;
			GUI.matrix = Matrix4x4.identity;
		}

		public static void RegisterScene (string name, int buildIndex, Action build) { scenes.Add(Tuple.Create(name, buildIndex, build)); }

		/// <summary>
		/// A registered prefab leaves the scene: it never wakes or updates, only its copies do.
		/// </summary>
		public static void RegisterResource (string name, Object asset) {
			GameObject go = asset as GameObject;
			if (go != null) {
				foreach (Transform t in go.GetComponentsInChildren<Transform>()) { objects.Remove(t.gameObject); }
			}
			Resources.assets[name] = asset;
		}

		/// <summary>
		/// Pressed and released in the next frame, after the Start phase: OnMouseDown, then OnMouseUp.
		/// </summary>
		public static void Press (GameObject go) { pressed = go; }

		public static void Run (float seconds) {
			for (float t = 0; t < seconds - step / 2; t += step) { Frame(); }
		}

		/// <summary>
		/// One frame: Start where due, triggers, a press, Update, coroutines and invokes,
		/// LateUpdate, OnGUI, then the destroys and the scene load asked for during the frame.
		/// </summary>
		public static void Frame () {
			frame++;
			Time.deltaTime = step * Time.timeScale;
			Time.now += Time.deltaTime;
			Each(b => { if (!b.started) { b.started = true; b.Call("Start", null); } }, true);
			Physics.Step();
			if ((object)pressed != null) {
				pressed.Receive("OnMouseDown", null);
				pressed.Receive("OnMouseUp", null);
				pressed = null;
			}
			Each(b => b.Call("Update", null));
			foreach (MonoBehaviour b in Behaviours()) {
				foreach (Routine r in b.routines.ToArray()) {
					if (b.routines.Contains(r) && r.frame < frame && Time.now >= r.wakeAt && b.gameObject.activeInHierarchy) { b.Advance(r); }
				}
			}
			Each(b => b.Call("LateUpdate", null));
			GUI.drawn.Clear();
			Each(b => b.Call("OnGUI", null));
			EndFrame();
		}

		static List<MonoBehaviour> Behaviours () {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray()) {
				if (go.activeInHierarchy) { list.AddRange(go.components.FindAll(c => c is MonoBehaviour).ConvertAll(c => (MonoBehaviour)c)); }
			}
			return list;
		}

		/// <summary>
		/// Runs the action on each enabled script of an active object, as it stands at that moment;
		/// past the Start phase, only on scripts that have started.
		/// </summary>
		static void Each (Action<MonoBehaviour> action, bool starting = false) {
			foreach (MonoBehaviour b in Behaviours()) {
				if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy && (starting || b.started)) { action(b); }
			}
		}

		/// <summary>
		/// Awake, once, for the scripts of an active object and its active descendants.
		/// </summary>
		internal static void Wake (GameObject go) {
			if (!go.activeInHierarchy) { return; }
			foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>()) {
				if (!b.awoken) {
					b.awoken = true;
					b.Call("Awake", null);
				}
			}
		}

		static void EndFrame () {
			foreach (Object o in destroyQueue.ToArray()) { Remove(o); }
			destroyQueue.Clear();
			if (pendingScene != null) {
				object wanted = pendingScene;
				pendingScene = null;
				Load(wanted);
			}
		}

		static void Remove (Object o) {
			GameObject go = o as GameObject;
			if ((object)go == null) {
				Component c = (Component)o;
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray()) { Remove(child.gameObject); }
			foreach (Component c in go.components) {
				c.destroyed = true;
				if (c is MonoBehaviour) { ((MonoBehaviour)c).routines.Clear(); }
			}
			go.transform.parent = null;
			go.destroyed = true;
			objects.Remove(go);
		}

		/// <summary>
		/// Destroys every object not kept by DontDestroyOnLoad and builds the scene; a name or
		/// index with no builder gives an empty scene.
		/// </summary>
		static void Load (object wanted) {
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null && !go.keep) { Remove(go); }
			}
			Tuple<string, int, Action> scene = scenes.Find(s => wanted.Equals(s.Item1) || wanted.Equals(s.Item2));
			Application.loadedLevel = scene != null ? scene.Item2 : -1;
			Console.WriteLine("Loaded scene " + (scene != null ? scene.Item1 : wanted));
			if (scene != null && scene.Item3 != null) { scene.Item3(); }
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null) { Wake(go); }
			}
		}

		internal static void Log (MonoBehaviour b, string method, Exception e) {
			Console.WriteLine("Exception in " + b.GetType().Name + "." + method + ": " + e);
		}
	}
}

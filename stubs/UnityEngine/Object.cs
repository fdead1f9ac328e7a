// A stand-in for the engine (UnityEngine), written from what the game scripts call: objects,
// components, messages and coroutines. No renderer, no audio output, no editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Alive (Object o) { return (object)o != null && !o.destroyed; }

		// A destroyed object equals null, as in the engine.
		public static bool operator == (Object a, Object b) {
			if (!Alive(a) || !Alive(b)) { return !Alive(a) && !Alive(b); }
			return ReferenceEquals(a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return Alive(o); }
		/// <summary>
		/// Equals compares references only, so a destroyed object's Equals(null) is false here; in
		/// Unity, Equals goes through the same null-aware comparison as ==, giving true.
		/// </summary>
		public override bool Equals (object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode () { return base.GetHashCode(); }

		/// <summary>
		/// Only a GameObject can be cloned: passing a Component throws ArgumentException here,
		/// whereas Unity clones the component's GameObject and returns the matching component of
		/// the copy.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject prefab = original as GameObject;
			if (!prefab) { throw new ArgumentException("The Object you want to instantiate is null."); }
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = prefab.Copy(map);
			copy.name = prefab.name + "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.rotation = rotation;
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Value is MonoBehaviour) { Remap((MonoBehaviour)pair.Value, map); }
				if (pair.Value is GameObject) { Host.objects.Add((GameObject)pair.Value); }
			}
			Host.Wake(copy);
			return copy;
		}

		// A copied script that points into its own prefab points into the copy instead.
		static void Remap (MonoBehaviour b, Dictionary<Object, Object> map) {
			for (Type type = b.GetType(); type != typeof(MonoBehaviour); type = type.BaseType) {
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					Object value = f.GetValue(b) as Object;
					if ((object)value != null && map.ContainsKey(value)) { f.SetValue(b, map[value]); }
				}
			}
		}

		public static void Destroy (Object obj) { Host.destroyQueue.Add(obj); }

		public static void DontDestroyOnLoad (Object target) {
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.keep = true;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		internal bool active = true;
		internal bool keep;
		internal List<Component> components = new List<Component>();

		public GameObject (string name) {
			this.name = name;
			AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			active = value;
			if (value) { Host.Wake(this); }
			else { foreach (MonoBehaviour b in GetComponentsInChildren<MonoBehaviour>()) { b.routines.Clear(); } }
		}

		public T AddComponent<T> () where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T> () where T : Component {
			foreach (Component c in components) {
				if (c is T) { return (T)c; }
			}
			return null;
		}

		/// <summary>
		/// The object's own components first, then those of its active descendants, depth first.
		/// </summary>
		public T[] GetComponentsInChildren<T> () where T : Component {
			List<T> list = new List<T>();
			Collect(list);
			return list.ToArray();
		}

		void Collect<T> (List<T> list) where T : Component {
			foreach (Component c in components) {
				if (c is T) { list.Add((T)c); }
			}
			foreach (Transform child in transform.children) {
				if (child.gameObject.active) { child.gameObject.Collect(list); }
			}
		}

		/// <summary>
		/// Only an exact name matches; Unity's GameObject.Find also accepts a path such as
		/// Parent/Child.
		/// </summary>
		public static GameObject Find (string name) {
			foreach (GameObject go in Host.objects) {
				if (go.name == name && go.activeInHierarchy) { return go; }
			}
			return null;
		}

		public static GameObject FindWithTag (string tag) {
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		public static GameObject FindGameObjectWithTag (string tag) { return FindWithTag(tag); }

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Host.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}

		public void SendMessage (string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage (string methodName, object value, SendMessageOptions options) {
			Require(methodName, Receive(methodName, value), options);
		}

		public void BroadcastMessage (string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		public void BroadcastMessage (string methodName, object value, SendMessageOptions options) {
			int received = 0;
			foreach (Transform t in GetComponentsInChildren<Transform>()) { received += t.gameObject.Receive(methodName, value); }
			Require(methodName, received, options);
		}

		internal static void Require (string methodName, int received, SendMessageOptions options) {
			if (received == 0 && options == SendMessageOptions.RequireReceiver) {
				Console.WriteLine("SendMessage " + methodName + " has no receiver!");
			}
		}

		/// <summary>
		/// Calls the named method on every script of this object; an inactive object gets nothing.
		/// </summary>
		internal int Receive (string methodName, object value) {
			if (!activeInHierarchy) { return 0; }
			int received = 0;
			foreach (Component c in components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.Call(methodName, value)) { received++; }
			}
			return received;
		}

		internal GameObject Copy (Dictionary<Object, Object> map) {
			GameObject copy = (GameObject)MemberwiseClone();
			copy.keep = false;
			copy.components = new List<Component>();
			map[this] = copy;
			foreach (Component c in components) {
				Component cc = c.Clone();
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			copy.transform.children = new List<Transform>();
			foreach (Transform child in transform.children) {
				child.gameObject.Copy(map).transform.parent = copy.transform;
			}
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T> () where T : Component { return gameObject.GetComponentsInChildren<T>(); }

		public void SendMessage (string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, null, options); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage (string methodName, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage (string methodName, object value, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, value, options); }

		/// <summary>
		/// The object, then each parent in turn.
		/// </summary>
		public void SendMessageUpwards (string methodName, SendMessageOptions options) {
			int received = 0;
			for (Transform t = transform; t != null; t = t.parent) { received += t.gameObject.Receive(methodName, null); }
			GameObject.Require(methodName, received, options);
		}

		internal virtual Component Clone () { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		internal List<Routine> routines = new List<Routine>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		public void StartCoroutine (string methodName) { Call(methodName, null); }
		public void StartCoroutine (string methodName, object value) { Call(methodName, value); }
		/// <summary>
		/// This also drops a pending Invoke of the same name, because Invoke runs under the
		/// method's own name; in Unity, StopCoroutine leaves invokes alone and only CancelInvoke
		/// stops them.
		/// </summary>
		public void StopCoroutine (string methodName) { routines.RemoveAll(r => r.name == methodName); }
		public void Invoke (string methodName, float time) { Run(methodName, Delay(methodName, time)); }

		IEnumerator Delay (string methodName, float time) {
			yield return new WaitForSeconds(time);
			Call(methodName, null);
		}

		internal override Component Clone () {
			MonoBehaviour copy = (MonoBehaviour)base.Clone();
			copy.awoken = copy.started = false;
			copy.routines = new List<Routine>();
			return copy;
		}

		/// <summary>
		/// Calls a method by name, public or private; one that returns IEnumerator runs as a
		/// coroutine kept under that name. False when the script has no such method.
		/// </summary>
		internal bool Call (string methodName, object value) {
			MethodInfo m = Method(GetType(), methodName);
			if (m == null) { return false; }
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1) {
				Type type = ps[0].ParameterType;
				args = new object[] { value != null && !type.IsInstanceOfType(value) ? Convert.ChangeType(value, type) : value };
			}
			try {
				IEnumerator e = m.Invoke(this, args) as IEnumerator;
				if (e != null) { Run(methodName, e); }
			}
			catch (TargetInvocationException e) {
				Host.Log(this, methodName, e.InnerException);
			}
			return true;
		}

		static MethodInfo Method (Type type, string methodName) {
			string key = type.FullName + "." + methodName;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (candidate.Name == methodName && candidate.GetParameters().Length <= 1) { m = candidate; break; }
					}
				}
				methods[key] = m;
			}
			return m;
		}

		void Run (string methodName, IEnumerator e) {
			Routine r = new Routine { name = methodName, e = e };
			routines.Add(r);
			Advance(r);
		}

		/// <summary>
		/// Runs the coroutine to its next yield. WaitForSeconds resumes once scaled time has run
		/// that far; any other yield resumes next frame.
		/// </summary>
		internal void Advance (Routine r) {
			bool more;
			try { more = r.e.MoveNext(); }
			catch (Exception e) { Host.Log(this, r.name, e); more = false; }
			if (!more) { routines.Remove(r); return; }
			WaitForSeconds w = r.e.Current as WaitForSeconds;
			r.wakeAt = w != null ? Time.now + w.seconds : 0;
			r.frame = Host.frame;
		}
	}

	internal class Routine {
		public string name;
		public IEnumerator e;
		public double wakeAt;
		public int frame;
	}

	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;

		public Transform parent {
			get { return parentTransform; }
			// Reparenting keeps localPosition, so the world position moves with the new parent;
			// Unity's parent setter keeps the world position instead.
			set {
				if (parentTransform != null) { parentTransform.children.Remove(this); }
				parentTransform = value;
				if (value != null) { value.children.Add(this); }
			}
		}

		/// <summary>
		/// The parent's position plus the parent's rotation of localPosition.
		/// </summary>
		public Vector3 position {
			// Neither the getter nor the setter applies any parent's localScale, unlike Unity,
			// where a scaled parent also scales its children's positions.
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }
		public Vector3 TransformDirection (Vector3 direction) { return rotation * direction; }

		/// <summary>
		/// A direct child by name, inactive ones too.
		/// </summary>
		public Transform Find (string name) { return children.Find(c => c.name == name); }
		/// <summary>
		/// Neither this nor Find splits on '/', so a path like Crystal/Crystal2 finds nothing here,
		/// while Unity's Transform.Find walks such paths.
		/// </summary>
		public Transform FindChild (string name) { return Find(name); }

		internal override Component Clone () {
			Transform copy = (Transform)base.Clone();
			copy.parentTransform = null;
			return copy;
		}
	}
}

// A stand-in for the engine (UnityEngine): the components and assets that the game scripts use.
// Art and sound are blank, named objects; nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Every collider is a sphere of this radius at the transform's position.
	/// </summary>
	public class Collider : Component {
		public bool enabled = true;
		public float radius = 0.5f;
	}

	public class SphereCollider : Collider {}

	public class Rigidbody : Component {}

	public enum PlayMode { StopSameLayer, StopAll }

	public enum WrapMode { Once, ClampForever }

	public class AnimationState {
		public float speed = 1;
		public float length = 1;
		public WrapMode wrapMode;
	}

	public class Animation : Behaviour {
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;

		/// <summary>
		/// A clip that the host did not set up is a blank one of 1 s.
		/// </summary>
		public AnimationState this[string name] {
			get {
				if (!states.ContainsKey(name)) { states[name] = new AnimationState(); }
				return states[name];
			}
		}

		public void Play (string animation) { playing = animation; }
		public void Play (string animation, PlayMode mode) { playing = animation; }
		public void CrossFade (string animation, float fadeLength) { playing = animation; }
		public bool IsPlaying (string name) { return playing == name; }

		internal override Component Clone () {
			Animation copy = (Animation)base.Clone();
			copy.states = new Dictionary<string, AnimationState>();
			foreach (KeyValuePair<string, AnimationState> s in states) {
				copy.states[s.Key] = new AnimationState { speed = s.Value.speed, length = s.Value.length, wrapMode = s.Value.wrapMode };
			}
			return copy;
		}
	}

	public class AudioClip : Object {}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool mute;
		public bool loop;
		public bool isPlaying;

		public void Play () { isPlaying = true; }
	}

	public class Texture : Object {}

	public class Texture2D : Texture {}

	public class GUITexture : Behaviour {
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public class GUIText : Behaviour {
		public string text = "";
	}

	public class Shader : Object {
		public static Shader Find (string name) { return new Shader { name = name }; }
	}

	public class Material : Object {
		public Color color = Color.white;
		public Shader shader;
	}

	public class Renderer : Component {
		public Material[] materials = { new Material() };
		/// <summary>
		/// Returns the shared first material, while Unity's Renderer.material gives a copy that
		/// belongs to that renderer.
		/// </summary>
		public Material material { get { return materials[0]; } set { materials[0] = value; } }

		internal override Component Clone () {
			Renderer copy = (Renderer)base.Clone();
			copy.materials = Array.ConvertAll(materials, m => new Material { name = m.name, color = m.color, shader = m.shader });
			return copy;
		}
	}

	public class SkinnedMeshRenderer : Renderer {}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		/// <summary>
		/// The type is ignored here, while Unity adds the required component when the script is
		/// added.
		/// </summary>
		public RequireComponent (Type requiredComponent) {}
	}

	public class ExecuteInEditMode : Attribute {}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}
}

// Stand-in for the Unity engine: objects, components, behaviours and the plain asset holders that
// the game's scripts use. It draws nothing and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;

		// Clones the object with its components, their fields copied, so assets stay shared with
		// the prefab; the clone is in the scene at once and Awake runs on it.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			var source = (GameObject)original;
			var clone = new GameObject(source.name) { tag = source.tag };
			// Its first component is its Transform, made anew.
			foreach (var component in source.components.Skip(1)) clone.Attach(component.Copy());
			clone.transform.localScale = source.transform.localScale;
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			// Particle prefabs destroy themselves once they have played.
			if (clone.particleEmitter != null) Destroy(clone, 2.0f);
			Engine.Awake(clone);
			return clone;
		}

		public static void Destroy (Object obj) {
			Destroy(obj, 0);
		}

		// The object is removed at the end of the frame once that much game time has passed.
		public static void Destroy (Object obj, float t) {
			var go = (GameObject)obj;
			go.destroyAt = Math.Min(go.destroyAt, Engine.now + t);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		internal List<Component> components = new List<Component>();
		internal double destroyAt = double.MaxValue;

		// A new object is in the scene, as in Unity; Engine.Prefab makes one that is not.
		public GameObject (string name) {
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public T AddComponent<T> () where T : Component, new() {
			return (T)Attach(new T());
		}

		internal Component Attach (Component component) {
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T> () where T : Component {
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent (Type type) {
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		// Calls the named method on each of the object's behaviours that has it.
		public void SendMessage (string methodName, object value) {
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Call(methodName, value);
		}

		// Finds a live object of the scene by its name.
		public static GameObject Find (string name) {
			return Engine.objects.FirstOrDefault(go => go.name == name);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Animation animation { get { return gameObject.animation; } }
		public GUIText guiText { get { return gameObject.guiText; } }
		public Camera camera { get { return gameObject.camera; } }
		public ParticleEmitter particleEmitter { get { return gameObject.particleEmitter; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }
		internal Component Copy () { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		// Runs the routine at once to its first yield; the engine resumes it in later frames.
		public Coroutine StartCoroutine (IEnumerator routine) {
			var coroutine = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public Coroutine StartCoroutine (string methodName) {
			return StartCoroutine((IEnumerator)Call(methodName, null));
		}

		public Coroutine StartCoroutine (string methodName, object value) {
			return StartCoroutine((IEnumerator)Call(methodName, value));
		}

		// Calls one of the script's own methods by name, with the value where it takes one.
		internal object Call (string methodName, object value) {
			var method = GetType().GetMethod(methodName);
			if (method == null) return null;
			return method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int resumeFrame;
		internal double resumeAt;

		internal void Step () {
			if (!routine.MoveNext()) {
				Engine.coroutines.Remove(this);
				return;
			}
			var wait = routine.Current as WaitForSeconds;
			resumeFrame = Engine.frame + 1;
			resumeAt = wait == null ? 0 : Engine.now + wait.seconds;
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Renderer : Component {
		public Material material;
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public bool loop;
		// The one-shots heard, by name: one whose source is gone at the end of its frame is cut off.
		public static List<string> heard = new List<string>();
		internal static List<(AudioSource source, AudioClip clip)> started = new List<(AudioSource, AudioClip)>();
		public void Play () { }
		public void PlayOneShot (AudioClip clip) { started.Add((this, clip)); }
	}

	public class Animation : Component {
		public void CrossFade (string animation) { }
	}

	public class GUIText : Component {
		public string text;
		Material own;
		// Each pop-up fades its own material.
		public Material material { get { return own ?? (own = new Material()); } set { own = value; } }
	}

	public class GUITexture : Component {
		public Texture texture;
		public Rect pixelInset;
	}

	public class ParticleEmitter : Component {
		public float minSize;
		public float maxSize;
	}

	public class Texture : Object {
		public int width;
		public int height;
	}

	public class Texture2D : Texture {
		public Texture2D (int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object {
		public Texture mainTexture;
		public Color color = Color.white;
	}

	public class TextAsset : Object {
		public string text { get; }
		public TextAsset (string text) { this.text = text; }
	}

	public class AudioClip : Object {
	}

	public class GUIStyle {
	}
}

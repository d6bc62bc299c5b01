// Stand-in for the Unity engine: its player loop, scenes, time, input, GUI, saved values and the
// device. It draws nothing and plays nothing; the start registers the scenes and runs the frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Engine {
		// A builder for each scene name, registered by the start.
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static string scene;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static string nextScene;
		internal static int frame;
		internal static double now;

		// An object that is not in the scene, for Instantiate to copy.
		public static GameObject Prefab (string name) {
			var go = new GameObject(name);
			objects.Remove(go);
			return go;
		}

		// Every object of the scene is destroyed, the named scene is built and Awake runs on it.
		public static void Load (string name) {
			foreach (var go in objects.ToList()) Remove(go);
			scene = name;
			nextScene = null;
			scenes[name]();
			foreach (var go in objects.ToList()) Awake(go);
		}

		public static List<T> Live<T> () where T : Component {
			return objects.SelectMany(go => go.components.OfType<T>()).ToList();
		}

		internal static void Awake (GameObject go) {
			go.SendMessage("Awake", null);
		}

		// One frame of 1/30 s: Start, physics, Update, coroutines, OnGUI, then destroys, a scene
		// load that was asked for, and the sounds whose source is left.
		public static void Frame () {
			frame++;
			now += Time.deltaTime;
			foreach (var behaviour in Live<MonoBehaviour>().Where(b => !b.started)) {
				behaviour.started = true;
				behaviour.Call("Start", null);
			}
			Physics.Step();
			foreach (var behaviour in Live<MonoBehaviour>().Where(b => b.started)) behaviour.Call("Update", null);
			foreach (var coroutine in coroutines.ToList())
				if (coroutines.Contains(coroutine) && frame >= coroutine.resumeFrame && now >= coroutine.resumeAt - 1e-6) coroutine.Step();
			GUI.drawn.Clear();
			foreach (var behaviour in Live<MonoBehaviour>()) behaviour.Call("OnGUI", null);
			foreach (var go in objects.Where(go => go.destroyAt <= now + 1e-6).ToList()) Remove(go);
			Input.wasHeld = Input.held;
			Input.back = false;
			if (nextScene != null) Load(nextScene);
			AudioSource.heard.AddRange(AudioSource.started.Where(s => objects.Contains(s.source.gameObject)).Select(s => s.clip.name));
			AudioSource.started.Clear();
		}

		// OnDestroy runs and the object's coroutines stop.
		static void Remove (GameObject go) {
			go.SendMessage("OnDestroy", null);
			coroutines.RemoveAll(c => c.owner.gameObject == go);
			objects.Remove(go);
			go.transform.parent = null;
		}
	}

	public static class Time {
		public const float deltaTime = 1 / 30.0f;
		public static float time { get { return (float)Engine.now; } }
	}

	public static class Screen {
		public const int width = 640;
		public const int height = 960;
	}

	public static class Application {
		// The platform the game is made for: its ad banner and back key are Android's.
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool quitting;
		public static List<string> openedURLs = new List<string>();

		// Takes effect at the end of the frame.
		public static void LoadLevel (string name) { Engine.nextScene = name; }
		public static void Quit () { quitting = true; }
		public static void OpenURL (string url) { openedURLs.Add(url); }
	}

	// Set by the start for the next frame: the pointer in pixels (origin bottom left), whether it
	// is held, and whether the back key is pressed.
	public static class Input {
		public static Vector3 mousePosition;
		public static bool held;
		public static bool back;
		internal static bool wasHeld;
		public const int touchCount = 0;

		public static bool GetMouseButton (int button) { return held; }
		public static bool GetMouseButtonUp (int button) { return wasHeld && !held; }
		public static bool GetKeyDown (KeyCode key) { return back && key == KeyCode.Escape; }
		public static Touch GetTouch (int index) { return new Touch(); }
	}

	public struct Touch {
		public TouchPhase phase;
	}

	public static class WWW {
		public static string EscapeURL (string s) { return Uri.EscapeDataString(s); }
	}

	// Kept in memory and, where the start names a file, in that file as key=value lines.
	public static class PlayerPrefs {
		static Dictionary<string, int> values = new Dictionary<string, int>();
		static string file;

		// Starts again from the named file, or empty where there is none.
		public static void Load (string path) {
			file = path;
			values.Clear();
			if (file == null || !File.Exists(file)) return;
			foreach (var line in File.ReadAllLines(file)) {
				var parts = line.Split('=');
				values[parts[0]] = int.Parse(parts[1]);
			}
		}

		public static int GetInt (string key) {
			return values.TryGetValue(key, out var value) ? value : 0;
		}

		public static void SetInt (string key, int value) {
			values[key] = value;
			if (file != null) File.WriteAllLines(file, values.Select(kv => kv.Key + "=" + kv.Value));
		}
	}

	// OnGUI runs once a frame here, as the repaint.
	public class Event {
		public static Event current = new Event();
		public EventType type = EventType.Repaint;
	}

	public enum EventType { Repaint }

	// Records what each frame draws, a line a thing, in the 640x960 layout.
	public static class GUI {
		public static Matrix4x4 matrix;
		public static Color color = Color.white;
		public static List<string> drawn = new List<string>();

		public static void Label (Rect position, string text, GUIStyle style) {
			drawn.Add("label \"" + text.Replace("\n", "\\n") + "\" " + position.x + "," + position.y);
		}

		public static void DrawTexture (Rect position, Texture image) {
			drawn.Add("texture " + image.name + " " + position.x + "," + position.y);
		}

		public static bool Button (Rect position, Texture image, GUIStyle style) {
			return Button(position, image.name);
		}

		public static bool Button (Rect position, string text, GUIStyle style) {
			return Button(position, "\"" + text + "\"");
		}

		// True on the frame the pointer is released inside the button, the matrix applied.
		static bool Button (Rect position, string what) {
			drawn.Add("button " + what + " " + position.x + "," + position.y + " " + position.width + "x" + position.height);
			var p = new Vector3((Input.mousePosition.x - matrix.position.x) / matrix.scale.x, (Screen.height - Input.mousePosition.y - matrix.position.y) / matrix.scale.y, 0);
			return Input.GetMouseButtonUp(0) && position.Contains(p);
		}
	}
}

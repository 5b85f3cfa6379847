// Stand-in for the Unity engine (not rebuilt): only the members the game's scripts and the host's
// part in example/ call. Engine is the player loop: frames of a fixed 1/30 s, Awake and OnEnable
// when a behaviour's object becomes shown, Start once before its first Update, Update on the
// behaviours of shown objects, then the coroutines that are due. What a person would see or hear
// is printed, one line each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {

	public static class Engine {
		internal class Routine {
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public double resumeAt;
			public bool stopped;
		}
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		internal static double time;
		static bool loaded;

		// Clears the world, as a new start of the program would.
		public static void Reset() {
			objects.Clear();
			routines.Clear();
			time = 0;
			loaded = false;
			PlayerPrefs.keys = null;
			Social.Active = null;
			Application.hasQuit = false;
			Input.key = null;
		}

		// The scene is loaded: its shown behaviours wake.
		public static void Load() {
			loaded = true;
			foreach (GameObject go in objects.ToArray()) {
				Refresh(go);
			}
		}

		public static IEnumerable<GameObject> Roots {
			get { return objects.Where(go => go.transform.parent == null); }
		}

		public static void Frame() {
			time += Time.deltaTime;
			foreach (MonoBehaviour mb in Behaviours()) {
				if (!mb.started && mb.gameObject.activeInHierarchy) {
					mb.started = true;
					mb.Call("Start");
				}
			}
			foreach (MonoBehaviour mb in Behaviours()) {
				if (mb.started && mb.gameObject.activeInHierarchy) {
					mb.Call("Update");
				}
			}
			foreach (Routine r in routines.ToArray()) {
				if (!r.stopped && time + 1e-6 >= r.resumeAt) {
					Step(r);
				}
			}
			routines.RemoveAll(r => r.stopped);
			Input.key = null;
		}

		static MonoBehaviour[] Behaviours() {
			return objects.SelectMany(go => go.components).OfType<MonoBehaviour>().ToArray();
		}

		internal static void Refresh(GameObject go) {
			if (!loaded) {
				return;
			}
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.enabledNow == go.activeInHierarchy) {
					continue;
				}
				mb.enabledNow = go.activeInHierarchy;
				if (mb.enabledNow) {
					if (!mb.awoken) {
						mb.awoken = true;
						mb.Call("Awake");
					}
					mb.Call("OnEnable");
				} else {
					foreach (Routine r in routines.Where(r => r.owner == mb)) {
						r.stopped = true;
					}
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				Refresh(child.gameObject);
			}
		}

		internal static void Step(Routine r) {
			if (!r.body.MoveNext() || r.stopped) {
				r.stopped = true;
				return;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.resumeAt = time + (wait == null ? Time.deltaTime : wait.seconds);
		}
	}

	public class Object {
		public string name;

		/// <summary>
		/// Copies only the name with (Clone), the shown flag, scale and position; unlike Unity, no
		/// components or children are copied and the copy has no parent.
		/// </summary>
		public static Object Instantiate(Object original) {
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.SetActive(source.activeSelf);
			copy.transform.localScale = source.transform.localScale;
			copy.transform.localPosition = source.transform.localPosition;
			return copy;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		bool _active = true;

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy {
			get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			_active = value;
			Engine.Refresh(this);
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			Engine.Refresh(this);
			return c;
		}

		/// <summary>
		/// A name no behaviour has is skipped silently, where Unity by default logs an error when
		/// nothing receives the message.
		/// </summary>
		public void SendMessage(string methodName) {
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray()) {
				mb.Call(methodName);
			}
		}

		public static GameObject Find(string name) {
			return Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component, IEnumerable {
		internal List<Transform> children = new List<Transform>();
		Transform _parent;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 localPosition;

		public Transform parent {
			get { return _parent; }
			set {
				if (_parent != null) {
					_parent.children.Remove(this);
				}
				_parent = value;
				if (value != null) {
					value.children.Add(this);
				}
				Engine.Refresh(gameObject);
			}
		}

		// Its children.
		public IEnumerator GetEnumerator() {
			return children.GetEnumerator();
		}
	}

	public class MonoBehaviour : Component {
		internal bool awoken, enabledNow, started;

		// Calls the method of that name, private ones too, if the behaviour has one.
		internal object Call(string methodName, params object[] args) {
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m == null ? null : m.Invoke(this, args);
		}

		public void StartCoroutine(string methodName, object value) {
			// Starting on a hidden object returns silently here, where Unity logs an error; no
			// Coroutine is returned either.
			if (!gameObject.activeInHierarchy) {
				return;
			}
			Engine.Routine r = new Engine.Routine { owner = this, name = methodName, body = (IEnumerator)Call(methodName, value) };
			Engine.routines.Add(r);
			Engine.Step(r);
		}

		public void StopCoroutine(string methodName) {
			foreach (Engine.Routine r in Engine.routines.Where(r => r.owner == this && r.name == methodName)) {
				r.stopped = true;
			}
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y, 0);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
	}

	public static class Time {
		public static float deltaTime = 1f / 30f;

		public static float time { get { return (float)Engine.time; } }
	}

	public static class Screen {
		/// <summary>
		/// Does nothing here; in Unity it changes the screen resolution.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) {
		}
	}

	public enum RuntimePlatform { Android }

	public static class Application {
		public static bool hasQuit;

		/// <summary>
		/// Android whatever the machine.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static void Quit() {
			// Only sets the flag; unlike Unity on a phone, the program keeps running until the
			// host's loop checks it.
			hasQuit = true;
			Console.WriteLine("quit");
		}

		public static void OpenURL(string url) {
			Console.WriteLine("URL opened: " + url);
		}
	}

	public enum KeyCode { Escape }

	public static class Input {
		// The key held down in this frame.
		public static KeyCode? key;

		public static bool GetKeyDown(KeyCode k) {
			return key == k;
		}
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static int seed {
			set { random = new System.Random(value); }
		}

		// The maximum is left out.
		public static int Range(int min, int max) {
			return min < max ? random.Next(min, max) : min;
		}

		// The maximum is kept in.
		public static float Range(float min, float max) {
			return min + (max - min) * (random.Next() / (float)(int.MaxValue - 1));
		}
	}

	// Keys are kept in a file in the folder the program runs from, written by Save and read at the
	// next start.
	public static class PlayerPrefs {
		internal static Dictionary<string, string> keys;

		static string FilePath {
			get { return Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.txt"); }
		}

		static Dictionary<string, string> Keys {
			get {
				if (keys == null) {
					keys = new Dictionary<string, string>();
					if (File.Exists(FilePath)) {
						foreach (string line in File.ReadAllLines(FilePath)) {
							string[] pair = line.Split('\t');
							keys[pair[0]] = pair[1];
						}
					}
				}
				return keys;
			}
		}

		public static void DeleteAll() {
			Keys.Clear();
		}

		public static void DeleteKey(string key) {
			Keys.Remove(key);
		}

		public static bool HasKey(string key) {
			return Keys.ContainsKey(key);
		}

		public static string GetString(string key, string defaultValue) {
			string value;
			return Keys.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value) {
			Keys[key] = value;
		}

		public static void Save() {
			File.WriteAllLines(FilePath, Keys.Select(pair => pair.Key + "\t" + pair.Value));
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public bool loop;
		public float volume;
		public float pitch;
		public AudioClip clip;
		bool playing;

		public void Play() {
			if (clip != null) {
				playing = true;
				Console.WriteLine((loop ? "music: " : "sound: ") + clip.name);
			}
		}

		public void Stop() {
			if (playing) {
				playing = false;
				Console.WriteLine("music stopped");
			}
		}
	}

	public static class Resources {
		// A sound that the game ships, under Resources/ beside the program.
		public static Object Load(string path, Type type) {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
			return File.Exists(file) ? new AudioClip { name = Path.GetFileName(path) } : null;
		}
	}

	public static class Handheld {
		public static void Vibrate() {
			Console.WriteLine("vibration");
		}
	}

	// Forwards to the active platform.
	public static class Social {
		public static ISocialPlatform Active;

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void ReportScore(long score, string board, Action<bool> callback) {
			Active.ReportScore(score, board, callback);
		}

		public static void ShowAchievementsUI() {
			Active.ShowAchievementsUI();
		}
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
	}
}

// Stand-in for the Unity engine, which can't run here and is not rebuilt: only the members that the game
// calls, done plainly, and Engine, through which the host (example/) does Unity's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
	}

	public class GameObject : Object
	{
		public Transform transform;
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			if (component is MonoBehaviour behaviour) {
				Engine.added.Add(behaviour);
			}
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)components.Find(component => component is T);
		}

		/// <summary>
		/// This matches inactive objects too, unlike Unity, whose Find returns only active ones.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.objects.Find(gameObject => gameObject.name == name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine)
		{
			// The routine's first step waits for the next Engine.Frame, unlike Unity, which runs
			// it up to its first yield inside StartCoroutine.
			Engine.routines.Add(new Engine.Routine { body = routine });
		}

		public void StartCoroutine(string methodName)
		{
			StartCoroutine((IEnumerator)Call(methodName));
		}

		internal object Call(string methodName)
		{
			return GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
		}
	}

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		List<Transform> children = new List<Transform>();

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void SetParent(Transform newParent)
		{
			// The old parent keeps this child in its list, unlike Unity, which moves the child to
			// the new parent.
			parent = newParent;
			newParent.children.Add(this);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	// The host's side of the engine: the scene builders it hands in, the frame it runs, the objects of the scene.
	public static class Engine
	{
		public static Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> added = new List<MonoBehaviour>();
		internal static List<Routine> routines = new List<Routine>();
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

		internal class Routine
		{
			public IEnumerator body;
			public float wait;
		}

		// Awake, then Start, for each behaviour added since the last frame; Update on each enabled and active
		// one; then each coroutine steps once, unless it still waits out its WaitForSeconds.
		public static void Frame()
		{
			Input.down = Input.next;
			Input.next = null;
			Time.deltaTime = Time.timeScale / Application.targetFrameRate;
			var started = new List<MonoBehaviour>(added);
			added.Clear();
			behaviours.AddRange(started);
			// Awake is called on inactive objects too, unlike Unity, which waits until the object
			// becomes active.
			started.ForEach(behaviour => behaviour.Call("Awake"));
			started.ForEach(behaviour => behaviour.Call("Start"));
			foreach (var behaviour in behaviours.ToArray()) {
				// Only the object's own flag is checked, unlike Unity, which also needs every
				// parent to be active.
				if (behaviour.enabled && behaviour.gameObject.activeSelf) {
					behaviour.Call("Update");
				}
			}
			foreach (var routine in routines.ToArray()) {
				if ((routine.wait -= Time.deltaTime) > 0) {
					continue;
				}
				if (!routine.body.MoveNext()) {
					routines.Remove(routine);
				} else {
					routine.wait = routine.body.Current is WaitForSeconds wait ? wait.seconds : 0;
				}
			}
		}

		// A scene that the host gave a builder for is built anew, every object of the old one dropped.
		internal static void Load(string scene)
		{
			if (builders.TryGetValue(scene, out var build)) {
				objects.Clear();
				added.Clear();
				behaviours.Clear();
				routines.Clear();
				build();
			}
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Application
	{
		/// <summary>
		/// 60 here, while Unity's default is -1.
		/// </summary>
		public static int targetFrameRate = 60;
		public static int loadedLevel;
		public static NetworkReachability internetReachability = NetworkReachability.NotReachable;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

		public static void LoadLevel(int index)
		{
			LoadLevel(index == 0 ? "StartScene" : "Level" + index);
		}

		public static void LoadLevel(string name)
		{
			loadedLevel = name.StartsWith("Level") ? int.Parse(name.Substring(5)) : 0;
			Console.WriteLine("Scene loaded: " + name);
			Engine.Load(name);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			// This loads the scene at once, before returning, unlike Unity, which loads in the
			// background.
			LoadLevel(name);
			return new AsyncOperation();
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
		}
	}

	public enum NetworkReachability { NotReachable }

	public enum RuntimePlatform { OSXEditor, LinuxPlayer }

	public enum KeyCode { Escape }

	public static class Input
	{
		internal static KeyCode? down, next;

		// The host presses a key: GetKeyDown reads it for the next frame only.
		public static void Press(KeyCode key)
		{
			next = key;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return down == key;
		}
	}

	// Kept in memory, for as long as the program runs.
	public static class PlayerPrefs
	{
		public static Dictionary<string, object> saved = new Dictionary<string, object>();

		public static bool HasKey(string key)
		{
			return saved.ContainsKey(key);
		}

		public static int GetInt(string key)
		{
			return saved.TryGetValue(key, out var value) && value is int number ? number : 0;
		}

		public static void SetInt(string key, int value)
		{
			saved[key] = value;
		}

		public static string GetString(string key)
		{
			return saved.TryGetValue(key, out var value) ? value as string : "";
		}

		public static void SetString(string key, string value)
		{
			saved[key] = value;
		}
	}

	public class AudioClip : Object
	{
	}

	// Plays on no device: it keeps what it was asked to play.
	public class AudioSource : Behaviour
	{
		public static List<AudioClip> played = new List<AudioClip>();

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			played.Add(clip);
		}

		public void PlayOneShot(AudioClip clip)
		{
			played.Add(clip);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static float Range(float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
		}
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class AsyncOperation
	{
	}
}

// stand-in of the Unity engine API that the game's scripts call, plus the engine's loop for the host;
// it is not Unity: no physics, picture or sound, only the members that the scripts and the host use
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum Space { World, Self }
	public enum KeyCode { Escape }

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static float Distance(Vector3 a, Vector3 b)
		{
			float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
			return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
		}
	}

	// a rotation, kept as euler angles in degrees
	public struct Quaternion
	{
		public Vector3 eulerAngles;
	}

	public static class Time
	{
		public static float timeScale = 1f;
		// the frame's time times timeScale
		public static float deltaTime;
	}

	public static class Input
	{
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
	}

	// kept in memory for the run
	public static class PlayerPrefs
	{
		static Dictionary<string, int> prefs = new Dictionary<string, int>();
		public static int GetInt(string key) { int value; prefs.TryGetValue(key, out value); return value; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Application
	{
		// the scene changes after the current frame
		public static void LoadLevel(string name) { Engine.pending = name; }
	}

	public class Object
	{
		public virtual string name { get; set; }

		// a copy of a GameObject with copies of its components
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject from = (GameObject)original;
			GameObject copy = new GameObject(from.name + "(Clone)");
			copy.SetActive(from.activeSelf);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Component c in from.components)
			{
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				if (clone is MonoBehaviour) ((MonoBehaviour)clone).started = false;
				copy.components.Add(clone);
			}
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		bool active = true;
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			Engine.objects.Add(this);
		}
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { active = value; }
		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T) return (T)c;
			return null;
		}
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		// calls the method of that name on each script of an active object (triggers, collisions)
		public void SendMessage(string methodName, object value)
		{
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour) Engine.Call(c, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		Transform up;
		List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return up; }
			set
			{
				if (up != null) up.children.Remove(this);
				up = value;
				if (up != null) up.children.Add(this);
			}
		}
		public Transform GetChild(int index) { return children[index]; }
		// the angles add up, which is right for turns about one axis
		public void Rotate(float x, float y, float z, Space relativeTo)
		{
			Vector3 e = rotation.eulerAngles;
			rotation.eulerAngles = new Vector3(e.x + x, e.y + y, e.z + z);
		}
		public void LookAt(Vector3 target)
		{
			double dx = target.x - position.x, dy = target.y - position.y, dz = target.z - position.z;
			double degrees = 180 / Math.PI;
			rotation.eulerAngles = new Vector3((float)(-Math.Atan2(dy, Math.Sqrt(dx * dx + dz * dz)) * degrees), (float)(Math.Atan2(dx, dz) * degrees), 0);
		}
	}

	public class RectTransform : Component
	{
		public Vector2 sizeDelta;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public void StartCoroutine(IEnumerator routine) { Engine.Run(routine); }
		public static void print(object message) { Console.WriteLine(message); }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// blank placeholders: no sound or picture
	public class AudioClip : Object { }
	public class Camera : Behaviour { }
	public class Light : Behaviour { }

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public class Collider : Component { }

	// who hit
	public class Collision
	{
		public Transform transform;
	}

	// the engine's own loop, which Unity runs itself: here the host calls it
	public static class Engine
	{
		class Routine
		{
			public IEnumerator steps;
			public float wait;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		static List<Routine> routines = new List<Routine>();
		internal static string pending;
		// the loaded scene, and the host's builder of each scene by name
		public static string Scene;
		public static Action<string> BuildScene;

		public static IList<GameObject> Objects { get { return objects; } }

		// the key is down in the next frame only
		public static void PressKey(KeyCode key) { Input.down.Add(key); }

		public static void LoadScene(string name)
		{
			objects.Clear();
			routines.Clear();
			pending = null;
			Scene = name;
			BuildScene(name);
		}

		// one frame of that many seconds: new scripts start, all update, then coroutines go on;
		// true when a scene was loaded after it
		public static bool Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			List<Routine> waiting = new List<Routine>(routines);
			foreach (MonoBehaviour b in Scripts())
				if (Live(b) && !b.started)
				{
					b.started = true;
					Call(b, "Start", null);
				}
			foreach (MonoBehaviour b in Scripts())
				if (Live(b) && b.started) Call(b, "Update", null);
			foreach (Routine r in waiting)
			{
				r.wait -= Time.deltaTime;
				if (r.wait > 0) continue;
				if (r.steps.MoveNext()) r.wait = Wait(r.steps.Current);
				else routines.Remove(r);
			}
			Input.down.Clear();
			if (pending == null) return false;
			LoadScene(pending);
			return true;
		}

		// a coroutine runs until its first yield at once
		internal static void Run(IEnumerator steps)
		{
			if (steps.MoveNext()) routines.Add(new Routine { steps = steps, wait = Wait(steps.Current) });
		}

		static float Wait(object yielded)
		{
			WaitForSeconds w = yielded as WaitForSeconds;
			return w == null ? 0 : w.seconds;
		}

		static bool Live(MonoBehaviour b) { return b.enabled && b.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> Scripts()
		{
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject o in objects.ToArray())
				foreach (Component c in o.components)
					if (c is MonoBehaviour) scripts.Add((MonoBehaviour)c);
			return scripts;
		}

		// the scripts' engine calls are private, so they are found by name
		internal static void Call(object target, string method, object arg)
		{
			MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) m.Invoke(target, arg == null ? null : new object[] { arg });
		}
	}
}

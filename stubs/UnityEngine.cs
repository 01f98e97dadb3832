// Stand-in for the Unity engine, which these machines lack: only the members that the game's
// scripts, the other stubs and the console host call. It keeps objects, components, activation,
// coroutines, clocks, PlayerPrefs and scene loads in memory; it renders and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => new Vector3 (Mathf.Lerp (a.x, b.x, t), Mathf.Lerp (a.y, b.y, t), Mathf.Lerp (a.z, b.z, t));

		public override string ToString () => $"({x}, {y}, {z})";
	}

	public static class Mathf
	{
		public static float Lerp (float a, float b, float t) => a + (b - a) * Math.Clamp (t, 0f, 1f);
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
	}

	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object o) => o != null && !o.destroyed;

		/// <summary>
		/// Destruction here is immediate, with OnDisable and OnDestroy called at once; Unity defers
		/// it to the end of the frame.
		/// </summary>
		public static void Destroy (Object obj)
		{
			if (!obj)
				return;
			if (obj is GameObject g) {
				g.SetActive (false);
				foreach (var c in g.components.ToArray ())
					Destroy (c);
				while (g.transform.childCount > 0)
					Destroy (g.transform.GetChild (0).gameObject);
				g.transform.SetParent (null);
				GameObject.all.Remove (g);
			} else if (obj is Component c) {
				if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy)
					c.Call ("OnDisable");
				c.gameObject.components.Remove (c);
				c.Call ("OnDestroy");
			}
			obj.destroyed = true;
		}

		public static T FindObjectOfType<T> () => Active<T> ().FirstOrDefault ();

		// The components of type T on active objects.
		internal static IEnumerable<T> Active<T> () => GameObject.all.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType<T> ();
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject> ();
		internal readonly List<Component> components = new List<Component> ();
		public string tag;
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			all.Add (this);
		}

		public void SetActive (bool value)
		{
			bool before = activeInHierarchy;
			activeSelf = value;
			if (activeInHierarchy != before)
				Notify (value ? "OnEnable" : "OnDisable");
		}

		// Tells the enabled behaviours of this object and of its active children that they were
		// enabled or disabled.
		void Notify (string message)
		{
			foreach (var b in components.OfType<Behaviour> ().Where (b => b.enabled).ToArray ())
				b.Call (message);
			for (int i = 0; i < transform.childCount; i++)
				if (transform.GetChild (i).gameObject.activeSelf)
					transform.GetChild (i).gameObject.Notify (message);
		}

		public T AddComponent<T> () where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add (c);
			if (c is Behaviour && activeInHierarchy)
				c.Call ("OnEnable");
			return c;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		/// <summary>
		/// Only an exact name matches here; Unity also reads a name containing a slash as a path.
		/// </summary>
		public static GameObject Find (string name) => all.FirstOrDefault (g => g.name == name && g.activeInHierarchy);

		/// <summary>
		/// An undefined tag gives null here, where Unity throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) => all.FirstOrDefault (g => g.tag == tag && g.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T> () => gameObject.GetComponent<T> ();

		// Calls a message method such as Start or OnEnable by name, when the script has one.
		internal object Call (string method) => GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
			?.Invoke (this, BindingFlags.DoNotWrapExceptions, null, null, null);
	}

	public class Transform : Component
	{
		readonly List<Transform> children = new List<Transform> ();
		public Transform parent { get; private set; }
		public Vector3 localPosition;
		public Vector3 eulerAngles;
		/// <summary>
		/// Position adds the parents' local positions and ignores rotation and scale, unlike Unity.
		/// </summary>
		public Vector3 position => parent == null ? localPosition : parent.position + localPosition;
		public int childCount => children.Count;

		public Transform GetChild (int index) => children [index];

		public void SetParent (Transform p)
		{
			parent?.children.Remove (this);
			parent = p;
			p?.children.Add (this);
		}

		/// <summary>
		/// Rotate adds to the Euler angles with no wrapping, so 15 then -5 gives 10 and a lone -5
		/// stays -5; Unity composes a rotation and reports angles in 0 to 360.
		/// </summary>
		public void Rotate (float x, float y, float z) => eulerAngles += new Vector3 (x, y, z);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		static readonly List<Routine> routines = new List<Routine> ();
		internal bool started;

		public void StartCoroutine (IEnumerator routine) => new Routine { owner = this, body = routine }.Next ();

		public void StartCoroutine (string method) => StartCoroutine ((IEnumerator) Call (method));

		public void Invoke (string method, float seconds) => new Routine { owner = this, body = Later (method, seconds), invoke = method }.Next ();

		IEnumerator Later (string method, float seconds)
		{
			yield return new WaitForSeconds (seconds);
			Call (method);
		}

		public void CancelInvoke (string method) => routines.RemoveAll (r => r.owner == this && r.invoke == method);

		public static void print (object message) => Console.WriteLine (message);

		// The frame loop that the host calls once a frame with the frame's real seconds.
		internal static void Frame (float seconds)
		{
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			var due = routines.ToArray ();
			foreach (var b in Live ().Where (b => !b.started)) {
				b.started = true;
				b.Call ("Start");
			}
			foreach (var b in Live ().Where (b => b.started)) {
				b.Call ("Update");
				// FixedUpdate runs here once per frame, right after Update; Unity runs it on a
				// fixed timestep, zero or more times per frame, before Update.
				b.Call ("FixedUpdate");
			}
			foreach (var r in due)
				r.Tick ();
		}

		static MonoBehaviour[] Live () => Active<MonoBehaviour> ().Where (b => b.enabled).ToArray ();

		class Routine
		{
			internal MonoBehaviour owner;
			internal IEnumerator body;
			internal string invoke;
			WaitForSeconds wait;

			// Runs the routine to its next yield; it stays listed while it has one.
			internal void Next ()
			{
				routines.Remove (this);
				if (body.MoveNext ()) {
					wait = body.Current as WaitForSeconds;
					routines.Add (this);
				}
			}

			internal void Tick ()
			{
				if (!owner)
					routines.Remove (this);
				else if (routines.Contains (this) && (wait == null || wait.Done ()))
					Next ();
			}
		}
	}

	public static class PlayerLoop
	{
		public static void Frame (float seconds)
		{
			MonoBehaviour.Frame (seconds);
			SceneManagement.SceneManager.Finish ();
		}
	}

	// Counts the frames' scaled (or, for realtime waits, real) seconds from the frame after it is
	// yielded.
	public class WaitForSeconds
	{
		readonly float seconds;
		float waited;
		internal bool realtime;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }

		internal bool Done () => (waited += realtime ? Time.unscaledDeltaTime : Time.deltaTime) >= seconds;
	}

	public class WaitForSecondsRealtime : WaitForSeconds
	{
		public WaitForSecondsRealtime (float seconds) : base (seconds) { realtime = true; }
	}

	public static class PlayerPrefs
	{
		// Kept in memory; the host's show lists it.
		public static readonly SortedDictionary<string, int> saved = new SortedDictionary<string, int> ();

		public static int GetInt (string key, int defaultValue = 0) => saved.TryGetValue (key, out int v) ? v : defaultValue;

		public static void SetInt (string key, int value) => saved [key] = value;

		public static void DeleteAll () => saved.Clear ();
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Play only sets isPlaying, which never clears, and no sound plays; in Unity it turns
		/// false once the clip ends.
		/// </summary>
		public void Play () => isPlaying = true;
	}

	public class AudioListener : Behaviour
	{
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}

	public class Image : Behaviour
	{
		public float fillAmount = 1;
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent (string eventName) => Console.WriteLine ("Analytics: " + eventName);
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
		public int buildIndex;
	}

	public static class SceneManager
	{
		// The build settings' scene list, set by the host.
		public static string[] scenes = { };
		// Raised once a scene is loaded, so the host can lay out its objects.
		public static event Action<Scene> sceneLoaded;
		static Scene active;
		static int? pending;

		public static Scene GetActiveScene () => active;

		public static void LoadScene (int sceneBuildIndex) => pending = sceneBuildIndex;

		public static void LoadScene (string sceneName) => pending = Array.IndexOf (scenes, sceneName);

		// Carries out a pending load at the end of the frame.
		internal static void Finish ()
		{
			if (pending is not int index)
				return;
			pending = null;
			Scene next = new Scene { name = scenes [index], buildIndex = index };
			foreach (var g in GameObject.all.ToArray ())
				Object.Destroy (g);
			active = next;
			sceneLoaded?.Invoke (active);
		}
	}
}

// Stand-in for Unity: the members the scripts and the host call, with real math and a frame driver (Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public float magnitude => MathF.Sqrt (x * x + y * y);
		public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2 (a.x + b.x, a.y + b.y);
		public static Vector2 operator - (Vector2 a, Vector2 b) => new Vector2 (a.x - b.x, a.y - b.y);
		public static Vector2 operator * (Vector2 a, float f) => new Vector2 (a.x * f, a.y * f);
		public static Vector2 operator / (Vector2 a, float f) => new Vector2 (a.x / f, a.y / f);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float f) => new Vector3 (a.x * f, a.y * f, a.z * f);
		internal static Vector3 Cross (Vector3 a, Vector3 b) => new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp (t, 0f, 1f);
		public override string ToString () => FormattableString.Invariant ($"({x:0.00}, {y:0.00}, {z:0.00})");
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		static Quaternion Axis (float deg, float ax, float ay, float az) {
			float s = MathF.Sin (deg * MathF.PI / 360f);
			return new Quaternion (ax * s, ay * s, az * s, MathF.Cos (deg * MathF.PI / 360f));
		}
		public static Quaternion Euler (Vector3 e) => Axis (e.y, 0, 1, 0) * Axis (e.x, 1, 0, 0) * Axis (e.z, 0, 0, 1);
		public static Quaternion Lerp (Quaternion a, Quaternion b, float t) {
			t = Mathf.Clamp (t, 0f, 1f);
			float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -t : t, u = 1 - t;
			var q = new Quaternion (a.x * u + b.x * s, a.y * u + b.y * s, a.z * u + b.z * s, a.w * u + b.w * s);
			float n = MathF.Sqrt (q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion (q.x / n, q.y / n, q.z / n, q.w / n);
		}
	}

	public static class Mathf {
		public const float Deg2Rad = MathF.PI / 180;
		public static float Asin (float f) => MathF.Asin (f);
		public static float Clamp (float value, float min, float max) => Math.Clamp (value, min, max);
	}

	public class MissingComponentException : Exception { }

	public class GameObject {
		public string name, tag = "Untagged";
		public int layer;
		public bool activeSelf = true;
		public Transform transform;
		readonly List<Component> components = new ();
		public GameObject (string name) { this.name = name; transform = AddComponent<Transform> (); Engine.objects.Add (this); }
		/// <summary>
		/// Only sets the flag; Unity also runs OnEnable and OnDisable here.
		/// </summary>
		public void SetActive (bool value) { activeSelf = value; }
		public T AddComponent<T> () where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add (c);
			return c;
		}
		public bool TryGetComponent<T> (out T component) { component = components.OfType<T> ().FirstOrDefault (); return component != null; }
		/// <summary>
		/// A missing component throws in this stub, unlike Unity, which returns null.
		/// </summary>
		public T GetComponent<T> () => TryGetComponent (out T c) ? c : throw new MissingComponentException ();
		public T GetComponentInParent<T> () => TryGetComponent (out T c) || transform.parent == null ? GetComponent<T> () : transform.parent.gameObject.GetComponentInParent<T> ();
		/// <summary>
		/// A method no script has is skipped silently, unlike Unity's default, which logs an error
		/// when nothing receives the message.
		/// </summary>
		public void SendMessage (string methodName, object value) => behaviours.ToList ().ForEach (b => Engine.Call (b, methodName, value));
		internal IEnumerable<MonoBehaviour> behaviours => components.OfType<MonoBehaviour> ();
	}

	public class Component {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = new Quaternion (0, 0, 0, 1);
		/// <summary>
		/// Same value as rotation here, unlike Unity, where localRotation is relative to the
		/// parent.
		/// </summary>
		public Quaternion localRotation { get => rotation; set => rotation = value; }
		public Transform parent;
		public Vector3 TransformDirection (Vector3 direction) {
			var u = new Vector3 (rotation.x, rotation.y, rotation.z);
			var t = Vector3.Cross (u, direction) * 2f;
			return direction + t * rotation.w + Vector3.Cross (u, t);
		}
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour {
		internal bool started;
		public static void print (object message) { Console.WriteLine (message); }
		public void Invoke (string methodName, float time) { Engine.After (time, () => Engine.Call (this, methodName)); }
		public void StartCoroutine (IEnumerator routine) {
			if (routine.MoveNext ()) Engine.After ((routine.Current as WaitForSeconds)?.seconds ?? 0, () => StartCoroutine (routine));
		}
	}

	public class WaitForSeconds { public float seconds; public WaitForSeconds (float seconds) { this.seconds = seconds; } }

	public class Animator : Behaviour { }
	public class Camera : Behaviour { public float orthographicSize; public int pixelWidth, pixelHeight; }
	public class Collider : Component { }
	public class Rigidbody : Component { public float mass = 1; }
	public class Renderer : Component { public Material material; }
	public class Material { public string name; }
	public class Texture { }
	public class Collision { public GameObject gameObject; }

	public enum KeyCode { Escape }
	public struct Touch { public Vector2 position; }

	public static class Input {
		public static Touch[] touches = { };
		public static KeyCode? down, up;
		public static int touchCount => touches.Length;
		public static Touch GetTouch (int index) => touches[index];
		public static bool GetKeyDown (KeyCode key) => down == key;
		public static bool GetKeyUp (KeyCode key) => up == key;
	}

	public static class Time { public static float deltaTime, timeScale = 1; }

	public static class PlayerPrefs {
		/// <summary>
		/// Values live only in memory for the process, unlike Unity, which saves them to disk.
		/// </summary>
		static readonly Dictionary<string, int> ints = new ();
		public static int GetInt (string key) => ints.GetValueOrDefault (key);
		public static void SetInt (string key, int value) { ints[key] = value; }
	}

	public static class AudioListener { public static bool pause; }

	public static class Application {
		public static event Action quitting;
		public static void Quit () { quitting?.Invoke (); }
		public static void OpenURL (string url) { Console.WriteLine ("OpenURL " + url); }
	}

	public static class Engine {
		public static readonly List<GameObject> objects = new ();
		public static string sceneToLoad;
		static readonly List<(double due, Action run)> timers = new ();
		static double time;

		public static void Clear () { objects.Clear (); timers.Clear (); sceneToLoad = null; }
		internal static void After (float seconds, Action run) { timers.Add ((time + seconds, run)); }

		internal static void Call (MonoBehaviour b, string methodName, params object[] args) {
			var m = b.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				m?.Invoke (b, m.GetParameters ().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Console.WriteLine (e.InnerException.GetType ().Name + ": " + e.InnerException.Message);
			}
		}

		public static void Frame (float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			// Tests only each object's own flag, unlike Unity, which also skips objects under an
			// inactive parent.
			var live = objects.Where (o => o.activeSelf).SelectMany (o => o.behaviours).Where (b => b.enabled).ToList ();
			foreach (var b in live.Where (b => !b.started)) { b.started = true; Call (b, "Start"); }
			foreach (var b in live) Call (b, "Update");
			foreach (var t in timers.Where (t => t.due <= time).ToList ()) { timers.Remove (t); t.run (); }
			Input.up = Input.down;
			Input.down = null;
		}
	}
}

namespace UnityEngine.UI {
	public class Button : Component { public bool interactable = true; }
	public class Text : Component { public string text = ""; }
}

namespace UnityEngine.SceneManagement {
	/// <summary>
	/// Only records the name for the host to load after the frame; Unity returns an AsyncOperation.
	/// </summary>
	public static class SceneManager { public static void LoadSceneAsync (string sceneName) { Engine.sceneToLoad = sceneName; } }
}

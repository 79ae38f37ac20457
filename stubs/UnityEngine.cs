// Stand-in for the Unity engine and its player loop, not Unity's own code: only the members that src/,
// the start (example/) and the tests call, doing what the scripts rely on. The host calls Engine.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator * (Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
		internal static float Dot (Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3 (Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		static Quaternion Turn (float degrees, Vector3 axis) {
			var a = axis * MathF.Sin(degrees * MathF.PI / 360);
			return new Quaternion(a.x, a.y, a.z, MathF.Cos(degrees * MathF.PI / 360));
		}
		// Applied z first, then x, then y.
		public static Quaternion Euler (Vector3 e) => Turn(e.y, new Vector3(0, 1, 0)) * Turn(e.x, new Vector3(1, 0, 0)) * Turn(e.z, new Vector3(0, 0, 1));
		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		public static Vector3 operator * (Quaternion q, Vector3 v) {
			var p = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
			return new Vector3(p.x, p.y, p.z);
		}
		public Vector3 eulerAngles => new Vector3(
			Degrees(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
			Degrees(MathF.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
			Degrees(MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));
		static float Degrees (float radians) => (radians * 180 / MathF.PI + 360) % 360;
	}

	// Objects here have no parent transform, so the local position is the position.
	public class Transform {
		public Vector3 position, localScale = new(1, 1, 1);
		public Quaternion rotation = Quaternion.Euler(new Vector3());
		public Vector3 localPosition { get => position; set => position = value; }
		public void Translate (Vector3 v) { position = position + rotation * v; }
		public void Rotate (Vector3 eulers) { rotation = rotation * Quaternion.Euler(eulers); }
	}

	public class GameObject {
		public string name, tag = "Untagged";
		public Transform transform = new();
		public GameObject parent;
		public bool active = true;
		internal List<Component> components = new();
		public GameObject (string name) { this.name = name; Engine.objects.Add(this); }
		public bool activeInHierarchy => active && (parent == null || parent.activeInHierarchy);
		public void SetActive (bool value) { active = value; }
		public T AddComponent<T> () where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		public T GetComponent<T> () where T : Component => components.OfType<T>().FirstOrDefault();
		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public AudioSource audio => GetComponent<AudioSource>();
		public void SendMessage (string method, object value = null) {
			if (!Send(method, value)) Console.Error.WriteLine("SendMessage " + method + " has no receiver!");
		}
		internal bool Send (string method, object value) {
			bool found = false;
			foreach (var s in components.OfType<MonoBehaviour>().ToArray()) found |= s.Call(method, value);
			return found;
		}
	}

	public class Component {
		public GameObject gameObject;
		public bool enabled = true;
		public Transform transform => gameObject.transform;
		public AudioSource audio => gameObject.audio;
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (var c in original.components) {
				// Components are shallow copies, and each copied script keeps the original's
				// started flag, so a clone of a script that has already started never gets Start,
				// unlike Unity, which calls Start on each new instance.
				var k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				copy.components.Add(k);
			}
			return copy;
		}
		public static void Destroy (GameObject obj) { Engine.doomed.Add(obj); }
	}

	public class MonoBehaviour : Component {
		internal bool started;
		// Calls the script's public method of that name, if it has one; one that returns IEnumerator runs as a coroutine.
		internal bool Call (string method, object value = null) {
			// GetMethod finds public methods only, unlike Unity, which also calls private Start,
			// Update and message methods.
			var m = GetType().GetMethod(method);
			if (m != null && m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }) is IEnumerator routine) Engine.Run(routine);
			return m != null;
		}
	}

	public class Renderer : Component {
		internal bool seen;
	}

	// A box of the object's localScale round its position, shifted by center times that scale.
	public class Collider : Component {
		public Vector3 center;
		/// <summary>
		/// The box ignores rotation, unlike a Unity BoxCollider, which turns with its object.
		/// </summary>
		internal Vector3[] Box () {
			var s = transform.localScale;
			var c = transform.position + new Vector3(center.x * s.x, center.y * s.y, center.z * s.z);
			return Engine.Box(c - s * 0.5f, c + s * 0.5f);
		}
	}

	public class AudioClip {
		public string name;
		public float length;
	}

	public class AudioSource : Component {
		public AudioClip clip;
		float until;
		public bool isPlaying => enabled && Time.time < until;
		public void Play () { if (enabled && clip != null) until = Time.time + clip.length; }
	}

	public class Animator : Component {
		public Dictionary<string, object> values = new();
		public void SetBool (string name, bool value) { values[name] = value; }
		public void SetFloat (string name, float value) { values[name] = value; }
	}

	public class Camera : Component {
		public float fieldOfView = 60, farClipPlane = 1000;
		Vector3 forward => transform.rotation * new Vector3(0, 0, 1);
		/// <summary>
		/// Pixels are added to the camera position as world units, unlike Unity, which maps them
		/// through the camera's projection.
		/// </summary>
		public Ray ScreenPointToRay (Vector3 pixel) => new Ray { origin = transform.position + new Vector3(pixel.x, pixel.y, 0), direction = forward };
		internal bool Sees (Vector3 point) {
			// Only the depth along the view is checked, not the field of view, unlike Unity, whose
			// visibility follows the camera frustum.
			var d = Vector3.Dot(point - transform.position, forward);
			return d > 0 && d <= farClipPlane;
		}
	}

	public struct Ray {
		public Vector3 origin, direction;
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public static class Physics {
		// The ray is taken as the box from its origin to 100000 along it: the UI cameras' rays run along an axis.
		public static bool Raycast (Ray ray, out RaycastHit hit) {
			var span = Engine.Box(ray.origin, ray.origin + ray.direction * 100000);
			hit = new RaycastHit { collider = Engine.All<Collider>().Select(c => (c, box: c.Box())).Where(h => Engine.Overlap(span, h.box))
				.OrderBy(h => Vector3.Dot((h.box[0] + h.box[1]) * 0.5f - ray.origin, ray.direction)).FirstOrDefault().c };
			return hit.collider != null;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	// The keys held and the touches of this frame, set by the host.
	public static class Input {
		public static Touch[] touches;
		public static HashSet<string> keys = new();
		public static bool GetKey (string name) => keys.Contains(name);
	}

	public static class Screen {
		public static int width = 1280, height = 720;
	}

	public static class Application {
		public static (string name, Action build)[] levels;
		public static string loadedLevelName;
		public static bool quitting;
		internal static int next = -1;
		public static void LoadLevel (int index) { next = index; }
		public static void LoadLevel (string name) { next = Array.FindIndex(levels, l => l.name == name); }
		public static void Quit () { quitting = true; }
	}

	public static class Time {
		/// <summary>
		/// Frame sets time to frameCount × deltaTime, for example 1.0 after frame 60, and deltaTime
		/// stays 1/60 unless it is set, unlike Unity, which measures each frame.
		/// </summary>
		public static float deltaTime = 1 / 60f, time;
		public static int frameCount;
	}

	public static class Mathf {
		public static float Lerp (float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
	}

	public static class Random {
		static System.Random random = new();
		// max is left out; Next gives min when the two are equal.
		public static int Range (int min, int max) => random.Next(min, max);
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	// Ints kept in memory and written by Save to a small file in the working folder.
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> prefs;
		static Dictionary<string, int> Prefs => prefs ??= File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new();
		public static int GetInt (string key) => Prefs.GetValueOrDefault(key);
		public static void SetInt (string key, int value) { Prefs[key] = value; }
		public static void Save () { File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value)); }
	}

	// The player loop: the host calls Frame once a frame.
	public static class Engine {
		public static List<GameObject> objects = new();
		internal static List<GameObject> doomed = new();
		static List<(IEnumerator routine, float wake)> routines = new();
		static HashSet<(Collider, Collider)> touching = new();

		internal static List<T> All<T> () where T : Component => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).Where(c => c.enabled).ToList();
		internal static Vector3[] Box (Vector3 a, Vector3 b) => new[] {
			new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)),
			new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)) };
		internal static bool Overlap (Vector3[] a, Vector3[] b) => a[0].x <= b[1].x && b[0].x <= a[1].x && a[0].y <= b[1].y && b[0].y <= a[1].y && a[0].z <= b[1].z && b[0].z <= a[1].z;
		internal static void Run (IEnumerator routine) {
			// A routine started during a frame that waits zero seconds, or that yields anything
			// but WaitForSeconds, resumes in that same frame's routine pass, unlike Unity, which
			// waits for the next frame.
			if (routine.MoveNext()) routines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		public static void Frame () {
			Time.frameCount++;
			Time.time = Time.frameCount * Time.deltaTime;
			foreach (var s in All<MonoBehaviour>().Where(s => !s.started)) {
				s.started = true;
				s.Call("Start");
			}
			var boxes = All<Collider>().ToDictionary(c => c, c => c.Box());
			HashSet<(Collider, Collider)> now = new();
			foreach (var a in boxes) foreach (var b in boxes) {
				// Every two overlapping colliders get OnTriggerEnter, in both directions, unlike
				// Unity, which needs a trigger and a Rigidbody.
				if (a.Key != b.Key && Overlap(a.Value, b.Value) && now.Add((a.Key, b.Key)) && !touching.Contains((a.Key, b.Key))) a.Key.gameObject.Send("OnTriggerEnter", b.Key);
			}
			touching = now;
			foreach (var s in All<MonoBehaviour>()) if (s.enabled && s.gameObject.activeInHierarchy) s.Call("Update");
			foreach (var r in routines.ToArray()) if (Time.time >= r.wake) {
				routines.Remove(r);
				Run(r.routine);
			}
			var cameras = All<Camera>();
			foreach (var r in All<Renderer>()) {
				bool seen = cameras.Any(c => c.Sees(r.transform.position));
				if (r.seen && !seen) r.gameObject.Send("OnBecameInvisible", null);
				r.seen = seen;
			}
			objects.RemoveAll(doomed.Contains);
			doomed.Clear();
			Load();
		}

		// Loads the level asked for with LoadLevel, if any: all objects dropped and its builder run.
		public static void Load () {
			if (Application.next < 0) return;
			var level = Application.levels[Application.next];
			Application.next = -1;
			objects.Clear();
			routines.Clear();
			touching.Clear();
			Application.loadedLevelName = level.name;
			level.build();
		}
	}
}

// Stand-in for the Unity engine (Unity 4 API), not the engine: the frame loop, messages, coroutines,
// box physics, input, GUI, time, saved preferences and levels. Engine is the host's side, which the
// start drives; the other classes are the engine's own that the scripts in src/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The host: the live objects, the frame loop and level loads. Not part of Unity's API.
	/// </summary>
	public static class Engine
	{
		internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		public const float FrameTime = 1 / 60f;
		/// <summary>
		/// Builds the objects of the level with the given index; the start sets it.
		/// </summary>
		public static Action<int> BuildLevel;
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		public static bool quit;
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		internal static int pendingLevel = -1;
		static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		static int frame;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public double until;
		}

		/// <summary>
		/// A fresh start: nothing live, time at zero, the saved preferences read again.
		/// </summary>
		public static void Reset ()
		{
			foreach (GameObject o in objects)
				o.destroyed = true;
			objects.Clear();
			resources.Clear();
			doomed.Clear();
			started.Clear();
			routines.Clear();
			Physics.contacts.Clear();
			quit = false;
			pendingLevel = -1;
			Time.timeScale = 1;
			Time.time = 0;
			Input.mouseHeld = Input.heldBefore = false;
			Input.keyDown = null;
			PlayerPrefs.values = null;
		}

		/// <summary>
		/// Takes a built object and its children out of the level: a prefab, live only when copied.
		/// </summary>
		public static GameObject Prefab (GameObject go)
		{
			foreach (GameObject o in Tree(go))
				objects.Remove(o);
			return go;
		}

		/// <summary>
		/// Destroys all but the DontDestroyOnLoad objects, then builds the level.
		/// </summary>
		public static void Load (int level)
		{
			foreach (GameObject o in objects.ToList())
				if (!Kept(o))
					Kill(o);
			Physics.contacts.Clear();
			Application.loadedLevel = level;
			BuildLevel(level);
		}

		/// <summary>
		/// One frame in the engine's order: Awake and Start for new scripts, physics and its
		/// messages, Update, coroutines, OnGUI, then destroys and a pending level load.
		/// </summary>
		public static void Frame ()
		{
			List<MonoBehaviour> fresh = Behaviours().Where(b => started.Add(b)).ToList();
			Send(fresh, "Awake");
			Send(fresh, "Start");
			Physics.Step();
			Send(Behaviours().Where(started.Contains), "Update");
			foreach (Routine r in routines.ToList())
				if (r.frame < frame && Time.time >= r.until)
					Resume(r);
			GUI.drawn.Clear();
			Send(Behaviours().Where(started.Contains), "OnGUI");
			Input.heldBefore = Input.mouseHeld;
			Input.keyDown = null;
			Time.time += Time.deltaTime;
			frame++;
			foreach (GameObject o in doomed)
				if (!o.destroyed)
					Kill(o);
			doomed.Clear();
			if (pendingLevel >= 0) {
				int level = pendingLevel;
				pendingLevel = -1;
				Load(level);
			}
		}

		internal static void StartRoutine (MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Resume(r);
		}

		/// <summary>
		/// Runs a coroutine to its next yield: null waits a frame, WaitForSeconds scaled seconds.
		/// </summary>
		static void Resume (Routine r)
		{
			if (!r.body.MoveNext()) {
				routines.Remove(r);
				return;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.frame = frame;
			r.until = Time.time + (wait == null ? 0 : wait.seconds);
		}

		/// <summary>
		/// Calls the named method, private ones included, on each script that has it.
		/// </summary>
		internal static void Send (IEnumerable<MonoBehaviour> scripts, string message, object argument = null)
		{
			foreach (MonoBehaviour b in scripts.ToList()) {
				Tuple<Type, string> key = Tuple.Create(b.GetType(), message);
				MethodInfo method;
				if (!methods.TryGetValue(key, out method))
					methods[key] = method = b.GetType().GetMethod(message, Any);
				if (method != null)
					method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { argument }, null);
			}
		}

		internal static void Send (GameObject go, string message, object argument)
		{
			Send(go.components.OfType<MonoBehaviour>(), message, argument);
		}

		static List<MonoBehaviour> Behaviours ()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		static IEnumerable<GameObject> Tree (GameObject go)
		{
			return new[] { go }.Concat(go.transform.children.SelectMany(c => Tree(c.gameObject)));
		}

		static bool Kept (GameObject o)
		{
			return o.kept || (o.transform.parent != null && Kept(o.transform.parent.gameObject));
		}

		static void Kill (GameObject go)
		{
			foreach (GameObject o in Tree(go).ToList()) {
				o.destroyed = true;
				objects.Remove(o);
				routines.RemoveAll(r => r.owner.gameObject == o);
			}
			go.transform.parent = null;
		}
	}

	public static class Physics
	{
		internal static readonly HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();

		/// <summary>
		/// The nearest active box under the ray's origin; rays run along +z, as the camera's do.
		/// </summary>
		public static bool Raycast (Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			foreach (Collider c in Colliders()) {
				Vector3 p = c.transform.position, half = c.size * 0.5f;
				float front = p.z - half.z;
				if (Math.Abs(ray.origin.x - p.x) <= half.x && Math.Abs(ray.origin.y - p.y) <= half.y && front >= ray.origin.z
					&& (hitInfo.collider == null || front < hitInfo.point.z)) {
					hitInfo.collider = c;
					hitInfo.point = new Vector3(ray.origin.x, ray.origin.y, front);
				}
			}
			return hitInfo.collider != null;
		}

		/// <summary>
		/// Moves each body by its velocity. When its box starts to touch another, OnTriggerEnter
		/// (if either is a trigger) or OnCollisionEnter goes to the scripts of both, once per
		/// contact; a body in a solid box is put back at its face.
		/// </summary>
		internal static void Step ()
		{
			List<Collider> all = Colliders();
			foreach (Collider body in all.Where(c => c.rigidbody != null)) {
				Rigidbody rb = body.rigidbody;
				body.transform.position = body.transform.position + rb.velocity * Time.deltaTime;
				foreach (Collider other in all.Where(c => c != body)) {
					Tuple<Collider, Collider> pair = Tuple.Create(body, other);
					Vector3 d = body.transform.position - other.transform.position, s = (body.size + other.size) * 0.5f;
					Vector3 depth = new Vector3(s.x - Math.Abs(d.x), s.y - Math.Abs(d.y), s.z - Math.Abs(d.z));
					if (Math.Min(depth.x, Math.Min(depth.y, depth.z)) < -0.001f) {
						contacts.Remove(pair);
						continue;
					}
					bool solid = !body.isTrigger && !other.isTrigger;
					if (solid && depth.x > 0 && depth.y > 0 && depth.z > 0) {
						Vector3 p = body.transform.position;
						if (depth.x < depth.y) {
							p.x += d.x < 0 ? -depth.x : depth.x;
							rb.velocity.x = 0;
						} else {
							p.y += d.y < 0 ? -depth.y : depth.y;
							rb.velocity.y = 0;
						}
						body.transform.position = p;
					}
					if (!contacts.Add(pair))
						continue;
					if (solid) {
						Engine.Send(body.gameObject, "OnCollisionEnter", new Collision { transform = other.transform });
						Engine.Send(other.gameObject, "OnCollisionEnter", new Collision { transform = body.transform });
					} else {
						Engine.Send(body.gameObject, "OnTriggerEnter", other);
						Engine.Send(other.gameObject, "OnTriggerEnter", body);
					}
				}
			}
		}

		static List<Collider> Colliders ()
		{
			return Engine.objects.Where(o => o.activeInHierarchy && o.collider != null).Select(o => o.collider).ToList();
		}
	}

	public enum KeyCode { Space }

	/// <summary>
	/// The start sets the pointer (pixels from the bottom left), the left button and a key that is
	/// pressed for one frame.
	/// </summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseHeld;
		public static KeyCode? keyDown;
		internal static bool heldBefore;
		public static bool GetMouseButton (int button) { return mouseHeld; }
		public static bool GetMouseButtonDown (int button) { return mouseHeld && !heldBefore; }
		public static bool GetKeyDown (KeyCode key) { return keyDown == key; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		/// <summary>
		/// In the pixels that Input uses, counted from the bottom left.
		/// </summary>
		public override string ToString () { return string.Format("x {0:0}-{1:0}, y {2:0}-{3:0}", x, x + width, Screen.height - y - height, Screen.height - y); }
	}

	public class GUIStyle
	{
		public static readonly GUIStyle none = new GUIStyle();
	}

	/// <summary>
	/// Rects count from the top left. A button is pressed when the button goes down inside it.
	/// </summary>
	public static class GUI
	{
		/// <summary>
		/// What OnGUI drew in the last frame, for the start to print.
		/// </summary>
		public static readonly List<string> drawn = new List<string>();

		public static void DrawTexture (Rect position, Texture image) { drawn.Add(image.name + " at " + position); }

		public static bool Button (Rect position, Texture image, GUIStyle style) { return Button(position, image.name); }

		public static bool Button (Rect position, string text)
		{
			drawn.Add("button " + text + " at " + position);
			float x = Input.mousePosition.x, y = Screen.height - Input.mousePosition.y;
			return Input.GetMouseButtonDown(0) && x >= position.x && x <= position.x + position.width && y >= position.y && y <= position.y + position.height;
		}
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>
		/// Scaled seconds since the start, which WaitForSeconds counts.
		/// </summary>
		internal static double time;
		public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
		/// <summary>
		/// Physics steps once a frame here.
		/// </summary>
		public static float fixedDeltaTime = Engine.FrameTime;
	}

	/// <summary>
	/// Save writes a small file in the working folder, which the next start reads.
	/// </summary>
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		internal static Dictionary<string, int> values;

		static Dictionary<string, int> Values {
			get {
				return values ?? (values = File.Exists(file)
					? File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
					: new Dictionary<string, int>());
			}
		}

		public static int GetInt (string key) { int value; Values.TryGetValue(key, out value); return value; }
		public static void SetInt (string key, int value) { Values[key] = value; }
		public static void Save () { File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value)); }
	}

	public static class Application
	{
		public static int loadedLevel;
		/// <summary>
		/// Loads at the end of the frame.
		/// </summary>
		public static void LoadLevel (int index) { Engine.pendingLevel = index; }
		public static void Quit () { Debug.Log("Quit"); Engine.quit = true; }
		/// <summary>
		/// No browser here: prints the address.
		/// </summary>
		public static void OpenURL (string url) { Debug.Log("Open " + url); }
	}

	/// <summary>
	/// Serves the assets that the start registered in Engine.resources.
	/// </summary>
	public static class Resources
	{
		public static T Load<T> (string path) where T : Object
		{
			Object asset;
			Engine.resources.TryGetValue(path, out asset);
			return asset as T;
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range (int min, int max) { return random.Next(min, max); }
	}

	public static class Mathf
	{
		public static int RoundToInt (float f) { return (int)Math.Round(f); }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine(message); }
	}
}

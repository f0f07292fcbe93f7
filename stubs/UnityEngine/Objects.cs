// Stand-in for the Unity engine (Unity 4 API), not the engine: the objects, components and values
// that the scripts in src/ use, plain but working. Engine.cs runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Destroys a GameObject at the end of the frame; null or an object already gone is a no-op.
		/// </summary>
		public static void Destroy (Object obj)
		{
			// Only a GameObject is handled; a component passed here is left in place, whereas
			// Unity removes that component.
			GameObject go = obj as GameObject;
			if (go != null && !go.destroyed)
				Engine.doomed.Add(go);
		}

		/// <summary>
		/// Copies a GameObject with its components and children; a reference that pointed inside
		/// the original points at the copy's own part.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			// The cast makes a component original throw here, while Unity also clones components.
			GameObject copy = Copy((GameObject)original, null, map);
			foreach (Component c in map.Values.OfType<Component>())
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(Engine.Any | BindingFlags.DeclaredOnly)) {
						Object value = f.GetValue(c) as Object;
						if (value != null && map.ContainsKey(value))
							f.SetValue(c, map[value]);
					}
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			return copy;
		}

		static GameObject Copy (GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (Component c in original.components.Where(c => !(c is Transform))) {
				Component part = c.Copy();
				part.gameObject = copy;
				copy.components.Add(part);
				map[c] = part;
			}
			foreach (Transform child in original.transform.children)
				Copy(child.gameObject, copy.transform, map);
			return copy;
		}

		/// <summary>
		/// A component passed here fails the cast, whereas Unity keeps that component's GameObject.
		/// </summary>
		public static void DontDestroyOnLoad (Object target)
		{
			((GameObject)target).kept = true;
		}

		/// <summary>
		/// As in Unity, a destroyed object, or a component of one, equals null.
		/// </summary>
		public static bool operator == (Object a, Object b) { return ReferenceEquals(Live(a), Live(b)); }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode () { return base.GetHashCode(); }

		static Object Live (Object o)
		{
			GameObject go = o as GameObject ?? (o is Component ? ((Component)o).gameObject : null);
			return go is GameObject && go.destroyed ? null : o;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf = true;
		internal bool destroyed, kept;
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) { activeSelf = value; }

		public T GetComponent<T> () where T : Component { return components.OfType<T>().FirstOrDefault(); }

		/// <summary>
		/// Unity calls Awake on a new MonoBehaviour of an active object during AddComponent; here
		/// Awake and Start wait for the next Engine.Frame.
		/// </summary>
		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }
		internal virtual Component Copy () { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Runs the routine at once up to its first yield; Engine goes on with it frame by frame.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) { Engine.StartRoutine(this, routine); }

		public void StartCoroutine (string methodName)
		{
			MethodInfo method = GetType().GetMethod(methodName, Engine.Any);
			if (method == null)
				Debug.Log("Coroutine '" + methodName + "' couldn't be started!");
			else
				StartCoroutine((IEnumerator)method.Invoke(this, null));
		}
	}

	/// <summary>
	/// Position only: no rotation or scale. The world position follows the parent.
	/// </summary>
	public class Transform : Component
	{
		public Vector3 localPosition;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 keep = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = keep;
			}
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Transform GetChild (int index) { return children[index]; }

		public void Translate (float x, float y, float z) { localPosition = localPosition + new Vector3(x, y, z); }
	}

	public class Renderer : Component
	{
		public Material material;
	}

	/// <summary>
	/// A box of the given size around the object's position.
	/// </summary>
	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	/// <summary>
	/// Mass 1: a force adds to the velocity, which moves the body each frame.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		/// <summary>
		/// Unlike a Unity Rigidbody, whose gravity is on by default, nothing here pulls the body
		/// down.
		/// </summary>
		public void AddForce (float x, float y, float z) { velocity = velocity + new Vector3(x, y, z) * Time.deltaTime; }
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
	}

	/// <summary>
	/// Keeps its parameters; plays nothing.
	/// </summary>
	public class Animator : Behaviour
	{
		public Dictionary<string, object> parameters = new Dictionary<string, object>();
		/// <summary>
		/// Any name is stored, whereas Unity warns and ignores a parameter the controller does not
		/// define.
		/// </summary>
		public void SetBool (string name, bool value) { parameters[name] = value; }
		public void SetInteger (string name, int value) { parameters[name] = value; }
		public bool GetBool (string name) { return parameters.ContainsKey(name) && (bool)parameters[name]; }
		public int GetInteger (string name) { return parameters.ContainsKey(name) ? (int)parameters[name] : 0; }

		internal override Component Copy ()
		{
			Animator copy = (Animator)base.Copy();
			copy.parameters = new Dictionary<string, object>(parameters);
			return copy;
		}
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public int fontSize;
	}

	/// <summary>
	/// Orthographic, looking along +z: orthographicSize is half the view's height in units.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main {
			get { return Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(); }
		}

		float PixelsPerUnit { get { return Screen.height / (2 * orthographicSize); } }

		public Ray ScreenPointToRay (Vector3 position)
		{
			Vector3 at = transform.position + new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, 0) * (1 / PixelsPerUnit);
			return new Ray(at, new Vector3(0, 0, 1));
		}

		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			Vector3 d = position - transform.position;
			return new Vector3(Screen.width / 2f + d.x * PixelsPerUnit, Screen.height / 2f + d.y * PixelsPerUnit, d.z);
		}
	}

	/// <summary>
	/// A named blank placeholder for art.
	/// </summary>
	public class Material : Object
	{
		public Material (string name) { this.name = name; }
	}

	public class Texture : Object
	{
		public Texture (string name) { this.name = name; }
	}

	public class Collision
	{
		public Transform transform;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
		/// <summary>
		/// With no collider this throws where Unity gives null, and Unity returns an attached
		/// Rigidbody's transform first.
		/// </summary>
		public Transform transform { get { return collider.transform; } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Quaternion
	{
		public static readonly Quaternion identity = new Quaternion();
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}
}

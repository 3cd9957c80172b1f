// Stand-in for the Unity 4 engine (UnityEngine, UnityEngine.UI): only the members the game's scripts call,
// plain, and a small host side (Engine) for the example and tests. No rendering, physics or scene files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// The host side: the one scene, the frame loop and the log.
	public static class Engine
	{
		public static List<GameObject> Scene = new List<GameObject>();
		public static List<string> Log = new List<string>();
		internal static int frame;
		internal static IEnumerable<GameObject> Active => Scene.Where(g => g.activeInHierarchy);

		public static void Write (object line)
		{
			Console.WriteLine(line);
			Log.Add(line + "");
		}

		public static void Reset ()
		{
			Scene.Clear();
			Log.Clear();
			PlayerPrefs.values.Clear();
			Time.time = Time.deltaTime = 0;
			Input.touches = new Touch[0];
			Input.keys.Clear();
			AudioListener.pause = false;
			AudioListener.volume = 1;
			Application.loadedLevelName = "";
		}

		// Start (once) and Update, then due coroutines and Invokes, then LateUpdate.
		public static void Frame (float deltaTime)
		{
			Time.time += deltaTime;
			Time.deltaTime = deltaTime;
			frame++;
			var all = Scene.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (var b in all.Where(b => b.Runs))
			{
				// Start runs just before this behaviour's first Update, between other behaviours'
				// Updates; Unity runs Start for all behaviours already present before any of their
				// Updates.
				if (!b.started) { b.started = true; b.Call("Start"); }
				b.Call("Update");
			}
			foreach (var b in all) b.Tick();
			foreach (var b in all.Where(b => b.Runs)) b.Call("LateUpdate");
		}
	}

	public static class Time { public static float time, deltaTime; }

	public class Object
	{
		public virtual string name { get; set; }

		public override string ToString () => name + " (" + GetType().FullName + ")";

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			var copy = Copy(((Component)original).gameObject, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy.components.First(c => c.GetType() == original.GetType());
		}

		static GameObject Copy (GameObject from, Transform parent)
		{
			var copy = new GameObject(from.name + (parent == null ? "(Clone)" : "")) { tag = from.tag, activeSelf = from.activeSelf };
			copy.transform.position = from.transform.position;
			copy.transform.rotation = from.transform.rotation;
			if (parent != null) copy.transform.parent = parent;
			foreach (var c in from.components.Where(c => c != from.transform))
			{
				// Clones are shallow copies and get no Awake call, while Unity calls Awake on the
				// scripts of an instantiated object.
				var clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach (var child in from.transform.children) Copy(child.gameObject, copy.transform);
			return copy;
		}

		public static void Destroy (Object obj)
		{
			// Removal is immediate and takes only that object off the scene list, leaving its
			// children in it; Unity destroys after the current frame and takes the children too.
			if (obj is Component c) c.gameObject.components.Remove(c);
			else Engine.Scene.Remove(obj as GameObject);
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Scene.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Only the flag changes: no OnEnable or OnDisable is called and coroutines stop at the
		/// next Tick, whereas Unity calls those and stops coroutines at once.
		/// </summary>
		public void SetActive (bool value) => activeSelf = value;

		public T AddComponent<T> () where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			(c as MonoBehaviour)?.Call("Awake");
			return c;
		}

		public T GetComponent<T> () => components.OfType<T>().FirstOrDefault();

		// Calls the method, private ones too, on each MonoBehaviour of this object that has it.
		public void SendMessage (string method, object value)
		{
			// A message that no behaviour has is dropped silently; Unity's default logs an error
			// for it.
			foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.Call(method, value);
		}

		public static GameObject Find (string name) => Engine.Active.FirstOrDefault(g => g.name == name);
		public static GameObject FindWithTag (string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject FindGameObjectWithTag (string tag) => FindWithTag(tag);
		public static GameObject[] FindGameObjectsWithTag (string tag) => Engine.Active.Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Camera camera => GetComponent<Camera>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public T GetComponent<T> () => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		class Routine { public string name; public IEnumerator body; public float at; public int frame; }
		readonly List<Routine> routines = new List<Routine>();
		readonly List<(string method, float at)> invokes = new List<(string, float)>();
		internal bool started;
		internal bool Runs => enabled && gameObject.activeInHierarchy;

		internal object Call (string method, params object[] args) =>
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);

		public static void print (object message) => Engine.Write(message);

		public void StartCoroutine (IEnumerator routine) => Run(null, routine);
		public void StartCoroutine (string methodName) => Run(methodName, (IEnumerator)Call(methodName));
		public void StopCoroutine (string methodName) => routines.RemoveAll(r => r.name == methodName);
		public void Invoke (string methodName, float time) => invokes.Add((methodName, Time.time + time));

		void Run (string name, IEnumerator body)
		{
			if (gameObject.activeInHierarchy) Step(new Routine { name = name, body = body });
		}

		// Runs the routine to its next yield; a wait ends no sooner than the next frame.
		void Step (Routine r)
		{
			routines.Remove(r);
			if (!r.body.MoveNext()) return;
			r.at = Time.time + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
			r.frame = Engine.frame;
			routines.Add(r);
		}

		// Due coroutines and Invokes; an inactive object's coroutines stop.
		internal void Tick ()
		{
			if (!gameObject.activeInHierarchy)
			{
				routines.Clear();
				return;
			}
			foreach (var r in routines.ToList())
			{
				if (routines.Contains(r) && Time.time >= r.at && Engine.frame > r.frame) Step(r);
			}
			foreach (var i in invokes.ToList())
			{
				if (Time.time < i.at) continue;
				invokes.Remove(i);
				Call(i.method);
			}
		}
	}

	public record WaitForSeconds(float seconds);

	public class Transform : Component
	{
		/// <summary>
		/// A plain world position: moving a parent leaves its children in place, unlike Unity.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get => parentTransform;
			// The old parent keeps this child in its list, and setting null throws here, while
			// Unity detaches the child on null.
			set { parentTransform = value; value.children.Add(this); }
		}
		public Transform root => parent == null ? this : parent.root;
		public int childCount => children.Count;
		public Transform GetChild (int index) => children[index];
		public Vector3 forward => rotation * Vector3.forward;
		public void Translate (Vector3 translation) => position += rotation * translation;
		public void LookAt (Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
	}

	public record struct Vector3(float x, float y, float z)
	{
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public float magnitude => (float)Math.Sqrt(Dot(this, this));
		/// <summary>
		/// A zero vector gives NaN components here; Unity returns zero.
		/// </summary>
		public Vector3 normalized => this * (1 / magnitude);
		public float this[int axis] => axis == 0 ? x : axis == 1 ? y : z;
		public override string ToString () => $"({x:F1}, {y:F1}, {z:F1})";
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator * (Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		internal static float Dot (Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		internal static Vector3 Cross (Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

		// Turns current toward target by at most maxRadiansDelta, and its length by at most maxMagnitudeDelta.
		public static Vector3 RotateTowards (Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
		{
			Vector3 from = current.normalized, to = target.normalized;
			var length = current.magnitude + Math.Clamp(target.magnitude - current.magnitude, -maxMagnitudeDelta, maxMagnitudeDelta);
			if (Math.Acos(Math.Clamp(Dot(from, to), -1, 1)) <= maxRadiansDelta) return to * length;
			var side = (to - from * Dot(from, to)).normalized;
			return (from * (float)Math.Cos(maxRadiansDelta) + side * (float)Math.Sin(maxRadiansDelta)) * length;
		}
	}

	public record struct Vector2(float x, float y)
	{
		public static implicit operator Vector3 (Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	// Holds only the facing (the local z axis); up stays toward Vector3.up.
	public record struct Quaternion(Vector3 facing)
	{
		public static Quaternion identity => new Quaternion(Vector3.forward);
		public static Quaternion LookRotation (Vector3 forward) => new Quaternion(forward.normalized);

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			var right = Vector3.Cross(Vector3.up, q.facing).normalized;
			return right * v.x + Vector3.Cross(q.facing, right) * v.y + q.facing * v.z;
		}
	}

	public record struct Color(float r, float g, float b, float a)
	{
		public static Color red => new Color(1, 0, 0, 1);
		public static Color white => new Color(1, 1, 1, 1);
	}

	public record struct Rect(float x, float y, float width, float height);
	public record struct Ray(Vector3 origin, Vector3 direction);
	public struct RaycastHit { public Collider collider; }
	public static class Screen { public static int width = 800, height = 480; }

	// An orthographic camera looking along +z from its position.
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5;
		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault();
		float PixelsPerUnit => rect.height * Screen.height / (2 * orthographicSize);
		Vector3 Centre => new Vector3((rect.x + rect.width / 2) * Screen.width, (rect.y + rect.height / 2) * Screen.height, 0);

		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			var d = position - transform.position;
			return Centre + new Vector3(d.x * PixelsPerUnit, d.y * PixelsPerUnit, d.z);
		}

		public Ray ScreenPointToRay (Vector3 position)
		{
			var d = position - Centre;
			return new Ray(transform.position + new Vector3(d.x / PixelsPerUnit, d.y / PixelsPerUnit, 0), Vector3.forward);
		}
	}

	public static class Physics
	{
		// The nearest active BoxCollider the ray passes through.
		public static bool Raycast (Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			var nearest = float.MaxValue;
			// Only BoxColliders are tested, as unrotated boxes of their size around the object's
			// position; Unity tests every collider shape.
			foreach (var box in Engine.Active.SelectMany(g => g.components.OfType<BoxCollider>()))
			{
				float near = 0, far = float.MaxValue;
				for (var i = 0; i < 3; i++)
				{
					float o = ray.origin[i], d = ray.direction[i], low = box.transform.position[i] - box.size[i] / 2, high = low + box.size[i];
					if (d == 0 && (o < low || o > high)) far = -1;
					if (d == 0) continue;
					near = Math.Max(near, Math.Min((low - o) / d, (high - o) / d));
					far = Math.Min(far, Math.Max((low - o) / d, (high - o) / d));
				}
				if (near > far || near >= nearest) continue;
				nearest = near;
				hit.collider = box;
			}
			return hit.collider != null;
		}
	}

	public class Collider : Component { }
	public class BoxCollider : Collider { public Vector3 size = new Vector3(1, 1, 1); }
	public class Rigidbody : Component { public float drag; public Vector3 angularVelocity; }
	public class CharacterJoint : Component { }
	public class ParticleSystem : Component { public Color startColor = new Color(1, 1, 1, 1); }
	public class SpriteRenderer : Component { public Color color = new Color(1, 1, 1, 1); }

	// A contact, made by the host from the other object.
	public record Collision(GameObject gameObject)
	{
		public Transform transform => gameObject.transform;
	}

	public enum KeyCode { Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch { public Vector2 position; public TouchPhase phase; }

	// The touches and held keys are set by the host before a frame.
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static int touchCount => touches.Length;
		public static Touch GetTouch (int index) => touches[index];
		public static bool GetKey (KeyCode key) => keys.Contains(key);
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt (string key) => values.GetValueOrDefault(key) as int? ?? 0;
		public static void SetInt (string key, int value) => values[key] = value;
		public static string GetString (string key) => values.GetValueOrDefault(key) as string ?? "";
		public static void SetString (string key, string value) => values[key] = value;
	}

	public static class AudioListener { public static bool pause; public static float volume = 1; }

	// Scenes are not loaded: a loaded level is the name or index it records.
	public static class Application
	{
		public static string loadedLevelName = "";
		public static int loadedLevel;
		public static void LoadLevel (string name) => Engine.Write("Application.LoadLevel: " + (loadedLevelName = name));
		public static void LoadLevel (int index) => Engine.Write("Application.LoadLevel: " + (loadedLevel = index));
		public static void OpenURL (string url) => Engine.Write("Application.OpenURL: " + url);
		public static void Quit () => Engine.Write("Application.Quit");
	}

	public static class Handheld { public static void Vibrate () => Engine.Write("Handheld.Vibrate"); }

	public class ExecuteInEditMode : Attribute { }
	public class HideInInspector : Attribute { }
	public class RequireComponent : Attribute { public RequireComponent (Type type) { } }
	public class AddComponentMenu : Attribute { public AddComponentMenu (string menuName) { } }
}

namespace UnityEngine.UI
{
	public class Text : Component { public string text; }
}

// A plain stand-in of the Unity engine, not a rebuild: the members that src/ calls, and the frame
// loop, scenes, input and drawing that a host (example/, tests/) drives through Engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {

	public enum KeyCode { Escape }

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public float magnitude { get { return MathF.Sqrt (x * x + y * y + z * z); } }

		public static Vector3 Normalize (Vector3 value) { return value.magnitude > 1e-5f ? (1 / value.magnitude) * value : new Vector3 (); }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (float d, Vector3 a) { return new Vector3 (d * a.x, d * a.y, d * a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return d * a; }
		public override string ToString () { return FormattableString.Invariant ($"({x:0.##}, {y:0.##}, {z:0.##})"); }
	}

	// Kept as Euler angles in degrees, which is all that its callers need.
	public struct Quaternion {
		public Vector3 eulerAngles;

		public static Quaternion LookRotation (Vector3 forward)
		{
			if (forward.magnitude == 0)
				return new Quaternion ();
			return new Quaternion { eulerAngles = new Vector3 (-MathF.Asin (forward.y / forward.magnitude) * 180 / MathF.PI, MathF.Atan2 (forward.x, forward.z) * 180 / MathF.PI, 0) };
		}
	}

	public class Object {
		public string name;

		public int GetInstanceID () { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode (this); }

		/// <summary>
		/// Removes at once here. Unity's Destroy waits until after the current update loop, so in
		/// Unity the object is still found for the rest of that frame.
		/// </summary>
		public static void Destroy (Object obj)
		{
			if (obj is Component component) {
				component.gameObject.components.Remove (component);
			} else if (obj is GameObject gameObject) {
				gameObject.destroyed = true;
				gameObject.transform.parent = null;
			}
		}

		// Copies the prefab with its children and components, as a new object of the scene.
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Copy (original, null);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		static GameObject Copy (GameObject original, Transform parent)
		{
			GameObject copy = new GameObject (original.name, parent, original.activeSelf) { tag = original.tag };
			copy.transform.position = original.transform.position;
			copy.transform.rotation = original.transform.rotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component component in original.components.Skip (1)) {
				Component clone = (Component)component.MemberwiseClone ();
				clone.gameObject = copy;
				copy.components.Add (clone);
			}
			foreach (Transform child in original.transform.children)
				Copy (child.gameObject, copy.transform);
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf;
		public Transform transform;
		internal List<Component> components = new List<Component> ();
		internal bool destroyed;

		public GameObject (string name, Transform parent = null, bool active = true)
		{
			this.name = name;
			activeSelf = active;
			transform = AddComponent<Transform> ();
			transform.parent = parent;
		}

		public bool activeInHierarchy {
			get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only sets the flag here. Unity also sends OnEnable or OnDisable to the object's scripts,
		/// which this stub never does.
		/// </summary>
		public void SetActive (bool value) { activeSelf = value; }

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () { return GetComponents<T> ().FirstOrDefault (); }
		public T[] GetComponents<T> () { return components.OfType<T> ().ToArray (); }

		public static GameObject Find (string name) { return Engine.Objects ().FirstOrDefault (o => o.name == name); }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
	}

	public class Transform : Component {
		/// <summary>
		/// A plain field here, so moving a parent leaves its children in place. In Unity, position
		/// is in world space and children follow their parent.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 localScale = Vector3.one;
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null)
					parentTransform.children.Remove (this);
				else
					Engine.roots.Remove (gameObject);
				parentTransform = value;
				if (value != null)
					value.children.Add (this);
				else if (!gameObject.destroyed)
					Engine.roots.Add (gameObject);
			}
		}

		public Transform GetChild (int index) { return children [index]; }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awake, started;

		public void Invoke (string methodName, float time) { Engine.timers.Add ((this, methodName, Time.time + time)); }

		public static void print (object message) { Console.WriteLine (message); }

		// Messages are found by name, private ones included, as the engine does.
		internal void Send (string message, params object[] args)
		{
			MethodInfo method = GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke (this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
	}

	public class Collider : Component { }

	public class AudioListener : Behaviour { }

	public class AudioSource : Component {
		public void Play () { Console.WriteLine (gameObject.name + " played"); }
	}

	public class Sprite : Object { }

	public static class Time {
		public static float timeScale = 1, deltaTime, time;
	}

	public static class Random {
		static System.Random random = new System.Random ();

		public static int Range (int min, int max) { return random.Next (min, max); }
	}

	public static class Input {
		internal static HashSet<KeyCode> down = new HashSet<KeyCode> ();

		public static bool GetKeyDown (KeyCode key) { return down.Contains (key); }
	}

	public static class Application {
		public static void LoadLevel (int index) { SceneManager.LoadScene (index); }
		public static void OpenURL (string url) { Console.WriteLine ("Open " + url); }
		public static void Quit () { Console.WriteLine ("Quit"); Engine.running = false; }
	}

	public static class GUILayout {
		internal static string click;

		public static void Label (string text) { Console.WriteLine (text); }
		/// <summary>
		/// True only for the label the host passed to Engine.DrawGUI, not for a real click as in
		/// Unity.
		/// </summary>
		public static bool Button (string text) { Console.WriteLine ("[" + text + "]"); return text == click; }
		public static void BeginHorizontal () { }
		public static void EndHorizontal () { }
	}

	// Kept in a file, PLAYERPREFS names it, so that progress stays between runs as on a device; read
	// once, written on each change.
	public static class PlayerPrefs {
		static string path = Environment.GetEnvironmentVariable ("PLAYERPREFS") ?? "PlayerPrefs.txt";
		static Dictionary<string, int> prefs = File.Exists (path) ? File.ReadAllLines (path).Select (l => l.Split ('=')).ToDictionary (p => p [0], p => int.Parse (p [1])) : new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue = 0) { return prefs.GetValueOrDefault (key, defaultValue); }

		public static void SetInt (string key, int value)
		{
			prefs [key] = value;
			File.WriteAllLines (path, prefs.Select (p => p.Key + "=" + p.Value));
		}

		public static void DeleteAll ()
		{
			prefs.Clear ();
			File.Delete (path);
		}
	}

	// The host's side of the engine: the frame loop, the pressed keys, GUI drawing and triggers.
	public static class Engine {
		public static bool running = true;
		internal static List<GameObject> roots = new List<GameObject> ();
		internal static List<(MonoBehaviour script, string method, float time)> timers = new List<(MonoBehaviour, string, float)> ();

		// The active objects of the scene, each parent before its children.
		public static List<GameObject> Objects ()
		{
			List<GameObject> objects = new List<GameObject> ();
			foreach (GameObject root in roots.ToArray ())
				Add (root, objects);
			return objects;
		}

		static void Add (GameObject obj, List<GameObject> objects)
		{
			if (!obj.activeSelf)
				return;
			objects.Add (obj);
			foreach (Transform child in obj.transform.children.ToArray ())
				Add (child.gameObject, objects);
		}

		public static IEnumerable<MonoBehaviour> Scripts ()
		{
			return Objects ().SelectMany (o => o.GetComponents<MonoBehaviour> ()).Where (s => s.enabled);
		}

		public static void Frame (float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			// Awake goes only to enabled scripts here. Unity calls Awake on a disabled script too,
			// as long as its object is active.
			foreach (MonoBehaviour script in Scripts ().Where (s => !s.awake).ToList ()) {
				script.awake = true;
				script.Send ("Awake");
			}
			foreach (MonoBehaviour script in Scripts ().Where (s => !s.started).ToList ()) {
				script.started = true;
				script.Send ("Start");
			}
			foreach (MonoBehaviour script in Scripts ().ToList ())
				if (script.gameObject.activeInHierarchy)
					script.Send ("Update");
			foreach (Rigidbody body in Objects ().SelectMany (o => o.GetComponents<Rigidbody> ()))
				body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
			foreach (var timer in timers.Where (t => t.time <= Time.time).OrderBy (t => t.time).ToList ()) {
				timers.Remove (timer);
				if (!timer.script.gameObject.destroyed)
					timer.script.Send (timer.method);
			}
			Input.down.Clear ();
			SceneManager.EndFrame ();
		}

		public static void Press (KeyCode key) { Input.down.Add (key); }

		public static void DrawGUI (string click)
		{
			GUILayout.click = click;
			foreach (MonoBehaviour script in Scripts ().ToList ())
				script.Send ("OnGUI");
		}

		public static void TriggerEnter (GameObject trigger, Collider other)
		{
			foreach (MonoBehaviour script in trigger.GetComponents<MonoBehaviour> ())
				script.Send ("OnTriggerEnter", other);
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Component {
		public string text = "";
	}

	public class Image : Component {
		public Sprite sprite;
	}

	public class Button : Behaviour { }
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {
		// The host registers the builder of each scene by its build index.
		public static Dictionary<int, Action> scenes = new Dictionary<int, Action> ();
		static int next = -1;

		public static void LoadScene (int sceneBuildIndex) { next = sceneBuildIndex; }

		// At the end of the frame the scene's objects go and the next scene is built.
		internal static void EndFrame ()
		{
			if (next < 0)
				return;
			foreach (GameObject root in Engine.roots.ToArray ())
				Object.Destroy (root);
			Engine.timers.Clear ();
			int index = next;
			next = -1;
			scenes [index] ();
		}
	}
}

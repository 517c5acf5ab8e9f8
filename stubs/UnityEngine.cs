// Stand-in for the Unity engine: only the members that the game's scripts and the example host
// call, with a plain frame (Awake/Start/Update, Invoke, coroutines, tweens, falling boxes) and no
// renderer, audio device or 3D physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 operator * (Vector3 v, float f) { return new Vector3(v.x * f, v.y * f, v.z * f); }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return a + b * -1; }
	}

	public struct Quaternion { public static Quaternion identity = new Quaternion(); }

	public class Object {
		public string name;
		public override string ToString () { return name + " (UnityEngine." + GetType().Name + ")"; }
		public static GameObject Instantiate (GameObject original) { return original.Clone(original.name + "(Clone)"); }
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			GameObject copy = Instantiate(original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
		// The object and its children leave the scene at the end of the frame.
		public static void Destroy (GameObject obj) { Engine.destroyed.Add(obj); }
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		internal List<Component> components = new List<Component>();

		// Every object of this UI game has a RectTransform, as its first component.
		public GameObject (string name) {
			this.name = name;
			AddComponent<RectTransform>();
			Engine.objects.Add(this);
		}
		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive (bool value) { activeSelf = value; }
		public T GetComponent<T> () { return components.OfType<T>().FirstOrDefault(); }
		public T AddComponent<T> () where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}
		public static GameObject[] FindGameObjectsWithTag (string tag) { return Engine.Active().Where(o => o.tag == tag).ToArray(); }
		public static GameObject FindGameObjectWithTag (string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

		// A copy with its children and components, field values copied, placed in the scene.
		internal GameObject Clone (string cloneName) {
			GameObject copy = new GameObject(cloneName);
			copy.tag = tag;
			copy.activeSelf = activeSelf;
			copy.components = components.Select(c => c.Copy(copy)).ToList();
			foreach (Transform child in transform)
				child.gameObject.Clone(child.gameObject.name).transform.SetParent(copy.transform, false);
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T>(); }
		internal virtual Component Copy (GameObject owner) {
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		// The engine calls a script's own (often private) methods by name.
		internal void Call (string method) {
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DoNotWrapExceptions)?.Invoke(this, null);
		}
		public void Invoke (string methodName, float time) { Engine.invokes.Add(Tuple.Create(Time.time + time, this, methodName)); }
		public void StartCoroutine (IEnumerator routine) { Engine.Resume(routine); }
		internal override Component Copy (GameObject owner) {
			MonoBehaviour copy = (MonoBehaviour)base.Copy(owner);
			copy.awoken = copy.started = false;
			return copy;
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	// Positions are world = parent's position + local; no rotation or scale is applied.
	public class Transform : Component, IEnumerable {
		internal Vector3 local;
		List<Transform> children = new List<Transform>();
		public Quaternion rotation;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Transform parent { get; private set; }
		public int childCount { get { return children.Count; } }
		public Vector3 position {
			get { return parent == null ? local : parent.position + local; }
			set { local = parent == null ? value : value - parent.position; }
		}
		public void SetParent (Transform newParent, bool worldPositionStays) {
			Vector3 world = position;
			if (parent != null) parent.children.Remove(this);
			parent = newParent;
			if (parent != null) parent.children.Add(this);
			if (worldPositionStays) position = world;
		}
		public void SetSiblingIndex (int index) {
			parent.children.Remove(this);
			parent.children.Insert(Math.Min(index, parent.children.Count), this);
		}
		public void Translate (Vector3 translation) { local = local + translation; }
		public IEnumerator GetEnumerator () { return children.ToArray().GetEnumerator(); }
		internal override Component Copy (GameObject owner) {
			Transform copy = (Transform)base.Copy(owner);
			copy.parent = null;
			copy.children = new List<Transform>();
			return copy;
		}
	}

	public class RectTransform : Transform {
		public Vector2 anchoredPosition {
			get { return local; }
			set { local = new Vector3(value.x, value.y, local.z); }
		}
	}

	// Boxes are centred on their object's position.
	public class BoxCollider2D : Behaviour {
		public Vector2 size;
		public bool isTrigger;
		internal bool Overlaps (Vector3 at, BoxCollider2D other) {
			Vector3 p = other.transform.position;
			return Math.Abs(at.x - p.x) * 2 < size.x + other.size.x && Math.Abs(at.y - p.y) * 2 < size.y + other.size.y;
		}
	}

	public class Rigidbody2D : Component {
		public bool isKinematic;
		bool asleep;
		public void Sleep () { asleep = true; }
		public void WakeUp () { asleep = false; }

		// An awake, non-kinematic body falls at a steady speed, unless the move would make its box
		// overlap a solid box that it did not overlap before; then it rests there.
		internal static void Fall (float deltaTime) {
			List<BoxCollider2D> boxes = Engine.Active().Select(o => o.GetComponent<BoxCollider2D>()).Where(b => b != null).ToList();
			foreach (Rigidbody2D body in Engine.Active().Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null && !b.asleep && !b.isKinematic)) {
				Vector3 from = body.transform.position, to = from + Vector3.down * (600 * deltaTime);
				BoxCollider2D own = body.GetComponent<BoxCollider2D>();
				if (own == null || !boxes.Any(b => b != own && !b.isTrigger && own.Overlaps(to, b) && !own.Overlaps(from, b)))
					body.transform.position = to;
			}
		}
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	// There is no audio device: a sound is a printed line.
	public class AudioSource : Behaviour {
		public void PlayOneShot (AudioClip clip) { Console.WriteLine("Sound: " + clip.name); }
	}

	// No 3D colliders exist in this game, so a ray hits nothing.
	public struct Ray { }

	public struct RaycastHit { public Vector3 point; }

	public class Camera {
		public static Camera main = new Camera();
		public Ray ScreenPointToRay (Vector3 position) { return new Ray(); }
	}

	public static class Physics {
		public static bool Raycast (Ray ray, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public static class Time { public static float deltaTime, time; }

	// Set by the host.
	public static class Screen { public static int width, height; }

	public static class Input { public static Vector3 mousePosition; }

	public static class Debug { public static void Log (object message) { Console.WriteLine(message); } }

	public static class Random {
		static System.Random random = new System.Random();
		public static int Range (int min, int max) { return random.Next(min, max); }
	}

	// The art is missing: a blank placeholder named after the path's last part.
	public static class Resources {
		public static T Load<T> (string path) where T : Object, new() { return new T { name = path.Substring(path.LastIndexOf('/') + 1) }; }
	}

	public static class Application {
		public static void LoadLevel (int index) { Engine.Load(index); }
	}

	// The host's side of the engine: its list of scene builders, the loaded scene and the frame.
	public static class Engine {
		public static List<Action> scenes = new List<Action>();
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<Tuple<float, MonoBehaviour, string>> invokes = new List<Tuple<float, MonoBehaviour, string>>();
		static List<Tuple<float, IEnumerator>> routines = new List<Tuple<float, IEnumerator>>();
		internal static HashSet<GameObject> destroyed = new HashSet<GameObject>();

		internal static IEnumerable<GameObject> Active () { return objects.Where(o => o.activeInHierarchy); }

		// Ends every object of the current scene and builds the new one.
		internal static void Load (int index) {
			objects.Clear();
			invokes.Clear();
			routines.Clear();
			destroyed.Clear();
			DG.Tweening.Tweens.Clear();
			scenes[index]();
		}

		// A template for Instantiate (a prefab): never found, awoken or updated; its clones are.
		public static GameObject Template (string name) {
			GameObject template = new GameObject(name);
			objects.Remove(template);
			return template;
		}

		// Runs a coroutine up to its next yield.
		internal static void Resume (IEnumerator routine) {
			if (routine.MoveNext()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				routines.Add(Tuple.Create(Time.time + (wait == null ? 0 : wait.seconds), routine));
			}
		}

		public static void Frame (float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<MonoBehaviour> scripts = Active().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour script in scripts.Where(s => !s.awoken)) { script.awoken = true; script.Call("Awake"); }
			foreach (MonoBehaviour script in scripts.Where(s => !s.started)) { script.started = true; script.Call("Start"); }
			foreach (MonoBehaviour script in scripts) script.Call("Update");
			foreach (var due in invokes.Where(i => i.Item1 <= Time.time).ToList()) { invokes.Remove(due); due.Item2.Call(due.Item3); }
			foreach (var due in routines.Where(r => r.Item1 <= Time.time).ToList()) { routines.Remove(due); Resume(due.Item2); }
			DG.Tweening.Tweens.Step(deltaTime);
			Rigidbody2D.Fall(deltaTime);
			foreach (GameObject gone in destroyed) {
				gone.transform.SetParent(null, true);
				Remove(gone);
			}
			destroyed.Clear();
		}

		static void Remove (GameObject gone) {
			objects.Remove(gone);
			foreach (Transform child in gone.transform) Remove(child.gameObject);
		}
	}
}

namespace UnityEngine.UI {
	public class Image : Behaviour { public Sprite sprite; }
}

namespace UnityEngine.EventSystems {
	public class PointerEventData { public Vector2 position; }
	public interface IBeginDragHandler { void OnBeginDrag (PointerEventData eventData); }
	public interface IDragHandler { void OnDrag (PointerEventData eventData); }
	public interface IEndDragHandler { void OnEndDrag (PointerEventData eventData); }
}

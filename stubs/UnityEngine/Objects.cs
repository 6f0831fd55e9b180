// Stand-in for the Unity engine's objects (UnityEngine): game objects, components, transforms,
// behaviours and their coroutines, kept plainly so that the game's scripts run. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }

		public static bool operator == (Object a, Object b) {
			bool an = ReferenceEquals (a, null) || a.destroyed, bn = ReferenceEquals (b, null) || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return o != null; }

		static GameObject GameObjectOf (Object o) { return o as GameObject ?? (o as Component)?.gameObject; }

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = GameObjectOf (original).Clone (position, rotation);
			return original is Component ? copy.GetComponent (original.GetType ()) : copy;
		}

		public static void Destroy (Object obj) { Destroy (obj, 0f); }
		public static void Destroy (Object obj, float t) { Engine.destroyQueue.Add (new KeyValuePair<Object, float> (obj, Time.time + t)); }
		public static void DontDestroyOnLoad (Object obj) { GameObjectOf (obj).kept = true; }
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component> ();
		internal bool activeSelf_ = true, kept, isPrefab;
		public int layer;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject () : this ("New Game Object") { }
		public GameObject (string name) {
			this.name = name;
			transform = new Transform ();
			transform.gameObject = this;
			components.Add (transform);
			Engine.objects.Add (this);
		}

		public bool activeSelf { get { return activeSelf_; } }
		public bool activeInHierarchy { get { return activeSelf_ && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		// a behaviour on an inactive object wakes when the object is first made active
		public void SetActive (bool value) {
			activeSelf_ = value;
			if (value) foreach (Component c in Tree ().SelectMany (g => g.components).ToList ()) Engine.Awake (c);
		}
		internal bool IsPrefab { get { return transform.parent == null ? isPrefab : transform.parent.gameObject.IsPrefab; } }

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }
		public Component AddComponent (Type type) {
			Component c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			components.Add (c);
			Engine.Awake (c);
			return c;
		}

		public T GetComponent<T> () where T : Object { return (T)(object)GetComponent (typeof (T)); }
		public Component GetComponent (Type type) { return components.FirstOrDefault (c => type.IsInstanceOfType (c) && !c.destroyed); }
		/// <summary>
		/// Components on inactive objects and components already destroyed are returned too, while
		/// Unity's call with no argument leaves out inactive objects.
		/// </summary>
		public T[] GetComponentsInChildren<T> () where T : Component {
			return Tree ().SelectMany (g => g.components.OfType<T> ()).ToArray ();
		}
		internal IEnumerable<GameObject> Tree () { return new[] { this }.Concat (transform.Descendants ().Select (t => t.gameObject)); }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }

		/// <summary>
		/// Only the whole name is compared, so a path such as "Parent/Child" finds nothing here,
		/// while Unity's Find walks the hierarchy when the name contains a slash.
		/// </summary>
		public static GameObject Find (string name) {
			return Engine.Live ().FirstOrDefault (g => g.name == name && g.activeInHierarchy);
		}

		public void SendMessage (string method, SendMessageOptions options) {
			bool received = false;
			foreach (Component c in components.ToArray ()) {
				MethodInfo m = c.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m == null || !(c is MonoBehaviour)) continue;
				received = true;
				m.Invoke (c, null);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.Log ("SendMessage " + method + " has no receiver!");
		}

		// a copy with every component's public fields and all children; references inside the copy point into the copy
		internal GameObject Clone (Vector3 position, Quaternion rotation) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject copy = CopyTree (this, null, map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			// Only public fields are copied, and an array or list field of the copy holds the very
			// same instance as the original's, while Unity's Instantiate also copies private
			// fields marked SerializeField and gives the copy its own arrays and lists.
			foreach (KeyValuePair<Object, Object> pair in map.Where (p => p.Key is Component && !(p.Key is Transform)).ToList ()) {
				foreach (FieldInfo f in pair.Key.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public)) {
					object value = f.GetValue (pair.Key);
					f.SetValue (pair.Value, value is Object && map.ContainsKey ((Object)value) ? map [(Object)value] : value);
				}
			}
			foreach (Object c in map.Values.ToList ()) if (c is Component) Engine.Awake ((Component)c);
			return copy;
		}

		static GameObject CopyTree (GameObject source, Transform parent, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject (source.name + (parent == null ? "(Clone)" : ""));
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.activeSelf_ = source.activeSelf_;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			map [source] = copy;
			map [source.transform] = copy.transform;
			foreach (Component c in source.components.Skip (1)) {
				Component n = (Component)Activator.CreateInstance (c.GetType ());
				n.gameObject = copy;
				copy.components.Add (n);
				map [c] = n;
			}
			foreach (Transform child in source.transform.children.ToList ()) CopyTree (child.gameObject, copy.transform, map);
			return copy;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object {
		internal bool awoken;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T> () where T : Object { return gameObject.GetComponent<T> (); }
		public void SendMessage (string method, SendMessageOptions options) { gameObject.SendMessage (method, options); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class Transform : Component {
		Transform parent_;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parent_; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parent_ != null) parent_.children.Remove (this);
				parent_ = value;
				if (value != null) value.children.Add (this);
				position = p;
				rotation = r;
			}
		}
		public Vector3 position {
			get { return parent_ == null ? localPosition : parent_.position + parent_.rotation * localPosition; }
			set { localPosition = parent_ == null ? value : Quaternion.Inverse (parent_.rotation) * (value - parent_.position); }
		}
		public Quaternion rotation {
			get { return parent_ == null ? localRotation : parent_.rotation * localRotation; }
			set { localRotation = parent_ == null ? value : Quaternion.Inverse (parent_.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation (value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		internal IEnumerable<Transform> Descendants () { return children.SelectMany (c => new[] { c }.Concat (c.Descendants ())); }
	}

	public class Coroutine {
		internal IEnumerator routine;
		internal string methodName;
		/// <summary>
		/// In Engine.Step only a WWW that is not done or a WaitForSeconds still running holds the
		/// routine back; a yielded Coroutine resumes it the next frame, while Unity waits until
		/// that coroutine has finished.
		/// </summary>
		internal object waitFor;
		internal float waitUntil;
		internal int startFrame = Time.frameCount;
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour {
		internal readonly List<Coroutine> coroutines = new List<Coroutine> ();
		internal bool started;

		public Coroutine StartCoroutine (IEnumerator routine) { return StartCoroutine (routine, null); }
		public Coroutine StartCoroutine (string methodName) { return StartCoroutine (methodName, null); }
		public Coroutine StartCoroutine (string methodName, object value) {
			MethodInfo m = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return StartCoroutine ((IEnumerator)m.Invoke (this, m.GetParameters ().Length == 0 ? null : new[] { value }), methodName);
		}
		Coroutine StartCoroutine (IEnumerator routine, string methodName) {
			Coroutine c = new Coroutine { methodName = methodName, routine = routine };
			coroutines.Add (c);
			Engine.Step (this, c);
			return c;
		}
		public void StopCoroutine (string methodName) { coroutines.RemoveAll (c => c.methodName == methodName); }
		public void StopCoroutine (IEnumerator routine) { coroutines.RemoveAll (c => c.routine == routine); }
	}
}

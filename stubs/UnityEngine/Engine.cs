// Stand-in for the Unity player loop (UnityEngine): keeps the scene's objects, runs Awake, Start,
// Update, LateUpdate and coroutines each frame, destroys objects and loads scenes. The console
// player (player/) registers scenes and steps frames through it. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>> ();
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		public static Action<string> log = Console.WriteLine;
		public static string loadedLevelName;
		internal static string levelToLoad;

		internal static IEnumerable<GameObject> Live () { return objects.Where (g => !g.destroyed && !g.IsPrefab).ToList (); }
		static IEnumerable<MonoBehaviour> Behaviours () {
			return Live ().Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<MonoBehaviour> ().ToList ()).Where (b => b.enabled && !b.destroyed);
		}

		// a prefab lies outside the scene: it is never updated, and only its copies wake
		public static GameObject Prefab (GameObject go) { go.isPrefab = true; return go; }

		// clears everything, as a fresh start of the player does
		public static void Reset () {
			foreach (GameObject go in objects) Kill (go);
			objects.Clear ();
			destroyQueue.Clear ();
			scenes.Clear ();
			levelToLoad = loadedLevelName = null;
			Time.Reset ();
			Input.Reset ();
			AudioListener.pause = false;
		}

		public static void LoadScene (string name) {
			foreach (GameObject go in Live ().Where (g => !g.kept && g.transform.parent == null)) Kill (go);
			objects.RemoveAll (g => g.destroyed);
			loadedLevelName = name;
			log ("Scene loaded: " + name);
			Action build;
			if (scenes.TryGetValue (name, out build)) build ();
			else log ("Scene '" + name + "' is not in the player's scenes");
		}

		internal static void Awake (Component c) {
			if (c.awoken || !c.gameObject.activeInHierarchy || c.gameObject.IsPrefab) return;
			c.awoken = true;
			Call (c, "Awake");
		}

		static object Call (Component c, string method, params object[] args) {
			MethodInfo m = c.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args.Select (a => a.GetType ()).ToArray (), null);
			if (m == null) return null;
			try {
				return m.Invoke (c, args);
			} catch (TargetInvocationException e) {
				Print (e.InnerException);
				return null;
			}
		}

		static void Print (Exception e) { log (e.GetType ().Name + ": " + e.Message + "\n" + e.StackTrace); }

		// OnApplicationPause, OnApplicationFocus: sent to every behaviour; those that return IEnumerator run as coroutines
		public static void Broadcast (string method, bool value) {
			foreach (MonoBehaviour b in Behaviours ()) {
				IEnumerator routine = Call (b, method, value) as IEnumerator;
				if (routine != null) b.StartCoroutine (routine);
			}
		}

		public static void Frame () {
			Time.Advance ();
			Input.BeginFrame ();
			foreach (MonoBehaviour b in Behaviours ()) {
				if (!b.started) { b.started = true; Call (b, "Start"); }
			}
			foreach (MonoBehaviour b in Behaviours ()) if (b.started) Call (b, "Update");
			foreach (MonoBehaviour b in Behaviours ()) {
				if (b.started) Call (b, "LateUpdate");
				foreach (Coroutine c in b.coroutines.ToList ()) if (b.coroutines.Contains (c) && c.startFrame < Time.frameCount) Step (b, c);
			}
			Input.EndFrame ();
			foreach (KeyValuePair<Object, float> d in destroyQueue.Where (d => d.Value <= Time.time).ToList ()) {
				destroyQueue.Remove (d);
				Kill (d.Key);
			}
			objects.RemoveAll (g => g.destroyed);
			if (levelToLoad != null) {
				string name = levelToLoad;
				levelToLoad = null;
				LoadScene (name);
			}
		}

		static void Kill (Object o) {
			o.destroyed = true;
			GameObject go = o as GameObject;
			if (go != null) {
				foreach (Component c in go.components) c.destroyed = true;
				foreach (Transform child in go.transform.Descendants ().ToList ()) Kill (child.gameObject);
			} else if (o is MonoBehaviour) ((MonoBehaviour)o).coroutines.Clear ();
		}

		// runs a coroutine up to its next yield, unless what it waits for is not over
		internal static void Step (MonoBehaviour b, Coroutine c) {
			if (c.waitFor is WWW && !((WWW)c.waitFor).isDone) return;
			if (c.waitFor is WaitForSeconds && Time.time < c.waitUntil) return;
			bool more = false;
			try {
				more = c.routine.MoveNext ();
			} catch (Exception e) {
				Print (e);
			}
			if (!more) b.coroutines.Remove (c);
			c.waitFor = c.routine.Current;
			if (c.waitFor is WaitForSeconds) c.waitUntil = Time.time + ((WaitForSeconds)c.waitFor).seconds;
		}
	}
}

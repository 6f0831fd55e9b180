// Stand-in for the Unity engine's services (UnityEngine): time, input, saved preferences, resources,
// the application, web requests, physics queries, cameras, and the state of sound, particles,
// animators, text and materials. Plain: each keeps its state so that it can be read back. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {

	public static class Time {
		/// <summary>
		/// Each frame adds this fixed step times timeScale to time, however long the frame really
		/// took, while Unity's deltaTime measures the real length of the frame.
		/// </summary>
		public const float frameTime = 1f / 45f;
		public static float time, deltaTime, timeScale = 1f;
		public static int frameCount;
		internal static void Advance () { frameCount++; deltaTime = frameTime * timeScale; time += deltaTime; }
		internal static void Reset () { time = deltaTime = 0f; timeScale = 1f; frameCount = 0; }
	}

	public enum KeyCode { Escape }

	public static class Input {
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode> ();
		static bool touching, wasTouching, touchedThisFrame;
		public static Vector3 mousePosition;
		public static Vector3 acceleration;

		// the player's hand: a touch held at a point, or lifted; a key pressed for one frame
		public static void Touch (bool down, Vector3 position) { touching = down; mousePosition = position; }
		public static void PressKey (KeyCode key) { keysDown.Add (key); }
		public static bool GetKeyDown (KeyCode key) { return keysDown.Contains (key); }
		/// <summary>
		/// The button number is ignored, so every button reads as the one touch, while Unity tells
		/// the buttons apart.
		/// </summary>
		public static bool GetMouseButton (int button) { return touchedThisFrame; }
		public static bool GetMouseButtonDown (int button) { return touchedThisFrame && !wasTouching; }
		public static bool GetMouseButtonUp (int button) { return !touchedThisFrame && wasTouching; }
		internal static void BeginFrame () { touchedThisFrame = touching; }
		internal static void EndFrame () { wasTouching = touchedThisFrame; keysDown.Clear (); }
		internal static void Reset () { touching = wasTouching = touchedThisFrame = false; acceleration = Vector3.zero; keysDown.Clear (); }
	}

	public static class PlayerPrefs {
		static Dictionary<string, string> values;
		public static string path { get { return Environment.GetEnvironmentVariable ("PLAYERPREFS") ?? "playerprefs.txt"; } }

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string> ();
					if (File.Exists (path)) {
						foreach (string line in File.ReadAllLines (path).Where (l => l.Contains ('='))) {
							int i = line.IndexOf ('=');
							values [line.Substring (0, i)] = Uri.UnescapeDataString (line.Substring (i + 1));
						}
					}
				}
				return values;
			}
		}
		static void Set (string key, string value) {
			Values [key] = value;
			File.WriteAllLines (path, values.Select (p => p.Key + "=" + Uri.EscapeDataString (p.Value)));
		}
		// forgets what was read, so that the file is read again (a new start of the player)
		public static void Reload () { values = null; }

		public static bool HasKey (string key) { return Values.ContainsKey (key); }
		public static int GetInt (string key) { return GetInt (key, 0); }
		public static int GetInt (string key, int defaultValue) { int v; return HasKey (key) && int.TryParse (Values [key], out v) ? v : defaultValue; }
		public static void SetInt (string key, int value) { Set (key, value.ToString ()); }
		public static string GetString (string key, string defaultValue) { return HasKey (key) ? Values [key] : defaultValue; }
		public static void SetString (string key, string value) { Set (key, value); }
	}

	public class TextAsset : Object {
		public string text;
	}

	public static class Resources {
		static readonly Dictionary<string, Object[]> registered = new Dictionary<string, Object[]> ();
		public static string folder = Path.Combine (AppContext.BaseDirectory, "Resources");

		public static void Register (string path, params Object[] assets) { registered [path] = assets; }

		public static T Load<T> (string path) where T : Object {
			string file = Directory.Exists (folder) ? Directory.GetFiles (folder, path + ".*").FirstOrDefault () : null;
			if (file == null) return null;
			// Any file named the path plus an extension comes back as a TextAsset, so asking for
			// another type gives null, and assets given to Register are not looked at here, unlike
			// Unity, which loads an asset of the requested type.
			return new TextAsset { name = path, text = File.ReadAllText (file) } as T;
		}
		/// <summary>
		/// Prefabs are left out, while Unity's also returns prefabs and other loaded assets.
		/// </summary>
		public static T[] FindObjectsOfTypeAll<T> () where T : Object {
			return Engine.Live ().SelectMany (g => new Object[] { g }.Concat (g.components)).OfType<T> ().ToArray ();
		}
		public static T[] LoadAll<T> (string path) where T : Object {
			Object[] assets;
			return registered.TryGetValue (path, out assets) ? assets.OfType<T> ().ToArray () : new T[0];
		}
	}

	public class AsyncOperation { }

	public static class Application {
		public static int targetFrameRate;
		public static string loadedLevelName { get { return Engine.loadedLevelName; } }
		public static void LoadLevel (string name) { Engine.levelToLoad = name; }
		public static AsyncOperation LoadLevelAsync (string name) { LoadLevel (name); return new AsyncOperation (); }
		public static void OpenURL (string url) { Engine.log ("Opened URL: " + url); }
		public static void Quit () { Engine.log ("Application quit"); }
	}

	public static class Screen {
		public static int width = 1280, height = 720, sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Debug {
		public static void Log (object message) { Engine.log (message == null ? "Null" : message.ToString ()); }
	}

	public class UnityException : Exception { }

	public class HideInInspector : Attribute { }

	public static class StaticBatchingUtility {
		public static void Combine (GameObject root) { }
	}

	public class Texture2D : Object {
		public int width, height;
	}

	// a real GET of the address (http, https or file:), running beside the frames
	public class WWW : IDisposable {
		readonly Task<byte[]> task;
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds (15) };

		public WWW (string url) {
			task = url.StartsWith ("file:") ? Task.Run (() => File.ReadAllBytes (new Uri (url).LocalPath)) : client.GetByteArrayAsync (url);
		}
		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return isDone && !task.IsCompletedSuccessfully ? task.Exception.GetBaseException ().Message : null; } }
		public byte[] bytes { get { return error == null && isDone ? task.Result : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString (bytes); } }
		// a PNG's size from its header
		public Texture2D texture {
			get {
				byte[] b = bytes;
				Func<int, int> read = i => b [i] << 24 | b [i + 1] << 16 | b [i + 2] << 8 | b [i + 3];
				return b.Length > 24 && b [1] == 'P' ? new Texture2D { width = read (16), height = read (20) } : new Texture2D ();
			}
		}
		public static string EscapeURL (string s) { return Uri.EscapeDataString (s); }
		public void Dispose () { }
	}
}

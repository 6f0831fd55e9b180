// The start: does the Unity player's part and no more. It builds the scenes (Scenes.cs), opens the
// first, runs frames of 1/45 s and turns the commands typed on standard input into touches, keys,
// tilt, app pauses and waits, printing what the game logs.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public class Player {
	readonly Action<string> print;

	public Player (Action<string> print) {
		this.print = print;
		// Engine.Reset empties the scene table, so Scenes.Register has to come after it and before
		// the first scene is loaded.
		Engine.Reset ();
		Engine.log = print;
		PlayerPrefs.Reload ();
		Scenes.Register ();
		Engine.LoadScene (Scenes.order [0]);
		// One frame runs so that the first scene's behaviours get Start and Update before any
		// command is read.
		Engine.Frame ();
	}

	public static void Main () {
		Player player = new Player (Console.WriteLine);
		string line;
		while ((line = Console.ReadLine ()) != null && line.Trim () != "quit") player.Run (line);
	}

	public void Frames (float seconds) {
		// The count is rounded to the nearest frame: at 1/45 s a frame, wait 1 runs 45 frames, and
		// wait 0.01 runs none (0.45 + 0.5 floors to 0). A negative wait also runs none.
		for (int i = Mathf.FloorToInt (seconds / Time.frameTime + 0.5f); i > 0; i--) Engine.Frame ();
	}

	public void Run (string line) {
		string[] words = line.Trim ().Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// The argument is the rest of the trimmed line after the first word, inner spaces kept, so
		// show Game Over looks up "Game Over". It is null when the line has one word.
		string arg = words.Length > 1 ? line.Trim ().Substring (words [0].Length).Trim () : null;
		float x, y;
		// An empty line matches no command and falls to the help text.
		switch (words.Length == 0 ? "" : words [0]) {
		case "tap":
			GameObject target = Find (arg);
			Vector3? point = target == null ? null : ScreenPoint (target);
			if (point == null) { print ("nothing to tap named " + arg); return; }
			// Press and release each get a frame of their own, so a button checking for the
			// touch's end sees it in a later frame than its start.
			Input.Touch (true, point.Value);
			Engine.Frame ();
			Input.Touch (false, point.Value);
			Engine.Frame ();
			break;
		case "press":
			// Numbers parse with the invariant culture, so 1.5 works in any locale; words after
			// the second number are ignored.
			if (words.Length < 3 || !float.TryParse (words [1], NumberStyles.Float, CultureInfo.InvariantCulture, out x) || !float.TryParse (words [2], NumberStyles.Float, CultureInfo.InvariantCulture, out y)) { print ("usage: press X Y"); return; }
			Input.Touch (true, new Vector3 (x, y, 0));
			Engine.Frame ();
			break;
		case "release":
			Input.Touch (false, Input.mousePosition);
			Engine.Frame ();
			break;
		case "tilt":
			if (!float.TryParse (arg, NumberStyles.Float, CultureInfo.InvariantCulture, out x)) { print ("usage: tilt X"); return; }
			// Only the sideways axis is set; Y and Z go back to zero.
			Input.acceleration = new Vector3 (x, 0, 0);
			Engine.Frame ();
			break;
		case "key":
			if (arg != "escape") { print ("usage: key escape"); return; }
			Input.PressKey (KeyCode.Escape);
			Engine.Frame ();
			break;
		case "background":
		case "foreground":
			// Background sends pause true and focus false; foreground sends pause false and focus
			// true. Pause is always sent before focus.
			Engine.Broadcast ("OnApplicationPause", words [0] == "background");
			Engine.Broadcast ("OnApplicationFocus", words [0] == "foreground");
			Engine.Frame ();
			break;
		case "wait":
			if (!float.TryParse (arg, NumberStyles.Float, CultureInfo.InvariantCulture, out x)) { print ("usage: wait SECONDS"); return; }
			Frames (x);
			break;
		case "show":
			GameObject go = Find (arg);
			print (go == null ? "no object named " + arg : Describe (go));
			break;
		case "prefs":
			// The saved preferences file is printed as it is, or (none) before anything has been
			// written.
			print (File.Exists (PlayerPrefs.path) ? File.ReadAllText (PlayerPrefs.path).TrimEnd () : "(none)");
			break;
		default:
			print ("commands: tap NAME, press X Y, release, tilt X, key escape, background, foreground, wait SECONDS, show NAME, prefs, quit");
			break;
		}
	}

	// the active object of that name, or an inactive one when no active one has it
	public static GameObject Find (string name) {
		return GameObject.Find (name) ?? Resources.FindObjectsOfTypeAll<GameObject> ().FirstOrDefault (g => g.name == name);
	}

	// a point on the screen whose ray, from one of the cameras, meets the object's collider
	static Vector3? ScreenPoint (GameObject go) {
		Collider collider = go.GetComponent<Collider> ();
		foreach (Camera cam in Camera.allCameras) {
			Vector3 p = cam.WorldToScreenPoint (collider != null ? collider.transform.position + collider.center : go.transform.position);
			RaycastHit hit;
			// The ray is aimed at the collider's centre and reaches at most 1000 units. Without a
			// collider, the first camera's point is taken unchecked. With no camera or no hit, the
			// result is null.
			if (collider == null || collider.Raycast (cam.ScreenPointToRay (p), out hit, 1000f)) return p;
		}
		return null;
	}

	public static string Describe (GameObject go) {
		// Scale is shown only when its x part is not 1. For example, the health bar at 75 health
		// reads scale 0.75.
		string s = go.name + ": " + (go.activeInHierarchy ? "active" : "inactive") + ", position " + go.transform.position + (go.transform.localScale.x != 1f ? ", scale " + go.transform.localScale.x.ToString ("0.00", CultureInfo.InvariantCulture) : "");
		TextMesh text = go.GetComponent<TextMesh> ();
		if (text != null) s += ", text \"" + text.text + "\"";
		Animator animator = go.GetComponent<Animator> ();
		if (animator != null) s += ", trigger " + (animator.lastTrigger ?? "none") + string.Concat (animator.bools.Select (b => ", " + b.Key + " " + b.Value));
		AudioSource audio = go.GetComponent<AudioSource> ();
		if (audio != null) s += audio.isPlaying ? ", playing" : ", silent";
		Renderer renderer = go.GetComponent<Renderer> ();
		// Only the y part of the texture offset is printed, to one decimal.
		if (renderer != null) s += ", texture offset " + renderer.material.mainTextureOffset.y.ToString ("0.0", CultureInfo.InvariantCulture) + (renderer.material.mainTexture != null ? ", texture " + renderer.material.mainTexture.width + "x" + renderer.material.mainTexture.height : "");
		return s;
	}
}

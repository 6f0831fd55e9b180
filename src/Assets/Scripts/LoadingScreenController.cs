/*
 * Logs the chosen game mode and control type to analytics and starts loading the "game" scene
 * asynchronously. In HotPursuit with sound on, it first plays the "RadioBegin" audio and keeps
 * that object alive across the scene load.
 */
using UnityEngine;

public class LoadingScreenController : MonoBehaviour {
	void Start () {
		switch (PlayerPrefs.GetInt("selectedMode")) {
		case (int)GameMode.Crash:
			GoogleAnalyticsV3.instance.LogScreen ("Crash Mode");
			break;
		case (int)GameMode.LongRun:
			GoogleAnalyticsV3.instance.LogScreen ("Long Run Mode");
			break;
		case (int)GameMode.HotPursuit:
			GoogleAnalyticsV3.instance.LogScreen ("Pursuit Mode");
			break;
		}

		if (PlayerPrefs.GetInt("selectedMode") == (int)GameMode.HotPursuit && PlayerPrefs.GetInt ("sound") == (int)SoundToggle.On) {
			AudioSource asource = GameObject.Find("RadioBegin").GetComponent<AudioSource>();
			// Keeping the object across the load lets the clip play on past this scene.
			DontDestroyOnLoad (asource.gameObject);
			asource.Play();
		}
		Application.LoadLevelAsync ("game");

		// A missing controlType key reads as 0.
		if (PlayerPrefs.GetInt ("controlType", 0) == (int)ControlType.DeviceTilt) {
			GoogleAnalyticsV3.instance.LogEvent ("Options", "Tilt Control", "Control Mode", 1);
		} else {
			GoogleAnalyticsV3.instance.LogEvent ("Options", "Button Control", "Control Mode", 1);
		}
	}
}

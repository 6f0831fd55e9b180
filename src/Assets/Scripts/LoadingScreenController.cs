using UnityEngine;

public class LoadingScreenController : MonoBehaviour {
	void Start () {
		switch (PlayerPrefs.GetInt("selectedMode")) {
		case 0:
			GoogleAnalyticsV3.instance.LogScreen ("Crash Mode");
			break;
		case 1:
			GoogleAnalyticsV3.instance.LogScreen ("Long Run Mode");
			break;
		case 2:
			GoogleAnalyticsV3.instance.LogScreen ("Pursuit Mode");
			break;
		}

		if (PlayerPrefs.GetInt("selectedMode") == 2 && PlayerPrefs.GetInt ("sound") == 1) {
			AudioSource asource = GameObject.Find("RadioBegin").GetComponent<AudioSource>();
			DontDestroyOnLoad (asource.gameObject);
			asource.Play();
		}
		Application.LoadLevelAsync ("game");

		if (PlayerPrefs.GetInt ("controlType", 0) == 0) {
			GoogleAnalyticsV3.instance.LogEvent ("Options", "Tilt Control", "Control Mode", 1);
		} else {
			GoogleAnalyticsV3.instance.LogEvent ("Options", "Button Control", "Control Mode", 1);
		}
	}
}

// The player's scenes, built in code as the Unity editor's scenes would hold them: the objects and
// inspector values that the scripts need, blank placeholders with no art.
using System.Linq;
using UnityEngine;

public static class Scenes {
	// as the build settings list them: the first one opens at start
	public static readonly string[] order = { "menu", "loading" };
	public const int numberOfCars = 5;

	public static void Register () {
		Engine.scenes ["menu"] = Menu;
		Engine.scenes ["loading"] = Loading;
	}

	static GameObject Make (string name, Vector3 position, Transform parent = null) {
		GameObject go = new GameObject (name);
		go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	// a button: a collider to be touched and an animator for its clicked look
	static GameObject Button (string name, float x, float y) {
		GameObject go = Make (name, new Vector3 (x, y, 0));
		go.AddComponent<BoxCollider> ().size = new Vector3 (2f, 1f, 1f);
		go.AddComponent<Animator> ();
		return go;
	}

	static GameObject Texture (GameObject button) {
		GameObject go = Make (button.name + "Texture", button.transform.position, button.transform);
		go.AddComponent<Animator> ();
		return go;
	}

	static T With<T> (string name, float x, float y) where T : Component {
		return Make (name, new Vector3 (x, y, 0)).AddComponent<T> ();
	}

	static SoundController Sounds () {
		SoundController sounds = With<SoundController> ("SoundController", 0, 0);
		sounds.music = Make ("Music", Vector3.zero, sounds.transform).AddComponent<AudioSource> ();
		sounds.sounds = System.Enum.GetNames (typeof (SoundFX)).Select (n => Make (n, Vector3.zero, sounds.transform).AddComponent<AudioSource> ()).ToArray ();
		return sounds;
	}

	// the camera looks at the buttons laid out in rows; the selected car stands at (-4, 8)
	static void Menu () {
		GameObject cam = Make ("Main Camera", new Vector3 (0, 8, -10));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera> ();
		GameObject go = Make ("MenuController", Vector3.zero);
		go.SetActive (false);
		MenuController menu = go.AddComponent<MenuController> ();
		menu.startButtonTexture = Texture (menu.startButton = Button ("startButton", -7, 12));
		menu.settingsButtonTexture = Texture (menu.settingsButton = Button ("settingsButton", -3.5f, 12));
		menu.facebookButtonTexture = Texture (menu.facebookButton = Button ("facebookButton", 0, 12));
		menu.infoButtonTexture = Texture (menu.infoButton = Button ("infoButton", 3.5f, 12));
		menu.achievementsButtonTexture = Texture (menu.achievementsButton = Button ("achievementsButton", 7, 12));
		menu.crashButton = Button ("crashButton", -7, 10.5f);
		menu.longRunButton = Button ("longRunButton", -3.5f, 10.5f);
		menu.hotPursuitButton = Button ("hotPursuitButton", 0, 10.5f);
		menu.backButton = Button ("backButton", 3.5f, 10.5f);
		menu.goButton = Button ("goButton", 7, 10.5f);
		menu.leftButton = Button ("leftButton", -7, 9);
		menu.priceBgObject = Button ("priceBgObject", 0, 9);
		menu.lockObject = Button ("lockObject", 3.5f, 9);
		menu.rightButton = Button ("rightButton", 7, 9);
		menu.soundOnButton = Button ("soundOnButton", -7, 6);
		menu.soundOffButton = Button ("soundOffButton", -3.5f, 6);
		menu.musicOnButton = Button ("musicOnButton", 0, 6);
		menu.musicOffButton = Button ("musicOffButton", 3.5f, 6);
		menu.controlTypeTiltButton = Button ("controlTypeTiltButton", 7, 6);
		menu.controlTypeTapButton = Button ("controlTypeTapButton", -7, 4.5f);
		menu.soundOnPosition = Make ("soundOnPosition", new Vector3 (-7, 5.5f, 0)).transform;
		menu.soundOffPosition = Make ("soundOffPosition", new Vector3 (-3.5f, 5.5f, 0)).transform;
		menu.musicOnPosition = Make ("musicOnPosition", new Vector3 (0, 5.5f, 0)).transform;
		menu.musicOffPosition = Make ("musicOffPosition", new Vector3 (3.5f, 5.5f, 0)).transform;
		menu.controlTiltPosition = Make ("controlTiltPosition", new Vector3 (7, 5.5f, 0)).transform;
		menu.controlTapPosition = Make ("controlTapPosition", new Vector3 (-7, 4, 0)).transform;
		menu.soundTick = Make ("soundTick", Vector3.zero);
		menu.musicTick = Make ("musicTick", Vector3.zero);
		menu.controlTick = Make ("controlTick", Vector3.zero);
		menu.menuButtonsContainer = With<Animator> ("menuButtonsContainer", 0, 0).gameObject;
		menu.modeSelectionContainer = With<Animator> ("modeSelectionContainer", 0, 0).gameObject;
		menu.carSelectionContainer = With<Animator> ("carSelectionContainer", 0, 0).gameObject;
		menu.settingsButtonsContainer = With<Animator> ("settingsButtonsContainer", 0, 0).gameObject;
		menu.priceObject = With<TextMesh> ("priceObject", 0, 8.5f).gameObject;
		menu.coinsObject = With<TextMesh> ("coinsObject", 6, 13).gameObject;
		menu.agility = With<Renderer> ("agility", 2, 8).gameObject;
		menu.damage = With<Renderer> ("damage", 2, 7.5f).gameObject;
		menu.health = With<Renderer> ("health", 2, 7).gameObject;
		menu.background = Make ("background", new Vector3 (0, 4, 1));
		menu.movingObjects = new GameObject[0];
		menu.cars = Enumerable.Range (0, numberOfCars).Select (i => With<RotateAndMoveCars> ("car" + i, -4, 18.5f).gameObject).ToArray ();
		menu.soundController = Sounds ();
		menu.backgroundSlideCurve = new AnimationCurve (new Keyframe (0, 0), new Keyframe (1, 1));
		menu.playerNameTextMesh = With<TextMesh> ("playerName", -6, 13);
		menu.playerPhoto = With<Renderer> ("playerPhoto", -8, 13);
		// shown by the menu only for a car that is not bought
		menu.lockObject.SetActive (false);
		menu.priceObject.SetActive (false);
		menu.priceBgObject.SetActive (false);
		go.SetActive (true);
	}

	static void Loading () {
		Make ("RadioBegin", Vector3.zero).AddComponent<AudioSource> ();
		Make ("LoadingScreen", Vector3.zero).AddComponent<LoadingScreenController> ();
	}
}

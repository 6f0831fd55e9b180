// The player's scenes, built in code as the Unity editor's scenes would hold them: the objects and
// inspector values that the scripts need, blank placeholders with no art.
using System.Linq;
using UnityEngine;

public static class Scenes {
	// as the build settings list them: the first one opens at start
	public static readonly string[] order = { "menu", "loading", "game" };
	public const int numberOfCars = 5;

	/// <summary>
	/// Maps each scene name in order to the method that builds it, and registers the prefab lists
	/// loaded as "Cars" and "Tiles".
	/// </summary>
	public static void Register () {
		Engine.scenes ["menu"] = Menu;
		Engine.scenes ["loading"] = Loading;
		Engine.scenes ["game"] = Game;
		// Three traffic prefabs, AICar0 to AICar2, on layer 9, which is the 512 mask that
		// CarController searches for crashes.
		Resources.Register ("Cars", Enumerable.Range (0, 3).Select (i => Prefab ("AICar" + i, 9, new Vector3 (2f, 1.5f, 4f), typeof (AICarController))).ToArray ());
		Resources.Register ("Tiles", Prefab ("StraightTile", 10, new Vector3 (20f, 0.2f, 50f)), Prefab ("BendTile", 10, new Vector3 (20f, 0.2f, 50f)));
	}

	// a prefab on a layer, with a box of that size standing on the ground (or none) and components
	static GameObject Prefab (string name, int layer = 0, Vector3 box = default (Vector3), params System.Type[] components) {
		GameObject go = Engine.Prefab (new GameObject (name));
		go.layer = layer;
		// A zero box, the default, adds no collider.
		if (box.sqrMagnitude > 0) {
			BoxCollider collider = go.AddComponent<BoxCollider> ();
			collider.size = box;
			// The center is raised by half the height so the box stands on the object's origin: a
			// height of 1.5 spans y 0 to 1.5.
			collider.center = new Vector3 (0, box.y / 2f, 0);
		}
		foreach (System.Type type in components) go.AddComponent (type);
		return go;
	}

	static GameObject Make (string name, Vector3 position, Transform parent = null) {
		GameObject go = new GameObject (name);
		go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	static T With<T> (string name, float x, float y, GameObject parent = null) where T : Component {
		// z is always 0, and a null parent leaves the object at the top of the hierarchy.
		return Make (name, new Vector3 (x, y, 0), parent == null ? null : parent.transform).AddComponent<T> ();
	}

	// an inspector value, set by the field's name
	static void Set (object target, string field, object value) {
		// Only a public instance field can be found. A name with no such field makes GetField
		// return null, so the SetValue call throws.
		target.GetType ().GetField (field).SetValue (target, value);
	}

	// buttons in rows of five from (x, y): a collider to be touched and an animator for the clicked look
	static void Buttons (object target, float x, float y, GameObject parent, params string[] names) {
		for (int i = 0; i < names.Length; i++) {
			// i % 5 picks the column and i / 5 the row: the eighth name (i = 7) goes to x + 7, y -
			// 1.5.
			GameObject go = With<Animator> (names [i], x + i % 5 * 3.5f, y - i / 5 * 1.5f, parent).gameObject;
			go.AddComponent<BoxCollider> ().size = new Vector3 (2f, 1f, 1f);
			// Each name is also the name of a GameObject field on target, which receives the
			// button.
			Set (target, names [i], go);
		}
	}

	static Camera MakeCamera (string name, Vector3 position) {
		return Make (name, position).AddComponent<Camera> ();
	}

	static SoundController Sounds () {
		SoundController sounds = With<SoundController> ("SoundController", 0, 0);
		sounds.music = With<AudioSource> ("Music", 0, 0, sounds.gameObject);
		// Enum.GetNames lists the names sorted by value, here 0 to 4 as declared, so indexing with
		// (int)SoundFX finds each sound's source.
		sounds.sounds = System.Enum.GetNames (typeof (SoundFX)).Select (n => With<AudioSource> (n, 0, 0, sounds.gameObject)).ToArray ();
		return sounds;
	}

	// the camera looks at the buttons laid out in rows; the selected car stands at (-4, 8)
	static void Menu () {
		// The tag is what Camera.main looks up.
		MakeCamera ("Main Camera", new Vector3 (0, 8, -10)).gameObject.tag = "MainCamera";
		GameObject go = Make ("MenuController", Vector3.zero);
		// Unity does not run a component's Awake while its object is inactive, so the controller
		// stays off until all its fields are filled.
		go.SetActive (false);
		MenuController menu = go.AddComponent<MenuController> ();
		string[] textured = { "startButton", "settingsButton", "facebookButton", "infoButton", "achievementsButton" };
		// Twenty names give four rows from (-7, 12), with the five textured buttons filling the
		// first row.
		Buttons (menu, -7, 12, null, textured.Concat (new[] { "crashButton", "longRunButton", "hotPursuitButton", "backButton", "goButton", "leftButton", "priceBgObject",
			"lockObject", "rightButton", "soundOnButton", "soundOffButton", "musicOnButton", "musicOffButton", "controlTypeTiltButton", "controlTypeTapButton" }).ToArray ());
		// Reads back the button that Buttons stored, so it must come after it. Setting position
		// places each texture object at the world origin, not on its button.
		foreach (string n in textured) Set (menu, n + "Texture", With<Animator> (n + "Texture", 0, 0, (GameObject)menu.GetType ().GetField (n).GetValue (menu)).gameObject);
		string[] ticks = { "soundOnPosition", "soundOffPosition", "musicOnPosition", "musicOffPosition", "controlTiltPosition", "controlTapPosition" };
		// The six tick positions stand one unit apart, from x 0 to 5 at y 5.
		for (int i = 0; i < ticks.Length; i++) Set (menu, ticks [i], Make (ticks [i], new Vector3 (i, 5, 0)).transform);
		foreach (string n in new[] { "soundTick", "musicTick", "controlTick", "background" }) Set (menu, n, Make (n, Vector3.zero));
		foreach (string n in new[] { "menuButtonsContainer", "modeSelectionContainer", "carSelectionContainer", "settingsButtonsContainer" }) Set (menu, n, With<Animator> (n, 0, 0).gameObject);
		foreach (string n in new[] { "priceObject", "coinsObject" }) Set (menu, n, With<TextMesh> (n, 0, 14).gameObject);
		foreach (string n in new[] { "agility", "damage", "health" }) Set (menu, n, With<Renderer> (n, 2, 8).gameObject);
		menu.movingObjects = new GameObject[0];
		// All five cars start at (-4, 18.5), the hidden position of RotateAndMoveCars.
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

	// the world, followed by the main camera; the game's screen lies apart, seen by its own camera
	static void Game () {
		// SmoothFollow, added below, is what moves this camera.
		Camera cam = MakeCamera ("Main Camera", Vector3.zero);
		cam.gameObject.tag = "MainCamera";
		// The game's screen is built around x 1000, apart from the world this camera is not near.
		MakeCamera ("GUI Camera", new Vector3 (1000, 0, -10));

		GameObject heliObject = Make ("Helicopter", new Vector3 (0, 20, 100));
		// Like the LevelController, it stays inactive until every reference is assigned, and it is
		// activated first, before the controller.
		heliObject.SetActive (false);
		HelicopterFollow heli = heliObject.AddComponent<HelicopterFollow> ();
		heli.bulletPrefab = Prefab ("Bullet");
		heli.hitPrefab = Prefab ("BulletHit");
		heli.gunSoundClip = With<AudioSource> ("GunSound", 0, 20, heliObject);
		heli.bulletHitClip = With<AudioSource> ("BulletHitSound", 0, 20, heliObject);
		heli.engine = With<AudioSource> ("HelicopterEngine", 0, 20, heliObject);
		heli.tarrots = new[] { "LeftGun", "RightGun" }.Select (n => With<ParticleSystem> (n, 0, 20, heliObject)).ToArray ();

		GameObject go = Make ("LevelController", Vector3.zero);
		go.SetActive (false);
		LevelController level = heli.levelController = go.AddComponent<LevelController> ();
		level.carDistanceLimit = 200f;
		level.tileDistanceLimit = 150f;
		level.cameraRange = 60f;
		level.cameraFollow = cam.gameObject.AddComponent<SmoothFollow> ();
		// Five player cars to match the five menu cars, on layer 8, each with CarController and
		// GhostRace.
		level.cars = Enumerable.Range (0, numberOfCars).Select (i => Prefab ("PlayerCar" + i, 8, new Vector3 (2f, 1.5f, 4f), typeof (CarController), typeof (GhostRace))).ToArray ();
		// No box is given, so the coin's only collider is the sphere on layer 11, the 2048 mask
		// that CarController collects from.
		level.coinPrefab = Prefab ("Coin", 11, default (Vector3), typeof (SphereCollider));
		// Fills flarePrefab, softCrashEffectPrefab, mediumCrashEffectPrefab and
		// hardCrashEffectPrefab.
		foreach (string n in new[] { "flare", "softCrashEffect", "mediumCrashEffect", "hardCrashEffect" }) Set (level, n + "Prefab", Prefab (n));
		level.helicopter = heliObject;
		level.heli = heli;
		level.soundController = Sounds ();

		GUIController gui = level.guiController = With<GUIController> ("GUI", 1000, 0);
		gui.levelController = level;
		foreach (string n in new[] { "countDown", "clock", "healthBar", "pauseScreen", "scoresScreen", "curtain", "screenButtons" }) Set (gui, n, Make (n, new Vector3 (1000, 0, 0)));
		string[] texts = { "countDownText", "timeText", "moneyText", "coinsText", "mileageScoreText", "moneyScoreText", "coinsScoreText" };
		// Each parent matches the text at the same index, and the texts step down from y 4 to -2.
		GameObject[] parents = { gui.countDown, gui.clock, gui.gameObject, gui.gameObject, gui.scoresScreen, gui.scoresScreen, gui.scoresScreen };
		for (int i = 0; i < texts.Length; i++) Set (gui, texts [i], With<TextMesh> (texts [i], 1000, 4 - i, parents [i]));
		// The two buttons stand at (994, 4) and (997.5, 4).
		Buttons (gui, 994, 4, null, "pauseButton", "cameraButton");
		Buttons (gui, 994, 0, gui.pauseScreen, "resumeButton");
		Buttons (gui, 994, -2, gui.screenButtons, "restartButton", "menuButton");

		heliObject.SetActive (true);
		go.SetActive (true);
	}
}

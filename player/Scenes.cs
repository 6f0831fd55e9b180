// The player's scenes, built in code as the Unity editor's scenes would hold them: the objects and
// inspector values that the scripts need, blank placeholders with no art.
using System.Linq;
using UnityEngine;

public static class Scenes {
	// as the build settings list them: the first one opens at start
	public static readonly string[] order = { "menu", "loading", "game" };
	public const int numberOfCars = 5;

	public static void Register () {
		Engine.scenes ["menu"] = Menu;
		Engine.scenes ["loading"] = Loading;
		Engine.scenes ["game"] = Game;
		Resources.Register ("Cars", Enumerable.Range (0, 3).Select (i => Body<AICarController> ("AICar" + i, 9, new Vector3 (2f, 1.5f, 4f)).gameObject).ToArray ());
		Resources.Register ("Tiles", Prefab ("StraightTile", 10, new Vector3 (20f, 0.2f, 50f)), Prefab ("BendTile", 10, new Vector3 (20f, 0.2f, 50f)));
	}

	// a prefab on a layer, with a box of that size standing on the ground, or none
	static GameObject Prefab (string name, int layer, Vector3 box) {
		GameObject go = Engine.Prefab (new GameObject (name));
		go.layer = layer;
		if (box.sqrMagnitude > 0) {
			BoxCollider collider = go.AddComponent<BoxCollider> ();
			collider.size = box;
			collider.center = new Vector3 (0, box.y / 2f, 0);
		}
		return go;
	}

	static T Body<T> (string name, int layer, Vector3 box) where T : Component {
		return Prefab (name, layer, box).AddComponent<T> ();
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

	static TextMesh Text (string name, float x, float y, GameObject parent) {
		return Make (name, new Vector3 (x, y, 0), parent.transform).AddComponent<TextMesh> ();
	}

	// the world, followed by the main camera; the game's screen lies apart, seen by its own camera
	static void Game () {
		GameObject cam = Make ("Main Camera", Vector3.zero);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera> ();
		Make ("GUI Camera", new Vector3 (1000, 0, -10)).AddComponent<Camera> ();

		GameObject heliObject = Make ("Helicopter", new Vector3 (0, 20, 100));
		heliObject.SetActive (false);
		HelicopterFollow heli = heliObject.AddComponent<HelicopterFollow> ();
		heli.bulletPrefab = Prefab ("Bullet", 0, Vector3.zero);
		heli.hitPrefab = Prefab ("BulletHit", 0, Vector3.zero);
		heli.gunSoundClip = Make ("GunSound", heliObject.transform.position, heli.transform).AddComponent<AudioSource> ();
		heli.bulletHitClip = Make ("BulletHitSound", heliObject.transform.position, heli.transform).AddComponent<AudioSource> ();
		heli.engine = Make ("HelicopterEngine", heliObject.transform.position, heli.transform).AddComponent<AudioSource> ();
		heli.tarrots = new[] { "LeftGun", "RightGun" }.Select (n => Make (n, heliObject.transform.position, heli.transform).AddComponent<ParticleSystem> ()).ToArray ();

		GameObject go = Make ("LevelController", Vector3.zero);
		go.SetActive (false);
		LevelController level = heli.levelController = go.AddComponent<LevelController> ();
		level.carDistanceLimit = 200f;
		level.tileDistanceLimit = 150f;
		level.cameraRange = 60f;
		level.cameraFollow = cam.AddComponent<SmoothFollow> ();
		level.cars = Enumerable.Range (0, numberOfCars).Select (i => Body<CarController> ("PlayerCar" + i, 8, new Vector3 (2f, 1.5f, 4f)).gameObject).ToArray ();
		foreach (GameObject car in level.cars) car.AddComponent<GhostRace> ();
		level.coinPrefab = Body<SphereCollider> ("Coin", 11, Vector3.zero).gameObject;
		level.flarePrefab = Prefab ("Flare", 0, Vector3.zero);
		level.softCrashEffectPrefab = Prefab ("SoftCrash", 0, Vector3.zero);
		level.mediumCrashEffectPrefab = Prefab ("MediumCrash", 0, Vector3.zero);
		level.hardCrashEffectPrefab = Prefab ("HardCrash", 0, Vector3.zero);
		level.helicopter = heliObject;
		level.heli = heli;
		level.soundController = Sounds ();

		GUIController gui = level.guiController = With<GUIController> ("GUI", 1000, 0);
		gui.levelController = level;
		gui.countDown = Make ("countDown", new Vector3 (1000, 2, 0));
		gui.countDownText = Text ("countDownText", 1000, 2, gui.countDown);
		gui.clock = Make ("clock", new Vector3 (1000, 4.5f, 0));
		gui.timeText = Text ("timeText", 1000, 4.5f, gui.clock);
		gui.healthBar = Make ("healthBar", new Vector3 (994, 4.5f, 0));
		gui.moneyText = Text ("moneyText", 994, 3.5f, gui.gameObject);
		gui.coinsText = Text ("coinsText", 994, 2.5f, gui.gameObject);
		gui.pauseButton = Button ("pauseButton", 1007, 4);
		gui.cameraButton = Button ("cameraButton", 1007, 2.5f);
		gui.curtain = Make ("curtain", new Vector3 (1000, 0, 1));
		gui.pauseScreen = Make ("pauseScreen", new Vector3 (1000, 0, 0));
		gui.resumeButton = Button ("resumeButton", 1000, 0);
		gui.resumeButton.transform.parent = gui.pauseScreen.transform;
		gui.scoresScreen = Make ("scoresScreen", new Vector3 (1000, 0, 0));
		gui.mileageScoreText = Text ("mileageScoreText", 1000, 1, gui.scoresScreen);
		gui.moneyScoreText = Text ("moneyScoreText", 1000, 0.5f, gui.scoresScreen);
		gui.coinsScoreText = Text ("coinsScoreText", 1000, 0, gui.scoresScreen);
		gui.screenButtons = Make ("screenButtons", new Vector3 (1000, -2, 0));
		gui.restartButton = Button ("restartButton", 997, -2);
		gui.menuButton = Button ("menuButton", 1003, -2);
		gui.restartButton.transform.parent = gui.menuButton.transform.parent = gui.screenButtons.transform;

		heliObject.SetActive (true);
		go.SetActive (true);
	}

	static void Loading () {
		Make ("RadioBegin", Vector3.zero).AddComponent<AudioSource> ();
		Make ("LoadingScreen", Vector3.zero).AddComponent<LoadingScreenController> ();
	}
}

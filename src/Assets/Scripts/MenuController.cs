using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MenuController : MonoBehaviour {

	public Transform soundOnPosition;
	public Transform soundOffPosition;
	public Transform musicOnPosition;
	public Transform musicOffPosition;
	public Transform controlTiltPosition;
	public Transform controlTapPosition;

	public GameObject startButton;
	public GameObject startButtonTexture;
	public GameObject infoButton;
	public GameObject infoButtonTexture;
	public GameObject achievementsButton;
	public GameObject achievementsButtonTexture;
	public GameObject facebookButton;
	public GameObject facebookButtonTexture;
	public GameObject settingsButton;
	public GameObject settingsButtonTexture;
	public GameObject menuButtonsContainer;
	public GameObject modeSelectionContainer;
	public GameObject carSelectionContainer;
	public GameObject settingsButtonsContainer;
	public GameObject longRunButton;
	public GameObject crashButton;
	public GameObject hotPursuitButton;
	public GameObject leftButton;
	public GameObject rightButton;
	public GameObject lockObject;
	public GameObject priceBgObject;
	public GameObject priceObject;
	public GameObject coinsObject;
	public GameObject agility;
	public GameObject damage;
	public GameObject health;
	public GameObject soundOnButton;
	public GameObject soundOffButton;
	public GameObject soundTick;
	public GameObject musicOnButton;
	public GameObject musicOffButton;
	public GameObject musicTick;
	public GameObject controlTypeTiltButton;
	public GameObject controlTypeTapButton;
	public GameObject controlTick;
	public GameObject goButton;
	public GameObject backButton;

	public GameObject background;
	public GameObject[] movingObjects;
	public GameObject[] cars;

	public SoundController soundController;

	public AnimationCurve backgroundSlideCurve;

	public TextMesh playerNameTextMesh;
	public Renderer playerPhoto;

	Animator startButtonAnimator;
	Animator infoButtonAnimator;
	Animator achievementsButtonAnimator;
	Animator settingsButtonAnimator;
	Animator menuButtonsContainerAnimator;
	Animator modeSelectionContainerAnimator;
	Animator carSelectionContainerAnimator;
	Animator settingsButtonsContainerAnimator;
	Animator longRunButtonAnimator;
	Animator crashButtonAnimator;
	Animator hotPursuitButtonAnimator;
	Animator leftButtonAnimator;
	Animator rightButtonAnimator;
	Animator backButtonAnimator;

	int coins;
	int selectedCar;

	MenuState menuState;

	List<PlayerCar> playerCars = new List<PlayerCar>();

	float moveButtonsOffset = 4;
	/// <summary>
	/// Indices used by StartBackgroundMove are 0 for settings, 1 for the menu, 2 for mode selection
	/// and 3 for car selection.
	/// </summary>
	float[] bgTargetY = {8, 4, 0, -4};
	float backgroundSpeed = 2;

	MultiplayerManager googlePlayServices;

	/// <summary>
	/// This is static so it outlives scene reloads. Its default is the earliest date, so the first
	/// Start of a run always asks for sign-in.
	/// </summary>
	static DateTime lastSignAsked = new DateTime();

	#region framework functions

	void Awake () {
	
		// Time scale is forced to 1 because the background move advances by Time.deltaTime, which
		// would stay zero at scale 0.
		Time.timeScale = 1;
		Screen.sleepTimeout = SleepTimeout.NeverSleep; 
		Application.targetFrameRate = 45;
	
		// on non-16:9 screens, shift buttons so that it does not look weird
		if(!Mathf.Approximately((float)Screen.width / (float)Screen.height, 16f/9f)) {

			// On a 4:3 screen the offset is 1.778 - 1.333 = 0.444, and times moveButtonsOffset 4
			// that moves each object about 1.78 units toward the centre. Screens wider than 16:9
			// give a negative offset and push objects outward.
			float offset = 16f/9f - (float)Screen.width / (float)Screen.height;

			for(int i = 0; i < movingObjects.Length; i++) {
			
				movingObjects[i].transform.position = movingObjects[i].transform.position + new Vector3(-Mathf.Sign(movingObjects[i].transform.position.x) *
	             offset * moveButtonsOffset, 0, 0);
			}
		}

		/*****
		 * Load coins and show them on the screen
		 * If we don't have that parameter, we are giving 500 free coins for the user
		 * By buying a car with these coins, the user will know how to earn coins.
		 ****/
		if(!PlayerPrefs.HasKey ("coins")) {

			PlayerPrefs.SetInt ("coins", 500);
		}
			
		if(!PlayerPrefs.HasKey ("lastUsedCar")) {

			PlayerPrefs.SetInt ("lastUsedCar", 0);
		}
		
		coins = PlayerPrefs.GetInt ("coins");
		SetCoins (coins);

		// Car 0 is always owned, so there is always a car to start with.
		PlayerPrefs.SetInt ("car0", 1);

		// load the information whether the car has been bought or not
		for(int i = 1; i < cars.Length; i++) {

			if(!PlayerPrefs.HasKey ("car" + i)) {

				PlayerPrefs.SetInt ("car" + i, 0);
			}
		}

		SetPreferences ();
	
		GetAnimators ();

		CheckCarSwitchButtons ();

		// create information about cars from settings file
		playerCars = XMLOp.DeserializeListFromString<PlayerCar> (Resources.Load<TextAsset> ("CarSettings").text);

		// selectedCar is still 0 here; the stars are set again below once the last used car is
		// found.
		SetStars(playerCars[selectedCar].Agility, playerCars[selectedCar].Damage, playerCars[selectedCar].Health);

		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// select the last used car and move it to position in starting
		for(int i = 0; i < cars.Length; i++) {
		
			if(PlayerPrefs.GetInt ("lastUsedCar") == i) {

				selectedCar = i;
				cars[i].SetActive (true);
				// The selected car waits at y 8 and the others are parked out of view at y 18.5.
				cars[i].transform.position = new Vector3 (-4f, 8f, 0);

				if(PlayerPrefs.GetInt ("car" + selectedCar) == 0) {

					lockObject.SetActive (true);
					priceObject.SetActive (true);
					priceBgObject.SetActive(true);
					goButton.SetActive(false);
				}

				SetStars (playerCars[selectedCar].Agility, playerCars[selectedCar].Damage, playerCars[selectedCar].Health);
				SetPrice ();
				CheckCarSwitchButtons ();
			}
			else {

				cars[i].SetActive (false);
				cars[i].transform.position = new Vector3(-4f, 18.5f, 0);
			}
		}

		GameObject radioBegin = GameObject.Find ("RadioBegin");
		if(radioBegin != null) {

			Destroy (radioBegin);
		}

		GoogleAnalyticsV3.Initialize("UA-XXXXXXXX-1", "UA-XXXXXXXX-2", "UA-XXXXXXXX-3", "Traffic Crash", "com.mivalix.trafficcrash",
			"1.0", 20, 100f, GoogleAnalyticsV3.DebugMode.WARNING, false, false, 1800);
	}

	void Start() {
	
		soundController.PlayMusic (Music.Game);

		TimeSpan delta = (DateTime.Now - lastSignAsked);

		googlePlayServices = MultiplayerManager.GetOrCreateInstance(this);

		// Ask for login every 2 hours
		if(delta.TotalHours >= 2 || googlePlayServices.IsAuthenticated()) {

			lastSignAsked = DateTime.Now;
			StartCoroutine (LoginGooglePlay ());
		}

		// CreateManager returns false when the manager already exists from an earlier visit. On
		// first creation its own config load creates and requests the banner.
		if(!AdsManager.CreateManager()) {

			AdsManager.RequestBannerAd ();
			AdsManager.RequestInterstitialAd ();
		}

		GoogleAnalyticsV3.instance.LogScreen ("Main Menu");
	}

	void Update() {

		// Animations are updated first, then menu actions, then settings, all in the same frame.
		DoClickAnimations ();
		CheckMenuButtons ();
		CheckSettingsButtons ();
	}

	#endregion

	#region private functions

	void SwitchToCarSelection() {

		StartBackgroundMove (3);
		modeSelectionContainerAnimator.SetTrigger ("switchToCarSelection");
		carSelectionContainerAnimator.SetTrigger ("switchToCarSelection");
	
		menuState = MenuState.CarSelection;
	}

	void SwitchToModeSelection() {

		StartBackgroundMove (2);
		// The triggers depend on which screen mode selection is entered from; from any other state
		// only the background moves.
		if(menuState == MenuState.Menu) {
			
			menuButtonsContainerAnimator.SetTrigger ("switchToModeSelection");
			modeSelectionContainerAnimator.SetTrigger ("switchToModeSelectionFromMenu");
			backButtonAnimator.SetTrigger ("slideIn");
		}
		if(menuState == MenuState.CarSelection) {
			
			modeSelectionContainerAnimator.SetTrigger ("switchToModeSelectionFromCar");
		}
	
		menuState = MenuState.ModeSelection;
	}

	void SwitchToSettings() {

		StartBackgroundMove (0);
		backButtonAnimator.SetTrigger ("slideIn");
		menuButtonsContainerAnimator.SetTrigger ("switchToSettings");
		settingsButtonsContainerAnimator.SetTrigger ("switchToSettings");

		menuState = MenuState.Settings;
	}

	void GoBack() {

		// Application will quit if we are in menu state
		if(menuState == MenuState.Menu) {

			Application.Quit ();
		}
		
		if(menuState == MenuState.ModeSelection) {

			StartBackgroundMove (1);
			modeSelectionContainerAnimator.SetTrigger ("switchToMenu");
			menuButtonsContainerAnimator.SetTrigger ("switchToMenuFromModeSelection");
			backButtonAnimator.SetTrigger ("slideOut");
			menuState = MenuState.Menu;
		}
		if(menuState == MenuState.Settings) {

			StartBackgroundMove (1);
			settingsButtonsContainerAnimator.SetTrigger ("switchToMenu");
			menuButtonsContainerAnimator.SetTrigger ("switchToMenuFromSettings");
			backButtonAnimator.SetTrigger ("slideOut");
			menuState = MenuState.Menu;
		}
		if(menuState == MenuState.CarSelection) {

			StartBackgroundMove (2);
			cars[selectedCar].GetComponent<RotateAndMoveCars>().CancelMovingIn();
			modeSelectionContainerAnimator.SetTrigger ("switchToModeSelectionFromCar");
			carSelectionContainerAnimator.SetTrigger ("switchToModeSelection");
			menuState = MenuState.ModeSelection;
		}
	}

	void ChangeCar(bool isNext) {
	
		// clamp selected car between zero and cars lenght
		selectedCar = Mathf.Clamp (selectedCar + (isNext ? 1 : -1), 0, cars.Length - 1);

		// by defining direction the user is switching the car and animation differs because of it
		if(isNext) {

			cars [selectedCar].SetActive (true);
			// The car is activated before its coroutine starts because a coroutine cannot be
			// started on an inactive object.
			cars [selectedCar].GetComponent<RotateAndMoveCars> ().StartCoroutine ("MoveIn");
			cars [selectedCar - 1].GetComponent<RotateAndMoveCars> ().MoveOut ();
		}
		else {

			cars [selectedCar].SetActive (true);
			cars [selectedCar].GetComponent<RotateAndMoveCars> ().StartCoroutine ("MoveIn");
			cars [selectedCar + 1].GetComponent<RotateAndMoveCars> ().MoveOut ();
		}

		// chech if the car has been bought or not
		if(PlayerPrefs.GetInt ("car" + selectedCar) == 0) {

			lockObject.SetActive (true);
			priceObject.SetActive (true);

			// enable yellow badge and disable start button
			priceBgObject.SetActive(true);
			goButton.SetActive(false);
		}
		else {

			lockObject.SetActive (false);
			priceObject.SetActive (false);

			// disable yellow badge and enable start button
			priceBgObject.SetActive(false);
			goButton.SetActive(true);
		}

		SetStars (playerCars[selectedCar].Agility, playerCars[selectedCar].Damage, playerCars[selectedCar].Health);
		SetPrice ();
		CheckCarSwitchButtons ();
	}

	void SetStars (int agilityAmount, int damageAmount, int healthAmount) {

		// The texture offset is 1 - 0.1 × amount, so 7 stars gives 0.3, and amounts from 0 to 10
		// span offsets from 1 to 0.
		agility.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0, 1f - agilityAmount * 0.1f));
		damage.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0, 1f - damageAmount * 0.1f));
		health.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0, 1f - healthAmount * 0.1f));
	}

	void SetPrice () {

		// The format "#,0" drops decimals and groups thousands with the current culture's
		// separator, so 12500 shows as "12,500" in English.
		priceObject.GetComponent<TextMesh>().text = playerCars[selectedCar].Price.ToString("#,0");
	}

	void DoClickAnimations() {

		// trigger animation per each button
		if(CrossPlatformInput.IsObjectClicked (startButton, false)) {

			startButtonAnimator.SetBool("clickedOn", true);
		}
		else {

			startButtonAnimator.SetBool("clickedOn", false);
		}

		if(CrossPlatformInput.IsObjectClicked (settingsButton, false)) {

			settingsButtonAnimator.SetBool("clickedOn", true);
		}
		else {

			settingsButtonAnimator.SetBool("clickedOn", false);
		}

		if(CrossPlatformInput.IsObjectClicked (achievementsButton, false)) {

			achievementsButtonAnimator.SetBool("clickedOn", true);
		}
		else {

			achievementsButtonAnimator.SetBool("clickedOn", false);
		}

		if(CrossPlatformInput.IsObjectClicked (infoButton, false)) {

			infoButtonAnimator.SetBool("clickedOn", true);
		}
		else {

			infoButtonAnimator.SetBool("clickedOn", false);
		}

		if(CrossPlatformInput.IsObjectClicked (crashButton, true)) {

			crashButtonAnimator.SetBool("clickedOn", true);
		}
		else {

			crashButtonAnimator.SetBool("clickedOn", false);
		}

		if(CrossPlatformInput.IsObjectClicked (longRunButton, true)) {

			longRunButtonAnimator.SetBool("clickedOn", true);
		}
		else {

			longRunButtonAnimator.SetBool("clickedOn", false);
		}

		if(CrossPlatformInput.IsObjectClicked (hotPursuitButton, true)) {

			hotPursuitButtonAnimator.SetBool("clickedOn", true);
		}
		else {

			hotPursuitButtonAnimator.SetBool("clickedOn", false);
		}

		// show animation for left car switch button if it is visible
		if(leftButton.activeSelf) {

			if(CrossPlatformInput.IsObjectClicked (leftButton, true)) {

				leftButtonAnimator.SetBool("clickedOn", true);
			}
			else {

				leftButtonAnimator.SetBool("clickedOn", false);
			}

		}

		// show animation for right car switch button if it is visible
		if(rightButton.activeSelf) {

			if(CrossPlatformInput.IsObjectClicked (rightButton, true)) {

				rightButtonAnimator.SetBool("clickedOn", true);
			}
			else {

				rightButtonAnimator.SetBool("clickedOn", false);
			}
		}

		// back button animation start
		if(CrossPlatformInput.IsObjectClicked (backButton, false)) {

			backButtonAnimator.SetBool("clickedOn", true);
		}
		else {

			backButtonAnimator.SetBool("clickedOn", false);
		}

		// increase the fb logo when it's clicked
		if(CrossPlatformInput.IsObjectClicked (facebookButton, false)) {

			facebookButtonTexture.transform.localScale = Vector3.one * 1.35f;
		}
		else {

			facebookButtonTexture.transform.localScale = Vector3.one * 1.5f;
		}
	}

	void CheckCarSwitchButtons () {

		// when menu is started show both buttons on the screen
		leftButton.SetActive (true);
		rightButton.SetActive (true);
		
		// we should not show the buttons if it is going to be out of index limit
		if(selectedCar == 0) {

			leftButton.SetActive (false);
		}

		if(selectedCar == (cars.Length - 1)) {

			rightButton.SetActive (false);
		}
	}

	void CheckMenuButtons () {

		// switch to mode selection, play SFX
		if(CrossPlatformInput.IsObjectClickedUp (startButton, false)) {
			
			soundController.PlaySFX (SoundFX.Click);
			SwitchToModeSelection ();
		}

		// switch to settings, pleay SFX
		if(CrossPlatformInput.IsObjectClickedUp (settingsButton, false)) {

			soundController.PlaySFX (SoundFX.Click);
			SwitchToSettings ();
		}

		// switch to facebook page, pleay SFX
		if(CrossPlatformInput.IsObjectClickedUp (facebookButton, false)) {

			soundController.PlaySFX (SoundFX.Click);
			Application.OpenURL ("https://www.facebook.com/mivalix");
		}

		// open app store, pleay SFX
		if(CrossPlatformInput.IsObjectClickedUp (infoButton, false)) {

			soundController.PlaySFX (SoundFX.Click);
			Application.OpenURL ("market://search?q=pub:Mivalix");
		}

		// open google play achievements
		if(CrossPlatformInput.IsObjectClickedUp (achievementsButton, false)) {

			googlePlayServices.ShowAchievements();
		}

		// switch to car selection screen with a mode selection
		if(CrossPlatformInput.IsObjectClickedUp (crashButton, true)) {

			soundController.PlaySFX (SoundFX.Click);
			PlayerPrefs.SetInt ("selectedMode", (int)GameMode.Crash);
			SwitchToCarSelection ();
		}

		// switch to car selection screen with a mode selection
		if(CrossPlatformInput.IsObjectClickedUp (longRunButton, true)) {

			soundController.PlaySFX (SoundFX.Click);
			PlayerPrefs.SetInt ("selectedMode", (int)GameMode.LongRun);
			SwitchToCarSelection ();
		}

		// switch to car selection screen with a mode selection
		if(CrossPlatformInput.IsObjectClickedUp (hotPursuitButton, true)) {

			soundController.PlaySFX (SoundFX.Click);
			PlayerPrefs.SetInt ("selectedMode", (int)GameMode.HotPursuit);
			SwitchToCarSelection ();
		}

		// if user presses back on a phone, go to previous page
		// in menu state app will quit
		if(Input.GetKeyDown (KeyCode.Escape)) {

			soundController.PlaySFX (SoundFX.Click);
			GoBack ();
		}

		// go to previous page, pleay SFX
		if(CrossPlatformInput.IsObjectClickedUp (backButton, false)) {

			soundController.PlaySFX (SoundFX.Click);
			GoBack ();
		}

		// switch to left player car, pleay SFX
		if(CrossPlatformInput.IsObjectClickedUp (leftButton, true)) {

			soundController.PlaySFX (SoundFX.Click);
			ChangeCar (false);
		}

		// switch to right player car, pleay SFX
		if(CrossPlatformInput.IsObjectClickedUp (rightButton, true)) {

			soundController.PlaySFX (SoundFX.Click);
			ChangeCar (true);
		}

		// start the game with selected car, pleay SFX
		if(CrossPlatformInput.IsObjectClickedUp (goButton, true)) {

			soundController.PlaySFX (SoundFX.Click);
			// The chosen car and its stats go to PlayerPrefs just before "loading" is opened. The
			// go button is active only for owned cars.
			PlayerPrefs.SetInt("lastUsedCar", selectedCar);
			PlayerPrefs.SetInt("selectedCar", selectedCar);
			PlayerPrefs.SetInt("agility", playerCars[selectedCar].Agility);
			PlayerPrefs.SetInt("damage", playerCars[selectedCar].Damage);
			PlayerPrefs.SetInt("health", playerCars[selectedCar].Health);
			Application.LoadLevel ("loading"); 
		}

		// by clicking on the lock or on the bg yellow icon, the user will be able to buy the car
		if(CrossPlatformInput.IsObjectClickedUp (lockObject, false) || CrossPlatformInput.IsObjectClickedUp (priceBgObject, false)) {

			// BuyCar does nothing when coins are short of the price.
			BuyCar ();
		}
	}
	
	void CheckSettingsButtons () {

		// switch to sound on option, play SFX click
		if(CrossPlatformInput.IsObjectClickedDown (soundOnButton, false)) {
		
			soundController.PlaySFX (SoundFX.Click);
			ToggleSound(true);
		}

		// switch to sound off option, play SFX click
		if(CrossPlatformInput.IsObjectClickedDown (soundOffButton, false)) {

			soundController.PlaySFX (SoundFX.Click);
			ToggleSound(false);
		}

		// switch to music on option, play SFX click
		if(CrossPlatformInput.IsObjectClickedDown (musicOnButton, false)) {

			soundController.PlaySFX (SoundFX.Click);
			ToggleMusic(true);
		}

		// switch to music off option, play SFX click
		if(CrossPlatformInput.IsObjectClickedDown (musicOffButton, false)) {

			soundController.PlaySFX (SoundFX.Click);
			ToggleMusic(false);
		}

		// switch to device tilt control type, play SFX click
		if(CrossPlatformInput.IsObjectClickedDown (controlTypeTiltButton, false)) {

			soundController.PlaySFX (SoundFX.Click);
			ToggleControl(true);
		}

		// switch to device tap control type, play SFX click
		if(CrossPlatformInput.IsObjectClickedDown (controlTypeTapButton, false)) {

			soundController.PlaySFX (SoundFX.Click);
			ToggleControl(false);
		}
	}

	// switch between on/off sound state
	void ToggleSound(bool isOn) {

		if(isOn) {

			soundTick.transform.position = soundOnPosition.position;
			PlayerPrefs.SetInt ("sound", (int)SoundToggle.On);
		}
		else {

			soundTick.transform.position = soundOffPosition.position;
			PlayerPrefs.SetInt ("sound", (int)SoundToggle.Off);
		}

		soundController.CheckSoundAndMusic ();
	}

	// switch between on/off music state
	void ToggleMusic(bool isOn) {

		if(isOn) {

			musicTick.transform.position = musicOnPosition.position;
			PlayerPrefs.SetInt ("music", (int)MusicToggle.On);
			// Settings are re-read before music starts, so playback follows the new state.
			soundController.CheckSoundAndMusic ();
			soundController.PlayMusic (Music.Game);
		}
		else {

			musicTick.transform.position = musicOffPosition.position;
			PlayerPrefs.SetInt ("music", (int)MusicToggle.Off);
			soundController.CheckSoundAndMusic ();
			soundController.StopMusic ();
		}
	}

	// switch between on/off control state
	void ToggleControl(bool isTilt) {

		if(isTilt) {

			controlTick.transform.position = controlTiltPosition.position;
			PlayerPrefs.SetInt ("controlType", (int)ControlType.DeviceTilt);
		}
		else {

			controlTick.transform.position = controlTapPosition.position;
			PlayerPrefs.SetInt ("controlType", (int)ControlType.TouchScreen);
		}
	}

	// based on user set preferences, set sound, music and control settings
	void SetPreferences () {

		// sound setting, if there is not sound state set, by default set it to on state
		if(!PlayerPrefs.HasKey("sound")) {

			PlayerPrefs.SetInt ("sound", (int)SoundToggle.On);
		}
		else {

			if(PlayerPrefs.GetInt ("sound") == (int)SoundToggle.Off) {
			
				soundTick.transform.position = soundOffPosition.position;
			}
			else {

				soundTick.transform.position = soundOnPosition.position;
			}
		}

		// music setting, if there is not music state set, by default set it to on state
		if(!PlayerPrefs.HasKey("music")) {
			
			PlayerPrefs.SetInt ("music", (int)MusicToggle.On);
		}
		else {
			
			if(PlayerPrefs.GetInt ("music") == (int)MusicToggle.Off) {
				
				musicTick.transform.position = musicOffPosition.position;
			}
			else {
				
				musicTick.transform.position = musicOnPosition.position;
			}
		}

		// control setting, if there is not control state set, by default set it to off state
		// this is because we don't want user to see that does the accelerometer add value
		// with tiny pushes on the screen the user might think that does the controll work
		if(!PlayerPrefs.HasKey("controlType")) {
			
			PlayerPrefs.SetInt ("controlType", (int)ControlType.TouchScreen);
			controlTick.transform.position = controlTapPosition.position;
		}
		else {
			
			if(PlayerPrefs.GetInt ("controlType") == (int)ControlType.DeviceTilt) {
				
				controlTick.transform.position = controlTiltPosition.position;
			}
			else {
				
				controlTick.transform.position = controlTapPosition.position;
			}
		}
	}

	void BuyCar() {

		// if there are enough coins, buy the car
		if(coins >= playerCars[selectedCar].Price) {

			soundController.PlaySFX (SoundFX.Buy);

			PlayerPrefs.SetInt ("lastUsedCar", selectedCar);
			// The car is marked owned and made the last used car before the price is deducted.
			PlayerPrefs.SetInt ("car" + selectedCar, 1);

			// subract the price of car from money
			SetCoins (coins - playerCars[selectedCar].Price);

			lockObject.SetActive (false);
			priceObject.SetActive (false);

			// disable the yellow badge and enable start button
			priceBgObject.SetActive(false);
			goButton.SetActive(true);

			bool isComplete = true;

			// The achievement is granted only when every car index in playerCars has its flag set
			// to 1.
			for(int i = 0; i < playerCars.Count; i++) {

				if(PlayerPrefs.GetInt ("car" + i) != 1) {

					isComplete = false;
					break;
				}
			}

			if(isComplete) {

				googlePlayServices.CompleteAchievement ("CgkI9ueV5OsVEAIQAA");
			}

			GoogleAnalyticsV3.instance.LogEvent("Inventory", "Car", "Buy Car", selectedCar);
		}
	}

	// remove or add coins from/to user inventory
	void SetCoins (int amount) {

		coins = amount;
		PlayerPrefs.SetInt ("coins", amount);
		// Every change is written to PlayerPrefs at once, so the count survives leaving the menu.
		coinsObject.GetComponent<TextMesh>().text = coins.ToString("#,0");
	}

	// animations are a key for high level visisual look of an app
	// in this script I will get animation controlers over gui elements
	void GetAnimators () {
	
		startButtonAnimator = startButtonTexture.GetComponent<Animator> ();
		infoButtonAnimator = infoButtonTexture.GetComponent<Animator> ();
		achievementsButtonAnimator = achievementsButtonTexture.GetComponent<Animator> ();
		settingsButtonAnimator = settingsButtonTexture.GetComponent<Animator> ();
		menuButtonsContainerAnimator = menuButtonsContainer.GetComponent<Animator> ();
		modeSelectionContainerAnimator = modeSelectionContainer.GetComponent<Animator> ();
		carSelectionContainerAnimator = carSelectionContainer.GetComponent<Animator> ();
		settingsButtonsContainerAnimator = settingsButtonsContainer.GetComponent<Animator> ();
		crashButtonAnimator = crashButton.GetComponent<Animator> ();
		longRunButtonAnimator = longRunButton.GetComponent<Animator> ();
		hotPursuitButtonAnimator = hotPursuitButton.GetComponent<Animator> ();
		leftButtonAnimator = leftButton.GetComponent<Animator> ();
		rightButtonAnimator = rightButton.GetComponent<Animator> ();
		backButtonAnimator = backButton.GetComponent<Animator> ();
	}

	// background is made of two textures, one on top and one at the bottom
	// by changing the local y axis position of the background, we can achieve
	// background that is changing when switching between two different grounds
	void StartBackgroundMove(int targetIndex) {

		// The running move is stopped by name before a new one starts, so two coroutines never
		// fight over the background; stopping by name only works because it was started by name.
		StopCoroutine ("MoveBackgroundToTarget");

		StartCoroutine ("MoveBackgroundToTarget", targetIndex);
	}

	IEnumerator MoveBackgroundToTarget(int targetIndex) {

		float targetY = bgTargetY[targetIndex];

		float slerpTimer = 0;

		Vector3 from = background.transform.position;
		Vector3 to = background.transform.position;
		to.y = targetY;

		// The loop ends once the background is within 0.01 of the target. With backgroundSpeed 2
		// at 45 fps, each frame adds about 0.044 to the timer, so a move takes about 23 frames, or
		// half a second.
		while(Mathf.Abs(background.transform.position.y - targetY) > 0.01f) {

			yield return null;

			// The last step snaps the timer to exactly 1 instead of overshooting, so the curve is
			// evaluated at its end and the loop can finish.
			if(Mathf.Abs (1-slerpTimer) > Time.deltaTime * backgroundSpeed) {

				slerpTimer += Time.deltaTime * backgroundSpeed;
			}
			else {

				slerpTimer = 1;
			}
			background.transform.position = Vector3.Slerp(from, to, backgroundSlideCurve.Evaluate (slerpTimer));
		}
	}

	// delay is needed because the unity sometime needs time to find google play service
	IEnumerator LoginGooglePlay () {

		// The one-second wait applies only when not yet authenticated.
		yield return new WaitForSeconds(googlePlayServices.IsAuthenticated() ? 0 : 1);
		googlePlayServices.Login ();
	}

	// delay is because we want a clicked animation and then go to browser to visit fb page
	IEnumerator OpenFacebookPage () {
		
		yield return new WaitForSeconds(1);
		GoogleAnalyticsV3.instance.LogSocial ("Facebook", "Visit Page", "Mivalix FB Page");

		Application.OpenURL ("https://www.facebook.com/CakeDayApp");
	}

	void LoginOk () {

		playerNameTextMesh.text = googlePlayServices.userInfo.displayName;
		googlePlayServices.GetWWWPhoto (googlePlayServices.userInfo.photoUrl, playerPhoto, null);
		GoogleAnalyticsV3.instance.LogSocial ("Google Play", "Login", googlePlayServices.userInfo.displayName);
	}

	#endregion
}

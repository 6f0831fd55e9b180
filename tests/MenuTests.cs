/*
 * Tests on the main menu scene. Each starts a Play from key=value preference strings and taps
 * buttons. It then checks the triggers sent to the screen Animators, the saved PlayerPrefs, texts,
 * tick and car positions, and logged lines. Buying, selecting and Go are followed from the car
 * screen into the saved car stats and the loading scene.
 */
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class MenuTests {
	/// <summary>
	/// Only the most recent trigger is compared, so a screen change counts only if it was the
	/// latest trigger sent to that container.
	/// </summary>
	static void Screen (string container, string trigger) { Assert.Equal (trigger, Play.Get<Animator> (container).lastTrigger); }

	[Fact]
	public void FirstStartGivesCoinsSignsInAndShowsTheLastCar () {
		// With no saved preferences, the menu starts with 500 coins.
		Play play = new Play ().Do ("wait 2");
		Assert.Contains ("text \"500\"", play.Show ("coinsObject"));
		Assert.True (play.Logged ("Analytics started") && play.Logged ("Analytics screen: Main Menu"));
		Assert.NotNull (GameObject.Find ("AdsManager"));
		Assert.Contains ("text \"Local Player\"", play.Show ("playerName"));
		Assert.True (play.Until (() => play.Show ("playerPhoto").Contains ("texture 64x64"), 5));
		Assert.True (Play.Get<AudioSource> ("Music").isPlaying);

		// lastUsedCar=2 puts car2 on the stand at (-4, 8, 0) and hides car0; car2 is not owned, so
		// its price of 1,500 shows and Go is hidden, and 1234 coins read "1,234".
		play = new Play ("coins=1234", "lastUsedCar=2", "sound=0", "music=0", "controlType=0");
		Assert.Contains ("text \"1,234\"", play.Show ("coinsObject"));
		Assert.Equal (new Vector3 (-4f, 8f, 0), Player.Find ("car2").transform.position);
		Assert.Contains ("inactive", play.Show ("car0"));
		Assert.Contains ("text \"1,500\"", play.Show ("priceObject"));
		Assert.Contains ("inactive", play.Show ("goButton"));
		// The agility bar is drawn through the texture's y offset: 0.5 for car2 here and 0.6 for
		// car1 further down.
		Assert.Equal (0.5f, Play.Get<Renderer> ("agility").material.mainTextureOffset.y, 3);
		Assert.Equal (Player.Find ("soundOffPosition").transform.position, Player.Find ("soundTick").transform.position);
		Assert.Equal (Player.Find ("controlTiltPosition").transform.position, Player.Find ("controlTick").transform.position);
		Assert.False (Play.Get<AudioSource> ("Music").isPlaying);
	}

	[Fact]
	public void ButtonsAndTheBackKeyMoveBetweenScreensAndSaveTheMode () {
		Play play = new Play ().Do ("tap startButton");
		Screen ("modeSelectionContainer", "switchToModeSelectionFromMenu");
		string[] modes = { "crashButton", "longRunButton", "hotPursuitButton" };
		for (int mode = 0; mode < 3; mode++) {
			play.Do ("tap " + modes [mode]);
			Screen ("carSelectionContainer", "switchToCarSelection");
			Assert.Equal (mode, PlayerPrefs.GetInt ("selectedMode"));
			// Escape is used on the first mode and the back button on the others, so both ways
			// back to the mode screen are checked.
			play.Do (mode == 0 ? "key escape" : "tap backButton");
			Screen ("carSelectionContainer", "switchToModeSelection");
		}
		play.Do ("key escape");
		Screen ("menuButtonsContainer", "switchToMenuFromModeSelection");
		play.Do ("tap settingsButton");
		Screen ("settingsButtonsContainer", "switchToSettings");
		play.Do ("tap backButton");
		Screen ("settingsButtonsContainer", "switchToMenu");
		// Escape on the mode screen went to the menu without quitting; only escape on the main
		// menu logs the quit.
		Assert.False (play.Logged ("Application quit"));
		play.Do ("key escape");
		Assert.True (play.Logged ("Application quit"));
	}

	[Fact]
	public void SettingsAreSavedAndTheTicksMove () {
		Play play = new Play ().Do ("tap settingsButton", "tap soundOffButton", "tap musicOffButton", "tap controlTypeTiltButton");
		// Off and tilt each save 0, and on and tap each save 1, so the sums are 0 and then 3.
		Assert.Equal (0, PlayerPrefs.GetInt ("sound") + PlayerPrefs.GetInt ("music") + PlayerPrefs.GetInt ("controlType"));
		Assert.False (Play.Get<AudioSource> ("Music").isPlaying);
		Assert.Equal (Player.Find ("musicOffPosition").transform.position, Player.Find ("musicTick").transform.position);
		play.Do ("tap soundOnButton", "tap musicOnButton", "tap controlTypeTapButton");
		Assert.Equal (3, PlayerPrefs.GetInt ("sound") + PlayerPrefs.GetInt ("music") + PlayerPrefs.GetInt ("controlType"));
		Assert.True (Play.Get<AudioSource> ("Music").isPlaying);
		Assert.True (Play.Get<AudioSource> ("Click").isPlaying);
		Assert.Equal (Player.Find ("controlTapPosition").transform.position, Player.Find ("controlTick").transform.position);
	}

	[Fact]
	public void ArrowsChangeTheCarAndHideAtTheEnds () {
		Play play = new Play ().Do ("tap startButton", "tap crashButton");
		// Car0 is first, so the left arrow is hidden; from car1, three more taps reach car4, the
		// last one, where the right arrow hides, and four taps left return to car0.
		Assert.Contains ("inactive", play.Show ("leftButton"));
		play.Do ("tap rightButton", "wait 1");
		Assert.Equal (new Vector3 (-4f, 8f, 0), Player.Find ("car1").transform.position);
		Assert.Contains ("inactive", play.Show ("car0"));
		Assert.Contains ("text \"400\"", play.Show ("priceObject"));
		Assert.Contains ("lockObject: active", play.Show ("lockObject"));
		Assert.Contains ("inactive", play.Show ("goButton"));
		Assert.Equal (0.6f, Play.Get<Renderer> ("agility").material.mainTextureOffset.y, 3);
		play.Do ("tap rightButton", "tap rightButton", "tap rightButton");
		Assert.Contains ("inactive", play.Show ("rightButton"));
		play.Do ("tap leftButton", "tap leftButton", "tap leftButton", "tap leftButton", "wait 1");
		Assert.Contains ("inactive", play.Show ("leftButton"));
		Assert.Contains ("lockObject: inactive", play.Show ("lockObject"));
		Assert.Contains ("goButton: active", play.Show ("goButton"));
	}

	[Fact]
	public void BuyingSpendsEnoughCoinsAndAllCarsUnlockTheAchievement () {
		// Two rights reach car2, priced 1,500, so tapping the lock with 500 coins buys nothing;
		// car1 at 400 then leaves 500 - 400 = 100.
		Play play = new Play ().Do ("tap startButton", "tap crashButton", "tap rightButton", "tap rightButton", "tap lockObject");
		Assert.Equal (500, PlayerPrefs.GetInt ("coins"));
		Assert.Equal (0, PlayerPrefs.GetInt ("car2"));
		play.Do ("tap leftButton", "tap priceBgObject");
		Assert.Equal (100, PlayerPrefs.GetInt ("coins"));
		Assert.Equal (1, PlayerPrefs.GetInt ("car1"));
		Assert.Contains ("goButton: active", play.Show ("goButton"));
		// Owning car1 alone does not unlock the all-cars achievement.
		Assert.False (play.Logged ("achievement unlocked CgkI9ueV5OsVEAIQAA"));

		// With car1 to car3 owned and 9000 coins, buying car4 leaves 0 coins and unlocks the
		// achievement.
		play = new Play ("coins=9000", "car1=1", "car2=1", "car3=1", "lastUsedCar=4").Do ("wait 2", "tap lockObject");
		Assert.Equal (0, PlayerPrefs.GetInt ("coins"));
		Assert.True (play.Logged ("achievement unlocked CgkI9ueV5OsVEAIQAA"));
	}

	[Fact]
	public void GoSavesTheCarAndItsStatsAndOpensLoading () {
		// Car1 is owned, so Go is shown for it; its stats are saved as agility 4 and damage 3.
		Play play = new Play ("car1=1").Do ("tap startButton", "tap hotPursuitButton", "tap rightButton", "tap goButton", "wait 0.1");
		Assert.Equal (1, PlayerPrefs.GetInt ("selectedCar"));
		Assert.Equal (1, PlayerPrefs.GetInt ("lastUsedCar"));
		Assert.Equal (4, PlayerPrefs.GetInt ("agility"));
		Assert.Equal (3, PlayerPrefs.GetInt ("damage"));
		Assert.True (play.Logged ("Scene loaded: loading") && play.Logged ("Analytics screen: Pursuit Mode"));
	}

	[Fact]
	public void LinksOpenThePageTheStoreAndTheAchievements () {
		Play play = new Play ().Do ("tap facebookButton", "tap infoButton", "wait 2", "tap achievementsButton");
		Assert.True (play.Logged ("Opened URL: https://www.facebook.com/mivalix"));
		Assert.True (play.Logged ("Opened URL: market://search?q=pub:Mivalix"));
		Assert.True (play.Logged ("Google Play achievements:"));
	}
}

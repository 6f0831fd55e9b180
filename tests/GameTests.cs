/*
 * End-to-end tests that start a fresh Play from saved preferences and tap through the menu into a
 * run in one mode. They then advance frames with wait commands and assert on the level
 * controller's state, the player car's transform, shown texts, PlayerPrefs and logged lines. The
 * level and car properties look their objects up by name on every access, so each one reaches the
 * scene of the latest Play. Some tests call level methods directly or overwrite fields such as
 * carHealth and speed, which reaches a state without playing it out.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class GameTests {
	static LevelController level { get { return Play.Get<LevelController> ("LevelController"); } }
	static Transform car { get { return Player.Find ("__PlayerCar").transform; } }

	// from the menu, as a player: mode, Go, the loading screen, the countdown
	static Play Run (string mode, params string[] prefs) {
		// The half second after Go leaves the run inside its countdown: the first test still finds
		// the text at 3 and the state Starting, and four more seconds of waiting reach Playing.
		return new Play (prefs).Do ("wait 2", "tap startButton", "tap " + mode, "tap goButton", "wait 0.5");
	}

	// a traffic car standing just ahead of the player's
	static void CarAhead () {
		// Loads the first prefab under Resources "Cars" and places it two units along the player's
		// forward, with the player's rotation; the single Engine.Frame lets the collision be
		// handled before the caller asserts.
		Object.Instantiate (Resources.LoadAll<GameObject> ("Cars") [0], car.position + car.forward * 2f, car.rotation);
		Engine.Frame ();
	}

	[Fact]
	public void ARunCountsDownThenDrivesAndTheRoadComesAndGoesAroundTheCamera () {
		// Seeding the counter with 20 lets the check further down prove that the run's coins are
		// added to the saved count rather than replacing it.
		Play play = Run ("crashButton", "numberOfCollectedCoins=20");
		Assert.Contains ("text \"3\"", play.Show ("countDownText"));
		Assert.Equal (GameState.Starting, level.gameState);
		play.Do ("wait 4");
		Assert.Equal (GameState.Playing, level.gameState);
		Assert.Contains ("countDown: inactive", play.Show ("countDown"));
		Vector3 start = car.position;
		play.Do ("wait 10");
		// Ten seconds of driving must cover more than 400 units, which is over 40 units per second
		// on average.
		Assert.True (car.position.z - start.z > 400f);
		Assert.True ((Camera.main.transform.position - car.position).magnitude < 12f);
		// Money must be at least 100 per unit of mileage, so a mileage of 0.5 needs 50 or more
		// earned.
		Assert.True (level.mileage > 0.4f && level.earnedMoney >= level.mileage * 100f && level.collectedCoins > 0);
		Assert.Contains ("text \"" + level.collectedCoins + "\"", play.Show ("coinsText"));
		// the coins toward the achievement carry on from the last runs
		Assert.Equal (20 + (int)level.collectedCoins, PlayerPrefs.GetInt ("numberOfCollectedCoins"));
		// The first tile is gone and tile 12 is present, so tiles behind the car leave the scene
		// and tiles ahead are placed.
		Assert.False (level.level.RoadGroups [0].Roads [0].Tiles [0].IsOnTheScene);
		Assert.True (level.level.RoadGroups [0].Roads [0].Tiles [12].IsOnTheScene);
		Assert.Contains (Resources.FindObjectsOfTypeAll<AICarController> (), c => c.gameObject.activeInHierarchy);
		Assert.Contains (Player.Find ("CoinContainer").GetComponentsInChildren<SphereCollider> (), c => c.gameObject.activeSelf && (c.transform.position - car.position).magnitude < 100f);
	}

	[Fact]
	public void TiltOrTouchSteersAsSet () {
		Play play = Run ("crashButton", "controlType=0").Do ("wait 4", "tilt 0.5", "wait 0.5");
		Assert.True (car.position.x > 1f);
		play = Run ("crashButton", "controlType=1").Do ("wait 4", "press 100 300", "wait 0.5");
		Assert.True (car.position.x < -1f);
		play.Do ("release", "tilt 0.5", "wait 0.5");
		Assert.True (car.position.x < -1f);
	}

	[Fact]
	public void CrashesEarnMoneyInCrashModeAndCostHealthToTheEndInLongRun () {
		Play play = Run ("crashButton").Do ("wait 4");
		float money = level.earnedMoney;
		// Forty-nine direct calls plus the collision from CarAhead make the fifty crashes after
		// which the test expects the crashed-cars achievement and at least 300 more money.
		for (int i = 0; i < 49; i++) level.CheckNumberOfCarCrashes ();
		CarAhead ();
		Assert.NotNull (Player.Find ("hardCrashEffect(Clone)"));
		Assert.True (level.earnedMoney - money >= 300f);
		Assert.True (play.Logged ("achievement unlocked ACHIEVEMENT_ID_CRASHED_CARS"));
		// With only 10 health left, one more crash still leaves a crash-mode run Playing, while
		// the same steps in long run end it with End and lift the car above a height of 1.
		level.carHealth = 10f;
		CarAhead ();
		Assert.Equal (GameState.Playing, level.gameState);

		play = Run ("longRunButton").Do ("wait 4");
		CarAhead ();
		Assert.True (level.carHealth < 100f);
		level.carHealth = 10f;
		CarAhead ();
		Assert.Equal (GameState.End, level.gameState);
		play.Do ("wait 0.5");
		Assert.True (car.position.y > 1f);
	}

	[Fact]
	public void TheClockEndsACrashRunAndTheScoresFollowWithTheCoinsSaved () {
		// 183 seconds is enough for the clock to read 0:00 and end the run, and 4.1 more seconds
		// bring the score screen.
		Play play = Run ("crashButton").Do ("wait 183");
		Assert.Equal (GameState.End, level.gameState);
		Assert.Contains ("text \"0:00\"", play.Show ("timeText"));
		play.Do ("wait 4.1");
		Assert.Equal (GameState.ScoreScreen, level.gameState);
		Assert.Contains ("text \"" + level.collectedCoins + "\"", play.Show ("coinsScoreText"));
		// A first start gives 500 coins, as MenuTests checks, and the run's collected coins are
		// added to them.
		Assert.Equal (500 + (int)level.collectedCoins, PlayerPrefs.GetInt ("coins"));
		play.Do ("tap menuButton", "wait 0.1");
		// The "#,0" format groups thousands, so 1234 coins read "1,234" on the menu.
		Assert.Contains ("text \"" + PlayerPrefs.GetInt ("coins").ToString ("#,0") + "\"", play.Show ("coinsObject"));
	}

	[Fact]
	public void ReachingTheLevelEndEndsTheRun () {
		Play play = Run ("crashButton").Do ("wait 4");
		// At speed 1000, eleven seconds carry the car to the level end, which logs "Finish Crash"
		// and the level-end achievement.
		car.GetComponent<CarController> ().speed = 1000f;
		play.Do ("wait 11");
		Assert.Equal (GameState.End, level.gameState);
		Assert.True (play.Logged ("Finish Crash") && play.Logged ("achievement unlocked ACHIEVEMENT_ID_LEVEL_END"));
	}

	[Fact]
	public void TheHelicopterShootsAfterFiveSecondsInPursuitOnly () {
		Play play = Run ("crashButton");
		Assert.Contains ("inactive", play.Show ("Helicopter"));
		play = Run ("hotPursuitButton").Do ("wait 4");
		// no crash is to end the run before the shots
		level.carHealth = 1e6f;
		Assert.Null (Player.Find ("BulletHit(Clone)"));
		// Frames run for up to 30 seconds of real time while the hit effect has not appeared.
		Assert.True (play.Until (() => Player.Find ("BulletHit(Clone)") != null, 30));
		// The hit effect hangs on the player's car, so it moves with it.
		Assert.Same (car, Player.Find ("BulletHit(Clone)").transform.parent);
		Assert.True (Play.Get<AudioSource> ("BulletHit").isPlaying);
	}

	[Fact]
	public void PauseStopsTheRunAndTheCameraChangesItsView () {
		Play play = Run ("crashButton").Do ("wait 4", "tap pauseButton");
		Vector3 stop = car.position;
		play.Do ("wait 1");
		Assert.Equal (GameState.Paused, level.gameState);
		// Vector3 has no == here, so Assert.Equal compares the struct fields, and the position
		// must be exactly unchanged.
		Assert.Equal (stop, car.position);
		Assert.Contains ("pauseScreen: active", play.Show ("pauseScreen"));
		play.Do ("tap resumeButton", "wait 0.5");
		Assert.Equal (GameState.Playing, level.gameState);
		Assert.NotEqual (stop, car.position);
		// Sending the app to the background pauses the run just as the pause button does.
		play.Do ("background");
		Assert.Equal (GameState.Paused, level.gameState);
		play.Do ("tap resumeButton", "tap cameraButton", "wait 3");
		// After the camera button the camera stays within 6 units of the car, against the 12
		// allowed in the default view.
		Assert.True ((Camera.main.transform.position - car.position).magnitude < 6f);
	}

	[Fact]
	public void TheBannerHidesWhilePlayingAndARestartAsksForAnInterstitial () {
		// InterstitialDelay 0 lets a restart ask for an interstitial at once, and the banner comes
		// from a web request, so the wait below uses real time.
		Play play = Run ("crashButton", "AdConfig=<Ads InterstitialDelay=\"0\"><Admob Pubid=\"p\" Currency=\"b,i\" Banner=\"100\" Interstitial=\"100\"/></Ads>");
		Assert.True (play.Until (() => BannerView.last != null, 20));
		Assert.False (BannerView.last.isShown);
		play.Do ("wait 4", "tap pauseButton");
		Assert.True (BannerView.last.isShown);
		play.Do ("tap restartButton");
		Assert.False (BannerView.last.isShown);
		Assert.Equal (GameState.Starting, level.gameState);
		Assert.True (InterstitialAd.last.isShown);
		// Two "Play Crash" lines, one for the first start and one for the restart.
		Assert.Equal (2, play.log.Count (l => l.Contains ("Play Crash")));
		// Clearing the last interstitial means the final check can only pass on a new one
		// requested by the menu button.
		InterstitialAd.last = null;
		play.Do ("wait 4", "tap pauseButton", "tap menuButton", "wait 0.1");
		Assert.True (InterstitialAd.last.isShown);
	}
}

using UnityEngine;

// the game's screen: countdown, clock, health, money and coins, and the pause and score screens with their buttons
public class GUIController : MonoBehaviour {

	public LevelController levelController;

	public GameObject countDown, clock, healthBar, pauseScreen, scoresScreen, curtain, screenButtons;
	public TextMesh countDownText, timeText, moneyText, coinsText, mileageScoreText, moneyScoreText, coinsScoreText;
	public GameObject pauseButton, cameraButton, resumeButton, restartButton, menuButton;

	float health = 100f;

	void Update () {

		if(CrossPlatformInput.IsObjectClickedUp (pauseButton, false) || CrossPlatformInput.IsObjectClickedUp (resumeButton, false)) {

			levelController.TogglePause ();
		}

		if(CrossPlatformInput.IsObjectClickedUp (cameraButton, false)) {

			levelController.ChangeCamera ();
		}

		if(CrossPlatformInput.IsObjectClickedUp (restartButton, false)) {

			levelController.RestartGame ();
		}

		if(CrossPlatformInput.IsObjectClickedUp (menuButton, false)) {

			Application.LoadLevel ("menu");
		}
	}

	public void HideHealthBar () {

		healthBar.SetActive (false);
	}

	public void HideClock () {

		clock.SetActive (false);
	}

	public void ResetAll () {

		health = 100f;
		GiveDamage (0);
		SetMoney (0);
		SetCoins (0);
		SetTime (3, 0);
		ToggleCountDown (true);
		TogglePause (false);
		ToggleCurtain (false, false);
		ToggleScoresScreen (false);
	}

	public void SetCountDown (int number) {

		countDownText.text = number.ToString ();
	}

	public void ToggleCountDown (bool isOn) {

		countDown.SetActive (isOn);
	}

	public void SetTime (int minutes, int seconds) {

		timeText.text = minutes + ":" + seconds.ToString ("00");
	}

	// the bar shrinks with the health that is left
	public void GiveDamage (float percentage) {

		health = Mathf.Max (health - percentage, 0);
		healthBar.transform.localScale = new Vector3 (health / 100f, 1f, 1f);
	}

	// -1 shows the level's own figure
	public void SetMoney (float money) {

		moneyText.text = (money < 0 ? levelController.earnedMoney : money).ToString ("#,0");
	}

	public void SetCoins (int coins) {

		coinsText.text = (coins < 0 ? (int)levelController.collectedCoins : coins).ToString ();
	}

	public void TogglePause (bool isOn) {

		pauseScreen.SetActive (isOn);
		ShowScreenButtons (isOn);
	}

	public void ToggleCurtain (bool isOn, bool isInstant) {

		curtain.SetActive (isOn);
	}

	// the coins collected in the run are added to the coins the menu spends
	public void ToggleScoresScreen (bool isOn) {

		scoresScreen.SetActive (isOn);
		ShowScreenButtons (isOn);

		if(isOn) {

			mileageScoreText.text = levelController.mileage.ToString ("0.0") + " km";
			moneyScoreText.text = levelController.earnedMoney.ToString ("#,0");
			coinsScoreText.text = levelController.collectedCoins.ToString ();
			PlayerPrefs.SetInt ("coins", PlayerPrefs.GetInt ("coins") + (int)levelController.collectedCoins);
		}
	}

	// the restart and menu buttons and the banner are shown with the pause and score screens
	void ShowScreenButtons (bool isOn) {

		screenButtons.SetActive (pauseScreen.activeSelf || scoresScreen.activeSelf);

		if(isOn) {

			AdsManager.ShowBannerAd ();
		}
		else {

			AdsManager.HideBanner ();
		}
	}
}

/*
 * Two groups of tests: the loading screen after Go, and the ads manager at start-up. The radio
 * sound plays only in pursuit mode with sound on. Ads come only from a saved AdConfig: a bottom
 * banner takes the first Currency entry as its unit id and interstitials take the second.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class LoadingScreenTests {
	[Fact]
	public void PursuitWithSoundPlaysTheRadioThroughTheLoadAndOpensTheGame () {
		Play play = new Play ("sound=1", "controlType=0").Do ("tap startButton", "tap hotPursuitButton", "tap goButton", "wait 0.1");
		Assert.True (play.Logged ("Analytics screen: Pursuit Mode"));
		Assert.True (play.Logged ("Tilt Control"));
		Assert.True (play.Logged ("Scene loaded: game"));
		Assert.True (Play.Get<AudioSource> ("RadioBegin").isPlaying);
	}

	[Fact]
	public void OtherModesOrSoundOffLeaveTheRadioSilent () {
		Play play = new Play ("sound=1", "controlType=1").Do ("tap startButton", "tap longRunButton", "tap goButton", "wait 0.1");
		Assert.True (play.Logged ("Analytics screen: Long Run Mode"));
		Assert.True (play.Logged ("Button Control"));
		Assert.Null (GameObject.Find ("RadioBegin"));
		new Play ("sound=0").Do ("tap startButton", "tap hotPursuitButton", "tap goButton", "wait 0.1");
		Assert.Null (GameObject.Find ("RadioBegin"));
	}
}

public class AdsManagerTests {
	/// <summary>
	/// Currency holds the banner and interstitial unit ids, separated by a comma, and the tests
	/// expect banner-1 and inter-1 from it.
	/// </summary>
	const string config = "AdConfig=<Ads enabled=\"true\" InterstitialDelay=\"0\"><Admob Pubid=\"pub-1\" Currency=\"banner-1,inter-1\" Banner=\"100\" Interstitial=\"100\"/></Ads>";

	[Fact]
	public void SavedConfigOfflineMakesABottomBannerAndInterstitials () {
		Play play = new Play (config);
		Assert.True (play.Until (() => play.Logged ("Banner Ad Loaded"), 20));
		Assert.Equal (AdPosition.Bottom, BannerView.last.position);
		Assert.Equal ("banner-1", BannerView.last.adUnitId);
		Assert.True (BannerView.last.isShown);
		play.Do ("wait 0.1");
		AdsManager.RequestInterstitialAd ();
		Assert.Equal ("inter-1", InterstitialAd.last.adUnitId);
		Assert.True (InterstitialAd.last.isShown);
	}

	[Fact]
	public void NoSavedConfigOfflineMakesNoAd () {
		Play play = new Play ();
		// An always-false condition makes Until simply run frames for 3 seconds of real time.
		play.Until (() => false, 3);
		AdsManager.RequestInterstitialAd ();
		Assert.Null (BannerView.last);
		Assert.Null (InterstitialAd.last);
	}
}

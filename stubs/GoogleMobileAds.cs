// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): no ad network is reached. An ad
// "loads" at once, raising AdLoaded; Show and Hide print and keep whether the ad is shown.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {

	public enum AdSize { SmartBanner }

	public enum AdPosition { Top, Bottom }

	public class AdRequest {
		public class Builder {
			public AdRequest Build () { return new AdRequest (); }
		}
	}

	public abstract class Ad {
		public readonly string adUnitId;
		public bool isLoaded, isShown;
		public event EventHandler<EventArgs> AdLoaded, AdClosed, AdOpened, AdLeftApplication;
		protected Ad (string adUnitId) { this.adUnitId = adUnitId; }

		public void LoadAd (AdRequest request) {
			isLoaded = true;
			if (AdLoaded != null) AdLoaded (this, EventArgs.Empty);
		}
		public void Show () {
			isShown = true;
			Debug.Log ("Ad shown: " + GetType ().Name + " " + adUnitId);
		}
		public void Hide () {
			if (isShown) Debug.Log ("Ad hidden: " + GetType ().Name + " " + adUnitId);
			isShown = false;
		}
		public void Destroy () { Hide (); }
	}

	public class BannerView : Ad {
		public readonly AdPosition position;
		public static BannerView last;
		public BannerView (string adUnitId, AdSize size, AdPosition position) : base (adUnitId) { this.position = position; last = this; }
	}

	public class InterstitialAd : Ad {
		public static InterstitialAd last;
		public InterstitialAd (string adUnitId) : base (adUnitId) { last = this; }
	}
}

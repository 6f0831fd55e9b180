/*
 * Singleton MonoBehaviour that downloads an XML ad configuration for this app and platform, caches
 * it in PlayerPrefs, and drives AdMob banners and interstitials from it. CreateManager builds the
 * one persistent instance, and Start launches the download coroutine once; that coroutine parses
 * either the fresh or the cached config. Parsing fills feature flags, interstitial timing and
 * per-network ad unit ids, sets the static configLoaded flag, then creates and requests a bottom
 * banner. The static ad methods all reach the shared instance and create or show ads only after
 * configLoaded is set; event handlers log and forward load notices to the listener given to
 * SetListener.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Security.Cryptography;
using GoogleMobileAds.Api;

public class AdsManager : MonoBehaviour
{
	/// <summary>
	/// Shared instance used by every static method; only CreateManager assigns it.
	/// </summary>
	private static AdsManager me = null;
	public string appName = "trafficcrash";
	private Hashtable adHash;
	private Hashtable adUnitIdHash = new Hashtable();
	private Dictionary<string ,bool> adParams = new Dictionary<string ,bool>();
	private bool initializeIt;
	public enum Networks
	{
		ADMOB,
	}
	/// <summary>
	/// MinValue lets the first request pass the time check, e.g. at Time.time 0, 0 &gt; MinValue +
	/// 60 holds.
	/// </summary>
	private float lastBannerRefresh = float.MinValue;
	private float lastInterstitialShown = float.MinValue;
	/// <summary>
	/// Seconds between interstitial requests, replaced by the InterstitialDelay attribute; banner
	/// reloads use half of it.
	/// </summary>
	private float interstitialDelay = 120;
	private float interstitialSpan;
	private bool adsActive = true;
	/// <summary>
	/// Returns true only on the call that creates the instance; DontDestroyOnLoad keeps it alive
	/// across scene loads.
	/// </summary>
	public static bool CreateManager ()
	{
		if (me == null) {
			GameObject go = new GameObject ("AdsManager");
			GameObject.DontDestroyOnLoad (go);
			me = go.AddComponent<AdsManager> ();
			return true;
		}
		return false;
	}
	void Start ()
	{
		if (!initializeIt) 
		{
			initializeIt = true;
			StartCoroutine (DownloadConfig ());	
		}
	}
	/// <summary>
	/// A successful response is stored under AdConfig before parsing, so a later failed download
	/// falls back to it; with an error and no cached text nothing is parsed and configLoaded stays
	/// false.
	/// </summary>
	IEnumerator DownloadConfig ()
	{
		string platform = "android";

		
		WWW www = new WWW ("https://adconfig.example/adconfig.aspx?app=" + WWW.EscapeURL (appName) + "&platform=" + platform);
		yield return www;
		if (www.error == null)
		{
			string data = www.text;
			PlayerPrefs.SetString ("AdConfig", data);
			ParseConfig (data);
		} else {
			if (PlayerPrefs.GetString ("AdConfig", string.Empty) != string.Empty) {
				ParseConfig (PlayerPrefs.GetString ("AdConfig", string.Empty));
			}
		}
		www.Dispose ();
	}
	public static void SetListener (MonoBehaviour listener) {
		me.activeListener = listener;
	}
	private MonoBehaviour activeListener;

	/// <summary>
	/// Names absent from the config give false; stored values are true only when the attribute text
	/// was "true" in any letter case.
	/// </summary>
	public bool IsFeatureEnabled (string name)
	{
		if (adParams.ContainsKey (name)) 
		{
			return adParams [name];
		}
		return false;
	}
	private AdTypes GetAdType (string name)
	{

		// Enum.Parse throws for names outside the enum; within ParseConfig the catch absorbs it
		// and parsing stops there.
		return (AdTypes)Enum.Parse (typeof(AdTypes), name.ToUpperInvariant ());
	}
	public enum AdTypes
	{
		BANNER, INTERSTITIAL,
	}
	private Networks GetNetworkType (string name)
	{
		
		return (Networks)Enum.Parse (typeof(Networks), name.ToUpperInvariant ());
	}
	public enum BannerPosition
	{
		TOP, BOTTOM,
	}
	/// <summary>
	/// Root attributes become flags, and enabled="false" skips timing and network parsing. Each
	/// child element whose name lacks a leading underscore is read as a network, named like a
	/// Networks member. Any exception lands in the empty catch, so a failed parse leaves
	/// configLoaded as it was.
	/// </summary>
	private void ParseConfig (string data)
	{
		if (data != string.Empty) {
			try {
				string[] bannerKeys = new string[] { "Banner", "Interstitial" };
				XmlDocument xmlDoc = new XmlDocument ();
				// With no resolver, external resources referenced by the XML are not fetched.
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml (data);
				// Only adHash is rebuilt per parse; adParams and adUnitIdHash keep keys from
				// earlier parses.
				adHash = new Hashtable ();
				adsActive = true;
				for (int i = 0; i < xmlDoc.DocumentElement.Attributes.Count; i++) {
					XmlAttribute param = xmlDoc.DocumentElement.Attributes [i];
					adParams [param.Name] = param.Value.ToLower () == "true";
					if (param.Name.ToLower () == "enabled" && param.Value.ToLower () == "false") {
						adsActive = false;
					}
				}
				if (adsActive) {
					XmlAttribute attr = xmlDoc.DocumentElement.Attributes ["InterstitialDelay"];
					if (attr != null) {
						interstitialDelay = float.Parse (attr.Value);
					}
					attr = xmlDoc.DocumentElement.Attributes ["InterstitialSpan"];
					if (attr != null) {
						interstitialSpan = float.Parse (attr.Value);
					}
					
					for (int i = 0; i < xmlDoc.DocumentElement.ChildNodes.Count; i++) {
						XmlNode node = xmlDoc.DocumentElement.ChildNodes [i];
						if (!node.Name.StartsWith ("_")) {
							// A network element without Pubid throws here and ends parsing in the
							// catch.
							string pubid = node.Attributes ["Pubid"].Value;
							string sign = null;
							attr = node.Attributes ["Sign"];
							if (attr != null) {
								sign = attr.Value;
							}
							attr = node.Attributes ["Currency"];
							if (attr != null) {
								// Comma-separated ad unit ids: for "a,b" the banner uses a and the
								// interstitial uses b.
								adUnitIdHash [GetNetworkType (node.Name)] = attr.Value;
							}
							int total = 0;
							for (int j = 0; j < bannerKeys.Length; j++) {
								string adType = bannerKeys [j];
								attr = node.Attributes [adType];
								if (attr != null) {
									ArrayList typeList = ((ArrayList)adHash [GetAdType (attr.Name)]);
									if (typeList == null) {
										typeList = new ArrayList ();
										adHash [GetAdType (attr.Name)] = typeList;
									}
									// Only positive values are recorded, e.g. Banner="70" adds one
									// BANNER entry with percentage 70 and raises total by 70.
									int percent = int.Parse (attr.Value);
									if (percent > 0) {
										total += percent;
										Hashtable global = new Hashtable ();
				
										global ["percentage"] = percent;
										global ["network"] = GetNetworkType (node.Name);
				
										typeList.Add (global);
									}
								}
							}
						}
					}
				}
				// Set whether or not ads were marked disabled, and before the banner is created.
				configLoaded = true;
				CreateBannerView (BannerPosition.BOTTOM);
				RequestBannerAd ();

			} catch {
			}
		}
	}
	private static bool configLoaded;
	public static void CreateBannerView (BannerPosition position)
	{
		if (configLoaded)
		{
			// Takes the first id from the ADMOB Currency value.
			string bannerId = me.adUnitIdHash[Networks.ADMOB].ToString().Split(new char[]{','})[0];
			me.banner = new BannerView (bannerId, AdSize.SmartBanner, position == BannerPosition.BOTTOM ? AdPosition.Bottom : AdPosition.Top);
			me.banner.AdLoaded += me.BannerAdLoaded;
			me.banner.AdClosed += me.BannerAdClosed;
			me.banner.AdOpened += me.BannerAdShown;
			me.banner.AdLeftApplication += me.BannerAdClicked;
		}
	}
	private BannerView banner;

	public static void ShowBannerAd ()
	{
		if (configLoaded && me.banner != null)
		{
			me.banner.Show ();
		}
	}
	private InterstitialAd interstitial;

	public static void RequestBannerAd ()
	{
		// Reloads are throttled to half the interstitial delay, 60 seconds with the default 120.
		if (me && configLoaded && me.banner != null && Time.time > (me.lastBannerRefresh + me.interstitialDelay / 2))
		{
			me.lastBannerRefresh = Time.time;
			AdRequest request = new AdRequest.Builder().Build();
			me.banner.LoadAd(request);
		}
	}
	public static void HideBanner ()
	{
		if (configLoaded && me.banner != null)
		{
			me.banner.Hide ();
		}
	}

	public static void RequestInterstitialAd ()
	{
		// The timestamp advances even when the config has not loaded, which still starts a new
		// delay window.
		if (me && Time.time > (me.lastInterstitialShown + me.interstitialDelay))
		{
			me.lastInterstitialShown = Time.time;
			
			if(me!=null)
			{
				// The previous ad is unhooked and destroyed so its events no longer reach these
				// handlers.
				if (me.interstitial != null)
				{
					me.interstitial.AdLoaded -= me.InterstitialAdLoaded;
					me.interstitial.AdClosed -= me.InterstitialAdClosed;
					me.interstitial.AdOpened -= me.InterstitialAdShown;
					me.interstitial.AdLeftApplication -= me.InterstitialAdClicked;
					me.interstitial.Destroy ();
					me.interstitial = null;
				}
				
				if (configLoaded)
				{
					// A Currency value without a comma throws IndexOutOfRangeException here,
					// outside any catch.
					string interId = me.adUnitIdHash [Networks.ADMOB].ToString ().Split (new char[]{','})[1];
					me.interstitial = new InterstitialAd (interId);
					me.interstitial.AdLoaded += me.InterstitialAdLoaded;
					me.interstitial.AdClosed += me.InterstitialAdClosed;
					me.interstitial.AdOpened += me.InterstitialAdShown;
					me.interstitial.AdLeftApplication += me.InterstitialAdClicked;
					// Load the interstitial with the request.
					AdRequest request = new AdRequest.Builder ().Build ();
					me.interstitial.LoadAd (request);
				}
			}
		}
	}
	public static void ShowInterstitialAd ()
	{
		if (configLoaded && me.interstitial != null) {
			me.interstitial.Show ();
		}
	}
	/// <summary>
	/// DontRequireReceiver means a listener without a matching method raises no error.
	/// </summary>
	public void BannerAdLoaded (object sender, EventArgs args)
	{
		
		if(banner!=null)banner.Show();
		Debug.Log ("Banner Ad Loaded");
		if (me.activeListener != null) {
			me.activeListener.SendMessage ("BannerAdLoaded", SendMessageOptions.DontRequireReceiver);
		}
	}
	public void BannerAdClosed (object sender, EventArgs args)
	{
		Debug.Log ("Banner Ad Closed");
	}
	public void BannerAdShown (object sender, EventArgs args)
	{
		Debug.Log ("Banner Ad Shown");
		if (me.activeListener != null) {
			// Opening a banner sends the same BannerAdLoaded message as loading one.
			me.activeListener.SendMessage ("BannerAdLoaded", SendMessageOptions.DontRequireReceiver);
		}
	}
	public void BannerAdClicked (object sender, EventArgs args)
	{
		Debug.Log ("Banner Ad Clicked");	
	}
	
	public  void InterstitialAdLoaded (object sender, EventArgs args)
	{
		Debug.Log ("Interstitial Ad Loaded");
		// The interstitial is shown as soon as it loads, so a successful RequestInterstitialAd
		// ends in display.
		ShowInterstitialAd ();
		if (me.activeListener != null) {
			me.activeListener.SendMessage ("InterstitialAdLoaded", SendMessageOptions.DontRequireReceiver);
		}
	}
	public void InterstitialAdClosed (object sender, EventArgs args)
	{
		Debug.Log ("Interstitial Ad Closed");
	}
	public void InterstitialAdShown (object sender, EventArgs args)
	{
		Debug.Log ("Interstitial Ad Shown");
	}
	public void InterstitialAdClicked (object sender, EventArgs args)
	{
		Debug.Log ("Interstitial Ad Clicked");
	}
}

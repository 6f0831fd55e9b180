// Replacement for the Google Analytics plug-in (GoogleAnalyticsV3): no hit leaves the machine; each
// hit is printed as one line.
using UnityEngine;

public class GoogleAnalyticsV3 {
	public enum DebugMode { ERROR, WARNING, INFO, VERBOSE }

	public static readonly GoogleAnalyticsV3 instance = new GoogleAnalyticsV3 ();
	public string trackingCode;

	public static void Initialize (string androidTrackingCode, string iosTrackingCode, string otherTrackingCode, string productName,
		string bundleIdentifier, string bundleVersion, int dispatchPeriod, float sampleFrequency, DebugMode logLevel,
		bool anonymizeIP, bool dryRun, int sessionTimeout) {
		// Keeps the Android code everywhere; the plug-in picks one per platform.
		instance.trackingCode = androidTrackingCode;
		Debug.Log ("Analytics started: " + productName + " " + bundleVersion + " (" + androidTrackingCode + ")");
	}

	public void LogScreen (string title) { Debug.Log ("Analytics screen: " + title); }
	public void LogEvent (string category, string action, string label, long value) {
		Debug.Log ("Analytics event: " + category + " / " + action + " / " + label + " / " + value);
	}
	public void LogSocial (string network, string action, string target) {
		Debug.Log ("Analytics social: " + network + " / " + action + " / " + target);
	}
}

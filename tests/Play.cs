using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// a fresh start of the player on its own saved preferences, with what it printed
public class Play {
	public readonly List<string> log = new List<string> ();
	public readonly Player player;

	public Play (params string[] prefs) {
		// every Play writes the same file, which is why the assembly turns test parallelization
		// off.
		string path = Path.Combine (Path.GetTempPath (), "trafficcrash-test-prefs.txt");
		File.WriteAllLines (path, prefs);
		Environment.SetEnvironmentVariable ("PLAYERPREFS", path);
		// a new process: the scripts' static fields start over
		foreach (Type type in typeof (AdsManager).Assembly.GetTypes ())
			foreach (FieldInfo f in type.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where (f => !f.IsInitOnly && !f.IsLiteral))
				f.SetValue (null, f.FieldType.IsValueType ? Activator.CreateInstance (f.FieldType) : null);
		// the ad and achievement records are cleared too, so a test sees only what its own run
		// made.
		GoogleMobileAds.Api.BannerView.last = null;
		GoogleMobileAds.Api.InterstitialAd.last = null;
		GooglePlayGames.PlayGamesPlatform.Instance.achievements.Clear ();
		// every line the player prints lands in log, which Logged searches.
		player = new Player (log.Add);
	}

	public Play Do (params string[] commands) {
		foreach (string c in commands) player.Run (c);
		return this;
	}

	// frames run until the condition holds, or for that many seconds of real time (a web request)
	public bool Until (Func<bool> condition, double seconds) {
		// real time, not game time, so a slow web request still gets its full allowance.
		System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew ();
		while (!condition () && watch.Elapsed.TotalSeconds < seconds) player.Frames (0.1f);
		// checked once more so success on the last frame counts; false means the time ran out.
		return condition ();
	}

	public bool Logged (string text) { return log.Any (l => l.Contains (text)); }
	public string Show (string name) { return Player.Describe (Player.Find (name)); }
	public static T Get<T> (string name) where T : Component { return Player.Find (name).GetComponent<T> (); }
}

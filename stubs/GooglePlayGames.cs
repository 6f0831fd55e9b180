// Stand-in for Google Play Games (GooglePlayGames): no Google service is reached. Sign-in succeeds
// for a local player whose photo is a blank placeholder image; achievements are kept in memory and
// printed when their screen is asked for.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace GooglePlayGames {

	public class PlayGamesPlatform {
		public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform ();
		public readonly List<string> achievements = new List<string> ();
		bool authenticated;

		public void Authenticate (Action<bool> callback) {
			authenticated = true;
			Debug.Log ("Google Play: signed in as " + GetUserDisplayName ());
			callback (true);
		}
		public bool IsAuthenticated () { return authenticated; }
		public string GetUserDisplayName () { return "Local Player"; }
		public string GetUserImageUrl () { return new Uri (Path.Combine (AppContext.BaseDirectory, "blank.png")).AbsoluteUri; }

		public void ReportProgress (string achievementId, double progress, Action<bool> callback) {
			// Progress under 100 is dropped; Play Games applies it to incremental achievements.
			bool unlocked = authenticated && progress >= 100.0 && !achievements.Contains (achievementId);
			if (unlocked) {
				achievements.Add (achievementId);
				Debug.Log ("Google Play: achievement unlocked " + achievementId);
			}
			if (callback != null) callback (authenticated);
		}
		public void ShowAchievementsUI () {
			Debug.Log ("Google Play achievements: " + (achievements.Count == 0 ? "none unlocked" : string.Join (", ", achievements)));
		}
	}
}

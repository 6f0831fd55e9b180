using UnityEngine;
using System;
using System.Collections;
using GooglePlayGames;

// the game's wrapper of Google Play Games: sign-in, the player's name and photo, achievements
public class MultiplayerManager : MonoBehaviour {

	public class UserInfo {

		public string displayName;
		public string photoUrl;
	}

	public UserInfo userInfo;

	static MultiplayerManager instance;

	// the scene's controller that is told about the login
	MonoBehaviour listener;

	// one instance is kept across the scenes, the latest caller listens to it
	public static MultiplayerManager GetOrCreateInstance (MonoBehaviour listener) {

		if(instance == null) {

			GameObject go = new GameObject ("MultiplayerManager");
			DontDestroyOnLoad (go);
			instance = go.AddComponent<MultiplayerManager> ();
		}

		instance.listener = listener;
		return instance;
	}

	public bool IsAuthenticated () {

		return PlayGamesPlatform.Instance.IsAuthenticated ();
	}

	// on success the listener gets LoginOk, and can show the name and the photo
	public void Login () {

		PlayGamesPlatform.Instance.Authenticate ((bool success) => {

			if(success) {

				userInfo = new UserInfo { displayName = PlayGamesPlatform.Instance.GetUserDisplayName (), photoUrl = PlayGamesPlatform.Instance.GetUserImageUrl () };

				if(listener != null) {

					listener.SendMessage ("LoginOk", SendMessageOptions.DontRequireReceiver);
				}
			}
		});
	}

	public void ShowAchievements () {

		PlayGamesPlatform.Instance.ShowAchievementsUI ();
	}

	public void CompleteAchievement (string achievementId) {

		PlayGamesPlatform.Instance.ReportProgress (achievementId, 100.0, null);
	}

	public void GetWWWPhoto (string url, Renderer target, Action callback) {

		StartCoroutine (LoadPhoto (url, target, callback));
	}

	IEnumerator LoadPhoto (string url, Renderer target, Action callback) {

		WWW www = new WWW (url);
		yield return www;

		if(www.error == null) {

			target.material.mainTexture = www.texture;
		}

		if(callback != null) {

			callback ();
		}
	}
}

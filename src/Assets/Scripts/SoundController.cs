using UnityEngine;
using System.Collections.Generic;

public class SoundController : MonoBehaviour {

	public AudioSource music;
	public AudioSource[] sounds;

	[HideInInspector]
	public bool isSoundOn;
	bool isMusicOn;

	List<AudioSource> pausedSounds = new List<AudioSource>();

	void Awake () {

		CheckSoundAndMusic ();
	}

	// read the sound and music settings, both are on until the user turns them off
	public void CheckSoundAndMusic () {

		isSoundOn = PlayerPrefs.GetInt ("sound", (int)SoundToggle.On) == (int)SoundToggle.On;
		isMusicOn = PlayerPrefs.GetInt ("music", (int)MusicToggle.On) == (int)MusicToggle.On;
	}

	public void PlayMusic (Music track) {

		if(isMusicOn && !music.isPlaying) {

			music.Play ();
		}
	}

	public void StopMusic () {

		music.Stop ();
	}

	public void PauseMusic (Music track) {

		music.Pause ();
	}

	public void PlaySFX (SoundFX sound) {

		PlaySFX (sound, 1f, false, false);
	}

	// a one shot sound is not started again while it is still playing
	public void PlaySFX (SoundFX sound, float volume, bool loop, bool oneShot) {

		AudioSource source = sounds[(int)sound];

		if(!isSoundOn || (oneShot && source.isPlaying)) {

			return;
		}

		source.volume = volume;
		source.loop = loop;
		source.Play ();
	}

	// remember the playing sounds so that they can go on after the pause
	public void PauseAll () {

		foreach(AudioSource source in sounds) {

			if(source.isPlaying) {

				source.Pause ();
				pausedSounds.Add (source);
			}
		}
	}

	public void ContinueAll () {

		AudioListener.pause = false;

		foreach(AudioSource source in pausedSounds) {

			source.Play ();
		}
		pausedSounds.Clear ();
	}

	public void StopAllSFX () {

		foreach(AudioSource source in sounds) {

			source.Stop ();
		}
		pausedSounds.Clear ();
	}
}

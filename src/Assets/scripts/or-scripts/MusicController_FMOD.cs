/*
 * Plays one of two songs plus an optional ambience through FMOD, and lets other code swap either
 * track and later return to the defaults captured at start. Start picks the song and starts the
 * ambience. Update starts the song on the first frame that playMusic is true.
 */
using UnityEngine;

public class MusicController_FMOD : MonoBehaviour {
	
	public string song1ID;
	public string song2ID;
	public string ambienceID;
	private string currentSong;
	
	private FMOD.Studio.EventInstance music;
	private FMOD.Studio.EventInstance ambience;
	private FMOD_StudioSystem soundSystem;
	private string defaultMusicID;
	private string defaultAmbienceID;
	
	private bool musicPlaying = false;
	
	public bool playMusic = true;
	
	
	void Start() {
		if (soundSystem == null) {
			GameObject fmodControl = GameObject.Find("FMOD_StudioSystem");
			soundSystem = fmodControl.GetComponent<FMOD_StudioSystem>();
		}
		// Range(0,2) on ints returns 0 or 1 with even odds. When song2ID is empty, both results
		// give song1ID.
		int rand = Random.Range(0,2);
		if (rand==0) {
			currentSong = song1ID;
		} else {
			if (song2ID != string.Empty) {
				currentSong = song2ID;
			} else {
				currentSong = song1ID;
			}
		}
		defaultMusicID = currentSong;
		
		if (ambienceID != string.Empty) {
			ambience = soundSystem.GetEvent(ambienceID);
			ambience.start();
			defaultAmbienceID = ambienceID;
		}
	}
	
	void Update() {
		if (!musicPlaying) {
			if (playMusic) {
				musicPlaying = true;
				
				music = soundSystem.GetEvent(currentSong);
				music.start();
			}
		}
	}
	
	public void ChangeAmbience(string ambID) {
		// Calls are ignored until a track has been started, so a scene without ambience can't be
		// given one here.
		if (ambID != string.Empty && ambience != null) {
			ambience.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
			ambience = soundSystem.GetEvent(ambID);
			ambience.start();
		}
	}
	
	public void ChangeMusic(string musID) {
		if (musID != string.Empty && music != null) {
			music.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
			music = soundSystem.GetEvent(musID);
			music.start();
		}
	}
	
	public void PlayDefaultAmbience() {
		ChangeAmbience(defaultAmbienceID);
	}
	
	public void PlayDefaultMusic() {
		ChangeMusic(defaultMusicID);
	}
}

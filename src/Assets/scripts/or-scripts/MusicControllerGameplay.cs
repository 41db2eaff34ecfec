/*
 * Plays gameplay music and ambience chosen by the current level type, and swaps to one-off event
 * music for death, end of level or end of raid. Nothing starts until Initialize finds the
 * FMOD_StudioSystem and the LevelManager on GameControl. After that, FixedUpdate retries each
 * track for as long as its ID is still empty. Each ID is read from the LevelAttributes on the
 * prefab at Resources/LevelTypes/<level type>, with Level_Security used when no type is set.
 */
using UnityEngine;

public class MusicControllerGameplay : MonoBehaviour {
	
	private FMOD.Studio.EventInstance music;
	private FMOD.Studio.EventInstance eventMusic;
	private FMOD.Studio.EventInstance ambience;
	private FMOD_StudioSystem soundSystem;
	public string endLevelMusicID = string.Empty;
	public string endRaidMusicID = string.Empty;
	public string deathMusicID = string.Empty;
	public float fadeSpeed = 1.0f;
	string ambienceID = string.Empty;
	string musicID = string.Empty;
	
	private LevelManager levelManager;
	
	bool isInitialized = false;
	
	void Start() {
		
	}

	public void Initialize() {
		if (soundSystem == null) {
			GameObject fmodControl = GameObject.Find("FMOD_StudioSystem");
			soundSystem = fmodControl.GetComponent<FMOD_StudioSystem>();
		}
		
		GameObject gameControl = GameObject.Find("GameControl");		
		levelManager = gameControl.GetComponent<LevelManager>();
		
		isInitialized = true;
	}
	
	void FixedUpdate() {
		//we keep checking because the room isn't ready sometimes =(
		if (isInitialized) {
			// musicID takes the prefab's value even when that value is empty, so a level with no
			// music is looked up again on every fixed step.
			if (musicID == string.Empty) {
				StartMusicForCurrentLevel();
			}
			if (ambienceID == string.Empty) {
				StartAmbienceForCurrentLevel();
			}
		}
	}
	
	void StartMusicForCurrentLevel() {
		string currLvlType = levelManager.currentLevelType;
		if (currLvlType == null || currLvlType == string.Empty) {
			// With this fallback, the check on the next line always passes.
			currLvlType = "Level_Security";
		}
		if (currLvlType != string.Empty && currLvlType != null) {
			GameObject lvlResource = Resources.Load("LevelTypes/"+currLvlType) as GameObject;
			LevelAttributes levelAttribs = lvlResource.GetComponent<LevelAttributes>();
			musicID = levelAttribs.musicID;
			if (musicID != string.Empty) {
				music = soundSystem.GetEvent(musicID);
				music.start();
			}
		}
	}
	
	void StartAmbienceForCurrentLevel() {
		string currLvlType = levelManager.currentLevelType;
		if (currLvlType == null || currLvlType == string.Empty) {
			currLvlType = "Level_Security";
		}
		if (currLvlType != string.Empty && currLvlType != null) {
			GameObject lvlResource = Resources.Load("LevelTypes/"+currLvlType) as GameObject;
			LevelAttributes levelAttribs = lvlResource.GetComponent<LevelAttributes>();
			ambienceID = levelAttribs.ambienceID;
			if (ambienceID != string.Empty) {
				ambience = soundSystem.GetEvent(ambienceID);
				ambience.start();
			}
		}
	}
	
	void StartEventMusic(string eventMusicID) {
		// Any earlier event track is stopped first so that only one plays. The level music is then
		// muted and stopped at once, while the ambience keeps playing.
		if (eventMusic != null) {
			eventMusic.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
		}
		eventMusic = soundSystem.GetEvent(eventMusicID);
		eventMusic.start();
		if (music != null) {
			music.setVolume(0);
			music.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
		}
	}
	
	public void StartDeathEventMusic() {
		StartEventMusic(deathMusicID);
	}
	
	public void StartEndLevelEventMusic() {
		StartEventMusic(endLevelMusicID);
	}
	
	public void StartEndRaidEventMusic() {
		StartEventMusic(endRaidMusicID);
	}
}

/*
 * Loads a named scene, either after a short real-time delay through OnChangeLevel or at once
 * through SetAndChangeLevel, and may first play a click sound through the AudioController on the
 * AudioControl object. CheckIfBunkerSimVisited can redirect the target to MainMenu before a change
 * is triggered.
 */
using UnityEngine;
using System.Collections;

public class ChangeLevel : MonoBehaviour {
	public string sceneName;
	public bool isStarted = false;
	public float delayBeforeSceneChange = 0.1f;
	public string audioClickID = string.Empty;

	void Start() {}
	
	void Update() {}
	
	public void OnChangeLevel() {
		if (!isStarted) {
			// This flag is set before the delay starts, so repeated calls are ignored, and nothing
			// here resets it.
			isStarted = true;
			if (audioClickID != string.Empty) {
				PlayClickSound();
			}
			StartCoroutine(DelayBeforeChangeLevel());
		}
	}
	
	public void SetSceneName(string s) {
		sceneName = s;
	}
	public void SetAndChangeLevel(string s) {
		if (audioClickID != string.Empty) {
			PlayClickSound();
		}
		sceneName = s;
		
		LoadNextScene();
	}
	
	IEnumerator DelayBeforeChangeLevel() {
		//in real time, so that a paused game changes level too
		float changeTime = Time.unscaledTime + delayBeforeSceneChange;
		while (Time.unscaledTime < changeTime) yield return null;
		LoadNextScene();
	}
	
	void PlayClickSound() {
		GameObject audioCtrlGo = GameObject.Find("AudioControl");
		if (audioCtrlGo!=null) {
			AudioController audioController = audioCtrlGo.GetComponent<AudioController>();
			audioController.PlayOneShot2D(audioClickID);
		}
	}
	
	void LoadNextScene() {
		// Time scale carries over a scene load, so a game paused at 0 would otherwise load frozen.
		Time.timeScale = 1.0f;
		Application.LoadLevel(sceneName);
	}
	
	public void CheckIfBunkerSimVisited() {
		GameObject gameControl = GameObject.Find("GameControl");
		SimSaveLoad simSaveScript = gameControl.GetComponent<SimSaveLoad>();
		if (simSaveScript.GetHasSeenBunker() == 0) {
			SetSceneName("MainMenu");
		}
		
	}
}

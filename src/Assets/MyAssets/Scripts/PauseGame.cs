using UnityEngine;

// On "GameControl": starts the floor's objects once the floor is built, and pauses and resumes them (Escape),
// through the PausableObject on each of them.
public class PauseGame : MonoBehaviour {

	public Transform pauseMenu;

	private bool isPaused;
	private bool isPauseMenuDisabled;
	private bool isInitialized;

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape) && isInitialized && !isPauseMenuDisabled) {
			isPaused = !isPaused;
			Time.timeScale = isPaused ? 0 : 1;
			pauseMenu.gameObject.SetActive(isPaused);
			Screen.lockCursor = !isPaused;
			Screen.showCursor = isPaused;
			PauseObjectsOnly(isPaused);
		}
	}

	//The floor is built: every pausable object starts, and the loading panel goes
	public void InitializedObjects() {
		foreach (Object o in FindObjectsOfType(typeof(PausableObject))) {
			((PausableObject)o).SetInitialize();
		}
		GameObject loadingPanel = GameObject.Find("LoadingPanel");
		if (loadingPanel != null) {
			loadingPanel.SetActive(false);
		}
		isInitialized = true;
	}

	public void PauseObjectsOnly(bool b) {
		foreach (Object o in FindObjectsOfType(typeof(PausableObject))) {
			((PausableObject)o).SetPaused(b);
		}
	}

	//The menu goes for good (the floor ends, or its exit button is pressed): time runs again, the objects stay paused
	public void DisablePauseMenu() {
		isPauseMenuDisabled = true;
		pauseMenu.gameObject.SetActive(false);
		Time.timeScale = 1;
	}
}

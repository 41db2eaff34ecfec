using UnityEngine;

// On "GameControl" in the gameplay scene: the floor of the building being raided, from the run that SaveGameManager keeps.
public class LevelManager : MonoBehaviour {

	public string currentLevelType;		// the LevelTypes prefab this floor was built from, set by MapGeneration

	private int currentLevel;
	private int totalLevels;

	void Awake () {
		SaveGameManager saveGameManager = GetComponent<SaveGameManager>();
		currentLevel = saveGameManager.GetCurrentBuildingCurrentFloor();
		totalLevels = saveGameManager.GetCurrentBuildingTotalFloors();
	}

	public void ChangeLevel(int i) {
		currentLevel += i;
	}

	public void SetLevel(int i) {
		currentLevel = i;
	}

	public int GetCurrentLevel() {
		return currentLevel;
	}

	public int GetTotalLevels() {
		return totalLevels;
	}
}

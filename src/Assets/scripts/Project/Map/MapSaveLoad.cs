/*
 * Saves and loads a 3x5 grid of building spawn slots through PlayerPrefs. On Start it takes the
 * new-game path if the inspector cheat is set or the one-shot "IsNewGameMap" flag equals 1:
 * BuildingManager creates fresh buildings and they are saved at once. Otherwise each stored slot
 * is rebuilt through BuildingManager, and locks are applied after all slots are loaded. Each slot
 * uses four keys built from its row and index.
 */
using UnityEngine;

public class MapSaveLoad : MonoBehaviour {

	public bool cheatResetSaveGame;

	private BuildingManager buildingManager;

	void Start(){

		buildingManager = gameObject.GetComponent<BuildingManager>();

		bool resetSaveGame = cheatResetSaveGame;

		if (PlayerPrefs.GetInt("IsNewGameMap") == 1){

			resetSaveGame = true;
			// Clears the one-shot flag so the next visit loads rather than resets.
			PlayerPrefs.SetInt("IsNewGameMap", 0);
		}


		// Check if new save game
		if (resetSaveGame){

			buildingManager.NewGame();
			SaveGame();

		}else{
			LoadGame();
		}
	}

	void Update(){

	}


	public void SaveGame(){
		SaveBuildings();
	}

	private void SaveBuildings(){

		for (int row = 0; row < 3; row++){

			Transform[] spawnPoints = new Transform[5];

			if (row == 0){
				// The row arrays replace the placeholder and must each hold at least 5 spawn
				// points.
				spawnPoints = buildingManager.row1SpawnPoints;
			}else if (row == 1){
				spawnPoints = buildingManager.row2SpawnPoints;
			}else if (row == 2){
				spawnPoints = buildingManager.row3SpawnPoints;
			}

			for (int index = 0; index < 5; index++){

				string spawnType = string.Empty;
				Vector2 offset = Vector2.zero;
				int status = 0; // 0 = locked, 1 = unlocked/incomplete, 3 = complete

				// A slot still named "Spawn Point" holds no building; it is saved as "None" with
				// status 0 and a zero offset.
				if (spawnPoints[index].name == "Spawn Point"){

					spawnType = "None";

				}else{

					string typeString = spawnPoints[index].name;
					// Strips Unity's instance suffix so the saved value is the building type name.
					spawnType = typeString.Replace("(Clone)", string.Empty);

					BuildingInfo bi = spawnPoints[index].GetComponent<BuildingInfo>();
					offset = bi.GetOffset();
				
					// Completion is checked first, so a completed building is saved as 3 even if
					// it is also active.
					if (bi.GetIsCompleted()){

						status = 3;

					}else if (bi.GetIsActive()){

						status = 1;

					}
				}

				// Keys look like "Row1Index4", "StatusRow1Index4", "XOffsetRow1Index4" and
				// "YOffsetRow1Index4" for row 1, index 4.
				PlayerPrefs.SetString("Row" + row + "Index" + index, spawnType);
				PlayerPrefs.SetInt("StatusRow" + row + "Index" + index, status);
				PlayerPrefs.SetFloat("XOffsetRow" + row + "Index" + index, offset.x);
				PlayerPrefs.SetFloat("YOffsetRow" + row + "Index" + index, offset.y);
			}
		}

		PlayerPrefs.Save();
	}

	public void LoadGame(){

		LoadBuildings();

		buildingManager.SetLockedBuildings();
	}

	private void LoadBuildings(){

		for (int row = 0; row < 3; row++){

			for (int index = 0; index < 5; index++){

				string spawnType = PlayerPrefs.GetString("Row" + row + "Index" + index);

				if (spawnType != "None"){

					Vector2 offset = Vector2.zero;
					offset.x = PlayerPrefs.GetFloat("XOffsetRow" + row + "Index" + index);
					offset.y = PlayerPrefs.GetFloat("YOffsetRow" + row + "Index" + index);

					int status = PlayerPrefs.GetInt("StatusRow" + row + "Index" + index);

					buildingManager.LoadBuilding(row, index, spawnType, offset, status);
				}
			}
		}
	}

	public void SetBuildingToAttack(string buildingType, int floors, int spawnRow, int spawnIndex){

		string newBuildingType = buildingType.Replace("(Clone)", string.Empty);
		PlayerPrefs.SetString("currentBuildingType", newBuildingType);
		PlayerPrefs.SetInt("currentBuildingTotalFloors", floors);
		PlayerPrefs.SetInt("currentBuildingCurrentFloor", 0);
		// The caller's row is 1-based while the save keys are 0-based, so a spawnRow of 2 is
		// stored as 1.
		PlayerPrefs.SetInt("currentBuildingSpawnRow", spawnRow - 1);
		PlayerPrefs.SetInt("currentBuildingSpawnIndex", spawnIndex);
		PlayerPrefs.SetInt("isCurrentlyRunning", 1);
		PlayerPrefs.SetInt("hasStartedNewRun", 1);

		// SaveBuildings ends with PlayerPrefs.Save, which also writes the run keys set above to
		// disk.
		SaveGame();
	}

}

using UnityEngine;

/*
 * On "GameControl": keeps the run in progress on PlayerPrefs, as SimSaveLoad.SetBunkerToRun and MapSaveLoad.SetBuildingToAttack
 * began it: the building, its floor count, the current floor (0-based) and that floor's level type.
 */
public class SaveGameManager : MonoBehaviour
{
	//A new game: the map is laid out anew, and the bunker scene starts a new bunker
	public void NewGamePrefs()
	{
		PlayerPrefs.SetInt("IsNewGameMap", 1);
		PlayerPrefs.SetInt("IsNewGame", 1);
		PlayerPrefs.SetInt("isCurrentlyRunning", 0);
		PlayerPrefs.Save();
	}

	//The floor is left through its exit: the next floor is the current one
	public void LevelComplete()
	{
		SetCurrentBuildingCurrentFloor(GetCurrentBuildingCurrentFloor() + 1);
	}

	//The last floor is cleared: the map (or the city map, whose buildings have a row) shows the building completed, and the run is over
	public void SetCurrentBuildingAsComplete()
	{
		int index = PlayerPrefs.GetInt("currentBuildingSpawnIndex");
		if (PlayerPrefs.HasKey("currentBuildingSpawnRow"))
		{
			PlayerPrefs.SetInt("StatusRow" + PlayerPrefs.GetInt("currentBuildingSpawnRow") + "Index" + index, 3);
		}
		else
		{
			PlayerPrefs.SetString("MapBunkersCompleted", PlayerPrefs.GetString("MapBunkersCompleted", ",") + index + ",");
		}
		PlayerPrefs.SetInt("isCurrentlyRunning", 0);
		PlayerPrefs.Save();
	}

	public int GetCurrentBuildingTotalFloors()
	{
		return PlayerPrefs.GetInt("currentBuildingTotalFloors");
	}

	public int GetCurrentBuildingCurrentFloor()
	{
		return PlayerPrefs.GetInt("currentBuildingCurrentFloor");
	}

	public void SetCurrentBuildingCurrentFloor(int i)
	{
		PlayerPrefs.SetInt("currentBuildingCurrentFloor", i);
		PlayerPrefs.Save();
	}

	//The LevelTypes prefab name of the current floor, such as "Level_Offices"; empty when no bunker was chosen
	public string GetCurrentBuildingCurrentFloorType()
	{
		return PlayerPrefs.GetString("currentBuildingFloorType" + GetCurrentBuildingCurrentFloor());
	}
}

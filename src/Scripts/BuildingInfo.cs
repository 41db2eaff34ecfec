/*
 * Holds the data for one city-map building: its type, corporation, floor count, the rows it may
 * occupy and its runtime state. BuildingManager reads rowsAvailable, corporation and buildingType
 * from the prefabs. On each spawned copy it then records the random position offset, the row and
 * slot, and the active and completed flags. Marking a building completed also refreshes the
 * sibling BuildingSelected visuals.
 */
using UnityEngine;

public class BuildingInfo : MonoBehaviour {

    public string buildingName;
    public int numberOfFloors = 2;
    public enum BuildingType { None, CorporateOps,  HQ, Manufacturing, Marketing, Medical, PrivateSecurity };
    public enum Corporation { Any, Fero, Kibo, Palette, Resolve, Sargasso, Addering, Pylon }; 
    public int[] tilesetIndexes;
    public bool isActive = true;
    bool isCompleted = false;
    int spawnRow;
    int spawnIndex;
    public Transform[] levelTypes; //	use the Prefab template to include
    public int [] rowsAvailable;
    Vector2 offset;
    /// <summary>
    /// Cached in Awake, which runs during Instantiate, so it is ready even when the spawner marks a
    /// building completed straight after creating it.
    /// </summary>
    BuildingSelected bSelected;

    public BuildingType buildingType; //	this is used for HQ or Manufacturing
    public Corporation corporation;   //	indicator

	// Use this for initialization
	void Awake () {
        bSelected = gameObject.GetComponent<BuildingSelected>();
	}
	
	void Start () {
	
	}

    void Update()
    {

    }

    public void SetOffset(Vector2 v)
    {
        offset = v;
    }

    public Vector2 GetOffset()
    {
        return offset;
    }

    public string GetBuildingType()
    {
        return buildingType.ToString();
    }

    public int GetNumberOfFloors()
    {
        return numberOfFloors;
    }

    public int[] GetTilesetIndexes()
    {
        return tilesetIndexes;
    }

    public Transform[] GetLevelTypes()
    {
        return levelTypes;
    }

    public bool GetIsCompleted()
    {
        return isCompleted;
    }

    public void SetIsCompleted(bool b)
    {
        isCompleted = b;
        // Completion refreshes the sprite colour at once through BuildingSelected; SetIsActive
        // changes only the flag.
        bSelected.UpdateBuildingStatus();
    }

    public bool GetIsActive()
    {
        return isActive;
    }

    public void SetIsActive(bool b)
    {
        isActive = b;
    }

    public void SetSpawnRow(int i)
    {
        spawnRow = i;
    }

    public int GetSpawnRow()
    {
        return spawnRow;
    }

    public void SetSpawnIndex(int i)
    {
        spawnIndex = i;
    }

    public int GetSpawnIndex()
    {
        return spawnIndex;
    }

    public string GetBuildingName()
    {
        return buildingName;
    }

    public int GetFloors()
    {
        return numberOfFloors;
    }
}

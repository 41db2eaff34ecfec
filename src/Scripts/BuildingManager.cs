/*
 * Generates and restores the three-row city map. NewGame loads every building prefab, drops those
 * tied to another corporation and splits the rest by the rows each allows. PopulateRow then picks
 * two or three buildings per row, and SpawnBuilding places each at a jittered spawn point and
 * writes the new building back into that row's array slot. SetLockedBuildings later reads those
 * row arrays to unlock row 2 once row 1 is fully completed, and row 3 once row 2 is. LoadBuilding
 * re-creates a single building from a saved name, row, slot, offset and status.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildingManager : MonoBehaviour {

    public enum Corporation { Any, Fero, Kibo, Palette, Resolve, Sargasso, Addering, Pylon };

    public Corporation corporation;
    /// <summary>
    /// Each row array starts out holding spawn-point transforms and is overwritten slot by slot
    /// with the spawned buildings, so the row checks find a BuildingInfo only in filled slots.
    /// </summary>
    public Transform[] row1SpawnPoints;
    public Transform[] row2SpawnPoints;
    public Transform[] row3SpawnPoints;
    /// <summary>
    /// Together with minBuildingsPerRow, bounds the per-row count inclusively; PopulateRow places
    /// buildings only for counts of 2 or 3.
    /// </summary>
    public int maxBuildingsPerRow = 3;
    public int minBuildingsPerRow = 2;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void NewGame()
    {
        GenerateNewCity();
    }

    private void GenerateNewCity()
    {
        // load the prefabs
        Object[] buildings;
        // Every Transform-typed asset under Resources/Buildings is loaded, and each must carry a
        // BuildingInfo because the filter below dereferences it.
        buildings = Resources.LoadAll("Buildings/", typeof(Transform));

        //	store them as an on the fly list
        List<Transform> buildingList = new List<Transform>();

        //	loop through and add
        for (int i = 0; i < buildings.Length; i++)
        {
            buildingList.Add(buildings[i] as Transform);
        }

        //	remove buildings that do not belong to the appropriate corporation
        for ( int i = 0; i < buildingList.Count; i++ )
        {
            BuildingInfo bInfo = buildingList[i].GetComponent<BuildingInfo>();

            // The two Corporation enums are separate types, so they are compared by name. "Any"
            // prefabs survive for every corporation, while for example a Kibo building is dropped
            // when this manager is set to Fero.
            if (bInfo.corporation.ToString() != "Any" && bInfo.corporation.ToString() != corporation.ToString() )
            {
                buildingList.RemoveAt(i);
                // Step back so the element that RemoveAt shifted into slot i is not skipped.
                i--;
            }
        }

        // create the lists
        List<Transform> row1 = FilterForRow(1, buildingList);
        // A prefab that lists several rows lands in several lists.
        List<Transform> row2 = FilterForRow(2, buildingList);
        List<Transform> row3 = FilterForRow(3, buildingList);
     
        //	populate the rows
        PopulateRow(1, row1);
        PopulateRow(2, row2);
        PopulateRow(3, row3, true); // require row3 to spawn at least 1 HQ
    }

    private void PopulateRow(int rowNumber, List<Transform> buildings, bool requiresHQ = false)
    {
        // The int form of Random.Range excludes its upper bound, hence the +1; with the defaults
        // the count is 2 or 3.
        int r = Random.Range(minBuildingsPerRow, maxBuildingsPerRow + 1);
        List<Transform> buildingsToSpawn = new List<Transform>();

        if (requiresHQ)
        {
            //	if there isn't a corp HQ in the list, make one placed at random index

            List<Transform> hqs = FilterForHQs(buildings);

            // One HQ is chosen and every HQ is then removed from the pool, so the row gets a
            // single HQ. The list must hold at least one HQ, or the indexing throws.
            int u = Random.Range(0, hqs.Count);
            buildingsToSpawn.Add(hqs[u]);
            buildings = RemoveHQs(buildings);
        }

        // Starting from the current count makes the HQ count toward r. Picks are made with
        // replacement, so the same prefab can appear twice in a row.
        for (int i = buildingsToSpawn.Count; i < r; i++)
        {
            int index = Random.Range(0, buildings.Count);
            buildingsToSpawn.Add(buildings[index]);
        }

        // Status 0 spawns a building inactive and 1 spawns it active; only row 1 starts playable,
        // and SetLockedBuildings opens the later rows. A zero offset below makes SpawnBuilding
        // roll a fresh jitter.
        int buildingStatus = 0;

        if (rowNumber == 1)
        {
            buildingStatus = 1; //	start row 1 as active
        }

        Vector2 offset = Vector2.zero;

        // Two buildings take slots 1 and 3, and three take slots 0, 2 and 4; any other count
        // spawns nothing.
        if (r == 2)
        {
            SpawnBuilding(rowNumber, 1, buildingsToSpawn[0], "new", offset, buildingStatus); //	status = new
            SpawnBuilding(rowNumber, 3, buildingsToSpawn[1], "new", offset, buildingStatus);
        }
        else if (r == 3)
        {
            SpawnBuilding(rowNumber, 0, buildingsToSpawn[0], "new", offset, buildingStatus);
            SpawnBuilding(rowNumber, 2, buildingsToSpawn[1], "new", offset, buildingStatus);
            SpawnBuilding(rowNumber, 4, buildingsToSpawn[2], "new", offset, buildingStatus);
        }
    }

    private List<Transform> FilterForHQs(List<Transform> buildings)
    {
        List<Transform> hqs = new List<Transform>();

        for (int i = 0; i < buildings.Count; i++)
        {
            BuildingInfo bInfo = buildings[i].GetComponent<BuildingInfo>();

            if (bInfo.buildingType.ToString() == "HQ")
            {
                hqs.Add(buildings[i]);
            }
        }

        return hqs;
    }

    private List<Transform> RemoveHQs(List<Transform> buildings)
    {
        List<Transform> newList = new List<Transform>();

        for (int i = 0; i < buildings.Count; i++)
        {
            BuildingInfo bInfo = buildings[i].GetComponent<BuildingInfo>();

            if (bInfo.buildingType.ToString() != "HQ")
            {
                newList.Add(buildings[i]);
            }
        }

        return newList;
    }

    private List<Transform> FilterForRow(int row, List<Transform> buildings)
    {
        List<Transform> newList = new List<Transform>();

        for (int i = 0; i < buildings.Count; i++)
        {
            bool isAvailable = false;
            BuildingInfo bInfo = buildings[i].GetComponent<BuildingInfo>();

            for (int j = 0; j < bInfo.rowsAvailable.Length; j++)
            {
                if (bInfo.rowsAvailable[j] == row)
                {
                    isAvailable = true;
                }
            }

            if (isAvailable)
            {
                newList.Add(buildings[i]);
            }
        }

        return newList;
    }

    public void LoadBuilding(int row, int index, string buildingName, Vector2 offset, int buildingStatus)
    {
        GameObject bObj = Resources.Load("Buildings/" + buildingName) as GameObject;
        Transform b = bObj.transform;

        // The saved row is zero-based while SpawnBuilding uses 1 to 3, hence row + 1. Passing the
        // saved offset puts the building back where it was, unless that offset is zero.
        SpawnBuilding(row + 1, index, b, string.Empty, offset, buildingStatus);
    }

    private void SpawnBuilding(int rowNumber, int index, Transform b, string status, Vector2 offset, int buildingStatus )
    {
        Transform[] spawnPoints = new Transform[5]; //	5 spawn points is the max

        if (rowNumber == 1)
        {
            spawnPoints = row1SpawnPoints;
        }
        else if (rowNumber == 2)
        {
            spawnPoints = row2SpawnPoints;
        }
        else if (rowNumber == 3)
        {
            spawnPoints = row3SpawnPoints;
        }

        // The jitter has an x magnitude of 0.05 to 0.15 and a y magnitude of 0 to 0.08, each with
        // a coin-flip sign; for example x = 0.1 with r = 30 becomes -0.1.
        if (offset == Vector2.zero)
        {
            //	little bit of random offset 
            float x = Random.Range(0.05f, 0.15f);
            int r = Random.Range(0, 100);
            if (r < 50)
            {
                x = -x;
            }

            float y = Random.Range(0.0f, 0.08f);
            r = Random.Range(0, 100);
            if (r < 50)
            {
                y = -y;
            }

            offset = new Vector2(x, y);
        }

        Vector3 spawnPos = spawnPoints[index].transform.position;
        spawnPos = new Vector3(spawnPos.x + offset.x, spawnPos.y + offset.y, spawnPos.z);

        //	spawn it
        Transform building = Instantiate(b, spawnPos, Quaternion.identity) as Transform;
        BuildingInfo bInfo = building.GetComponent<BuildingInfo>();
        bInfo.SetOffset(offset);

        //	set the row based on the incoming index
        if (rowNumber == 1)
        {
            // From here on the slot refers to the building rather than the spawn point, so
            // spawning into it again would start from this building's position.
            row1SpawnPoints[index] = building;
        }
        else if (rowNumber == 2)
        {
            row2SpawnPoints[index] = building;
        }
        else if (rowNumber == 3)
        {
            row3SpawnPoints[index] = building;
        }

        bInfo.SetSpawnRow(rowNumber);
        bInfo.SetSpawnIndex(index);

        // Status codes: 0 is inactive, 1 and 2 are active, and 3 is inactive and completed. Any
        // other value keeps the prefab's own isActive.
        if (buildingStatus == 0)
        {
            bInfo.SetIsActive(false);
        }
        else if (buildingStatus == 1)
        {
            bInfo.SetIsActive(true);
        }
        else if (buildingStatus == 2) //	needs work
        {
            bInfo.SetIsActive(true);
        }
        else if (buildingStatus == 3)
        {
            bInfo.SetIsActive(false);
            bInfo.SetIsCompleted(true);
        }
    }

    private void SetBuildingActive(bool b)
    {

    }

    private void SetBuildingCompleted(bool b)
    {
        Debug.Log("SetBuildingCompleted");
    }

    /// <summary>
    /// Acts only while row 3 is still locked. If row 2 is also locked, it opens once every building
    /// in row 1 is completed; otherwise row 3 opens once all of row 2 is completed.
    /// </summary>
    public void SetLockedBuildings() //	main method for determining whether a row will be available or not
    {
        if (IsRowLocked(row3SpawnPoints))
        {
            if (IsRowLocked(row2SpawnPoints))
            {
                if (IsRowCompleted(row1SpawnPoints))
                {
                    UnlockRow(row2SpawnPoints);
                }
            }
            else
            {
                if (IsRowCompleted(row2SpawnPoints))
                {
                    UnlockRow(row3SpawnPoints);
                }
            }
        }
    }

    private bool IsRowLocked(Transform[] row)
    {
        // A row is locked when none of its buildings is active or completed; slots still holding a
        // spawn point have no BuildingInfo and are skipped.
        bool isLocked = true;

        for (int i = 0; i < row.Length; i++)
        {
            BuildingInfo bInfo = row[i].GetComponent<BuildingInfo>();

            if (bInfo != null) //	support for rows with <5 buildings
            {
                if (bInfo.GetIsActive() || bInfo.GetIsCompleted())
                {
                    isLocked = false;
                }
            }
        }

        return isLocked;
    }

    private bool IsRowCompleted(Transform[] row)
    {
        bool isComplete = false;
        int buildings = 0;
        int buildingsComplete = 0;

        for (int i = 0; i < row.Length; i++)
        {
            BuildingInfo bInfo = row[i].GetComponent<BuildingInfo>();

            if (bInfo != null) //	support for rows with <5 buildings
            {
                buildings += 1;

                if (bInfo.GetIsCompleted())
                {
                    buildingsComplete++;
                }
            }
        }

        // At least one building is required and all must be completed: 3 buildings with 2
        // completed gives false, and a row of bare spawn points also gives false.
        if ( buildingsComplete > 0 && buildingsComplete == buildings )
        {
            isComplete = true;
        }

        return isComplete;
    }

    /// <summary>
    /// Sets only isActive; the completed flags and the sprite colours are left as they are.
    /// </summary>
    private void UnlockRow(Transform[] row)
    {
        for (int i = 0; i < row.Length; i++)
        {
            BuildingInfo bInfo = row[i].GetComponent<BuildingInfo>();

            if (bInfo != null)
            {
                bInfo.SetIsActive(true);
            }
        }
    }

}

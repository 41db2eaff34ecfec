/*
 * Places door prefabs into gaps on one floor of a 3D cell grid. BuildDoors picks the prefab pair
 * for the current floor type, then visits each cell flagged in the given 2D grid that equals 1 at
 * floorHeight. PlaceDoor measures the run of 1-cells along x, or else along z, and for runs of 2
 * or 3 instantiates a door of that width at the run's centre. It does so only if no collider sits
 * at the cell and CheckNeighbouringSpace passes. map3d, worldX, worldZ and floorHeight must be set
 * beforehand; elevator doors are placed separately.
 */
using UnityEngine;

public class DoorPlacement : MonoBehaviour {

    public Transform securityWidth2Door;
    public Transform securityWidth3Door;

    public Transform medicalWidth2Door;
    public Transform medicalWidth3Door;

    public Transform officesWidth2Door;
    public Transform officesWidth3Door;

    public Transform researchWidth2Door;
    public Transform researchWidth3Door;

    /// <summary>
    /// Chosen by SetDoorType from the per-floor-type prefabs above.
    /// </summary>
    private Transform doorPrefab2Width;
    private Transform doorPrefab3Width;
    public Transform elevatorDoor;
    /// <summary>
    /// Sized worldX by worldZ; like the dc grid, its second index is the world z coordinate.
    /// </summary>
    private byte[,] doorContainer;
    private byte[,,] map3d;
    private int worldX;
    private int worldY;
    private int worldZ;
    /// <summary>
    /// The y index of map3d that every door check reads.
    /// </summary>
    private int floorHeight;
    /// <summary>
    /// Sets the width-check window (x - maxDoorWidth to x + maxDoorWidth) and caps accepted widths,
    /// but doors are placed only for widths 2 and 3.
    /// </summary>
    public int maxDoorWidth = 3;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Prefabs must be chosen before PlaceDoor instantiates them, and dc must be at least worldX by
    /// worldZ.
    /// </summary>
    void BuildDoors(byte[,] dc)
    {
        SetDoorType();

        FillDoorContainer();

        CheckForValidDoorways(dc);
    }

    void SetDoorType()
    {
        // Throws if no object named GameControl exists or if it has no SaveGameManager.
        GameObject GC = GameObject.Find("GameControl");
        SaveGameManager SGM = GC.GetComponent<SaveGameManager>();
        string floorType = SGM.GetCurrentBuildingCurrentFloorType();

        switch (floorType)
        {
            case "Level_Medical":
                doorPrefab2Width = medicalWidth2Door;
                doorPrefab3Width = medicalWidth3Door;
                break;
            case "Level_Security":
                doorPrefab2Width = securityWidth2Door;
                doorPrefab3Width = securityWidth3Door;
                break;
            case "Level_Offices":
                doorPrefab2Width = officesWidth2Door;
                doorPrefab3Width = officesWidth3Door;
                break;
            case "Level_Research":
                doorPrefab2Width = researchWidth2Door;
                doorPrefab3Width = researchWidth3Door;
                break;
        }

        // An unmatched floor type, or a matched type whose width-2 prefab is unassigned, falls
        // back to the offices pair; only the width-2 field is tested.
        if (doorPrefab2Width == null)
        {
            doorPrefab2Width = officesWidth2Door;
            doorPrefab3Width = officesWidth3Door;
        }
    }

    /// <summary>
    /// Only the last location's door gets LockExit; an empty array places nothing.
    /// </summary>
    public void BuildElevatorDoors(Vector3[] elevatorLocs)
    {
        for (int i = 0; i < elevatorLocs.Length; i++)
        {
            if (i == elevatorLocs.Length - 1)
            {
                Transform elevDoor = Instantiate(elevatorDoor, elevatorLocs[i], Quaternion.identity) as Transform;
                DoorControlElevator DCE = elevDoor.GetComponent<DoorControlElevator>();
                DCE.LockExit();
            } else {
                Instantiate(elevatorDoor, elevatorLocs[i], Quaternion.identity);
            }
        }
    }

    void FillDoorContainer()
    {
        doorContainer = new byte[worldX, worldZ];
        for (int x = 0; x < worldX; x++)
        {
            for (int y = 0; y < worldZ; y++)
            {
                doorContainer[x, y] = 0;
            }
        }
    }

    void CheckForValidDoorways(byte[,] dc)
    {
        for (int x = 0; x < worldX; x++)
        {
            for (int y = 0; y < worldZ; y++)
            {
                // A cell qualifies only if it is flagged in dc and equal to 1 on the floor layer.
                if (dc[x, y] != 0 && map3d[x, floorHeight, y] == 1)
                {
                    PlaceDoor(x, y);
                }
            }
        }
    }

    void PlaceDoor(int x, int y)
    {
        Vector3 doorPosition = new Vector3(x, floorHeight + 0.5f, y);
        float yPos = y;
        float xPos = x;

        // The x direction is tried first; z is checked only if the x width falls outside 2 to
        // maxDoorWidth.
        if (CheckXWidth(x, y) >= 2 && CheckXWidth(x, y) <= maxDoorWidth)
        {
            if (CheckXWidth(x, y) == 2)
            {
                // A pair of cells spans two units, so the centre is x + 1 for cells x and x+1, and
                // stays x for cells x-1 and x.
                if (map3d[x + 1, floorHeight, y] == 1)
                {
                    xPos = x + 1;
                }


                // Probes at the cell itself (x, floorHeight + 0.5, y); any collider there means
                // this cell gets no door.
                if(!Physics.CheckSphere(doorPosition, 0.45f))
                {    
                    Vector3 originalPosition = new Vector2(x, y);

                    if (CheckNeighbouringSpace(originalPosition, 2, "x"))
                    {
                        // Centred on xPos and shifted half a unit into z, onto the cells' middle.
                        doorPosition = new Vector3(xPos, doorPosition.y, yPos + 0.5f);

                        Instantiate(doorPrefab2Width, doorPosition, Quaternion.identity);
                    }
                }
            }
            else if (CheckXWidth(x, y) == 3)
            {
                // Run x..x+2 centres at x + 1.5, run x-1..x+1 at x + 0.5; otherwise the run is
                // taken as x-2..x, centred at x - 0.5.
                if (map3d[x + 2, floorHeight, y] == 1 && map3d[x + 1, floorHeight, y] == 1)
                {
                    xPos = x + 1.5f;
                }else if (map3d[x + 1, floorHeight, y] == 1 && map3d[x - 1, floorHeight, y] == 1){
                    xPos = x + 0.5f;
                }else
                {
                    xPos = x - 0.5f;
                }

                if(!Physics.CheckSphere(doorPosition, 0.45f))
                {  
                    Vector3 originalPosition = new Vector2(x, y);
                
                    if (CheckNeighbouringSpace(originalPosition, 2, "x"))
                    {
                        doorPosition = new Vector3(xPos, doorPosition.y, yPos + 0.5f);

                        Instantiate(doorPrefab3Width, doorPosition, Quaternion.identity);

                    }
                }        

            }
            
        } else if (CheckYWidth(x, y) >= 2 && CheckYWidth(x, y) <= maxDoorWidth)
        {
            if (CheckYWidth(x, y) == 2)
            {
                if (map3d[x, floorHeight, y + 1] == 1)
                {
                    yPos = y + 1;
                }

                
                // The z branch probes with a 0.25 radius, smaller than the x branch's 0.45.
                if(!Physics.CheckSphere(doorPosition, 0.25f))
                {
                    Vector3 originalPosition = new Vector2(x, y);
 
                    if (CheckNeighbouringSpace(originalPosition, 2, "y"))
                    {
                        // Doors across z sit at the cell's x middle and are rotated to face +x, so
                        // they span the z run.
                        doorPosition = new Vector3(xPos + 0.5f, doorPosition.y, yPos);
                        Quaternion doorRotation = Quaternion.LookRotation(Vector3.right);

                        Instantiate(doorPrefab2Width, doorPosition, doorRotation);
                    }
                }
            }
            else if (CheckYWidth(x, y) == 3)
            {
                if (map3d[x, floorHeight, y + 2] == 1 && map3d[x, floorHeight, y + 1] == 1)
                {
                    yPos = y + 1.5f;
                }else if (map3d[x, floorHeight, y + 1] == 1 && map3d[x, floorHeight, y - 1] == 1)
                {
                    yPos = y + 0.5f;
                }else
                {
                    yPos = y - 0.5f;
                }

                if(!Physics.CheckSphere(doorPosition, 0.25f))
                {
                    Vector3 originalPosition = new Vector2(x, y);

                    if (CheckNeighbouringSpace(originalPosition, 2, "y"))
                    {
                        doorPosition = new Vector3(xPos + 0.5f, doorPosition.y, yPos);
                        Quaternion doorRotation = Quaternion.LookRotation(Vector3.right);

                        Instantiate(doorPrefab3Width, doorPosition, doorRotation);
                    }
                }
            }
        }        
    }

    /// <summary>
    /// Counts cells equal to 1 from x - maxDoorWidth to x + maxDoorWidth, treating out-of-range
    /// cells as gaps. It stops at the first gap after the count reaches 2, but earlier gaps don't
    /// reset the count. With width 3, 1-cells at x-3 and x followed by a gap at x+1 give 2.
    /// </summary>
    int CheckXWidth(int x, int y)
    {
        int startX = x - maxDoorWidth;
        int xWidth = 0;

        for (int i = 0; i < (maxDoorWidth * 2) + 1; i++)
        {
            if (startX >= 0 && startX < worldX && map3d[startX, floorHeight, y] == 1)
            {
                xWidth++;
            }
            else
            {
                if (xWidth >= 2)
                {
                    break;
                }
            }
            startX++;
        }

        return xWidth;

    }

    /// <summary>
    /// Same count along z, bounded by worldZ.
    /// </summary>
    int CheckYWidth(int x, int y)
    {
        int startY = y - maxDoorWidth;
        int yWidth = 0;

        for (int i = 0; i < (maxDoorWidth * 2) + 1; i++)
        {
            if (startY >= 0 && startY < worldZ && map3d[x, floorHeight, startY] == 1)
            {
                yWidth++;
            }
            else
            {
                if (yWidth >= 2)
                {
                    break;
                }
            }
            startY++;
        }

        return yWidth;

    }

    /// <summary>
    /// With width 2, "x" checks cells x-1..x+2 on row y-3, and "y" checks y-1..y+2 on column x-3.
    /// It returns true only if all four equal 1. There is no bounds check, so those cells must lie
    /// inside map3d.
    /// </summary>
    bool CheckNeighbouringSpace(Vector2 pos, int width, string s)
    {
        int startX, startY, spaceFilled;

        startX = (int)pos.x - width;

        startY = (int)pos.y - width;

        if (s == "x")
        {
            startY--;
        }else{
            startX--;
        }

        spaceFilled = 0;
        for (int i = 0; i < width * 2; i++)
        {
            if (s == "x")
            {
                startX++;
            }else if (s == "y")
            {
                startY++;
            }

            if (map3d[startX, floorHeight, startY] != 1)
            {
                spaceFilled++;
            }
        }

        if (spaceFilled == 0)
        {
            return true;
        }

        return false;
    }

    void SetWorldX(int i)
    {
        worldX = i;
    }

    void SetWorldZ(int i)
    {
        worldZ = i;
    }

    void SetWorldY(int i)
    {
        worldY = i;
        // Subtracts the stored value from worldY: with worldY 10 and SetCeilingHeight(3) called
        // first, floorHeight becomes 7; called the other way round, SetCeilingHeight overwrites
        // it.
        floorHeight = worldY - floorHeight;
    }

    public void SetMap3d(byte[,,] m)
    {
        map3d = m;
    }

    void SetCeilingHeight(int i)
    {
        floorHeight = i;
    }
}

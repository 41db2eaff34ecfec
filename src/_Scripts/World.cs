/*
 * Holds the level as a byte voxel grid (data, indexed x, y, z) and turns it into chunk objects.
 * FillMap resets the grid to an empty interior inside a one-cell shell. BuildRooms3d then copies a
 * caller's 3D map into the top layers with per-layer code offsets and calls MakeChunks.
 * BuildElevators carves a start box and an end box near opposite corners and records the player
 * start and end points, which PopulateWorld later passes to sibling components through
 * SendMessage, in a fixed order with short delays. AddXDoorway and AddYDoorway overwrite upper
 * strips of the grid.
 */
using UnityEngine;
using System.Collections;

public class World : MonoBehaviour {

    public enum buildingTypes
    {
        research,
        industrial,
        military,
        /// <summary>
        /// As the last member, this casts to the count of building types, here 3.
        /// </summary>
        NumberOfTypes
    }

    /// <summary>
    /// Prefab cloned once per chunk cell by MakeChunks; its tag is set to "World" before cloning.
    /// </summary>
    public GameObject chunk;

    public int chunkSize = 16;

    /// <summary>
    /// Grid dimensions used by FillMap, MakeChunks, Block and the builders; SetWorldX/Y/Z change
    /// them, so they must be set before FillMap allocates data.
    /// </summary>
    private int worldX = 16;
    private int worldY = 16;
    private int worldZ = 16;

    public GameObject[,,] chunks;

    public byte[,,] data;

    public int ceilingHeight = 3;

    public bool buildCeiling = true;

	/// <summary>
	/// Stored by SetHallwayCeilingHeight and tested by BuildRooms3d. It stays 0 unless set before
	/// that call.
	/// </summary>
	private int hallwayCeilingHeight;

	/// <summary>
	/// Set only by BuildElevators and read by PopulateWorldCoroutine; otherwise they stay at
	/// Vector3.zero.
	/// </summary>
	private Vector3 startPoint;
	private Vector3 endPoint;

	// Use this for initialization
	void Start () {
        // SendMessage calls the method on every component of this GameObject, passing the ceiling
        // height to a sibling.
        SendMessage("SetCeilingHeight", ceilingHeight);
	}

    private void MakeWorldData()
    {
        FillMap();

        MakeChunks();
    }

    private void FillMap()
    {
        data = new byte[worldX, worldY, worldZ];

        for (int x = 0; x < worldX; x++)
        {
            for (int y = 0; y < worldY; y++)
            {
                for (int z = 0; z < worldZ; z++)
                {
                    // The first pass writes 3 everywhere. The second pass clears indices 1 to
                    // size-2, so with size 16 the interior is 1..14 and only the outer cells keep
                    // 3.
                    data[x, y, z] = 3;
                }
            }
        }

        for (int x = 1; x < worldX - 1; x++)
        {
            for (int y = 1; y < worldY - 1; y++)
            {
                for (int z = 1; z < worldZ - 1; z++)
                {
                    data[x, y, z] = 0;
                }
            }
        }
    }

    public void BuildRooms3d(byte[,,] map)
    {
        FillMap();

        // With worldY 16 and ceilingHeight 3, ceilingPos is 13 and ceilingMax 15, so the y loop
        // covers layers 12 to 15.
        int ceilingPos = worldY - ceilingHeight;

        int ceilingMax = worldY-1;

        byte walcolor = 1;

		for (int x = 1; x < worldX - 1; x++)
		{
            for (int z = 1; z < worldZ - 1; z++)
            {
				for (int y = ceilingPos - 1; y < ceilingMax + 1; y++)
				{
					// This rewrites the caller's map array in place, not just data.
					if (map[x, y, z] == 3)
						map[x, y, z] = 10;

					// Non-1 cells get a layer offset: +0 at ceilingPos, +2 one layer up, +3 and +4
					// at the two layers below hallwayCeilingHeight, +4 above it when all nine
					// cells over it are not 1, and +1 otherwise. The first matching test wins.
					if (map[x, y, z] != 1)
					{
						walcolor = map[x, y, z];

						if (y == ceilingPos)
						{
							data[x, y, z] = map[x, y, z];
						}
						else if (y == ceilingPos + 1)
						{
							byte newMap = (byte)(map[x, y, z] + 2);

							data[x, y, z] = newMap;
						}
						else if (y == hallwayCeilingHeight - 2)
						{
							byte newMap = (byte)(map[x, y, z] + 3);

							data[x, y, z] = newMap;
						}
						else if (y == hallwayCeilingHeight - 1)
						{
							byte newMap = (byte)(map[x, y, z] + 4);
							
							data[x, y, z] = newMap;
						}
						else if (y > hallwayCeilingHeight && y < worldY-1 && map[x, y + 1, z] != 1 && map[x - 1, y + 1, z] != 1 && map[x + 1, y + 1, z] != 1 &&
								 map[x, y + 1, z - 1] != 1 && map[x, y + 1, z + 1] != 1 && map[x - 1, y + 1, z - 1] != 1 && map[x + 1, y + 1, z - 1] != 1 &&
								 map[x - 1, y + 1, z + 1] != 1 && map[x + 1, y + 1, z + 1] != 1)
						{
							byte newMap = (byte)(map[x, y, z] + 4);
							
							data[x, y, z] = newMap;
						}
						else
						{
							byte newMap = (byte)(map[x, y, z] + 1);
							
							data[x, y, z] = newMap;
						}
					}
					else
					{
						// walcolor is declared outside the loops and is not reset per column. y
						// runs from the bottom up, so at ceilingPos-1 it still holds the last
						// non-1 value of the previous column, or 1 before any such value is seen.
						if (y == ceilingPos - 1)
						{
							data[x, y, z] = walcolor;
						}
						else if (y == ceilingMax && buildCeiling)
						{
							data[x, y, z] = walcolor;
						}
						else
						{
							data[x, y, z] = map[x, y, z];
						}
					}
				}
            }
        }

        MakeChunks();
    }

    private void BuildElevators(byte[,] map)
    {
        Vector3[] endPoints = new Vector3[2];

        Vector2 doorPos = new Vector2(worldX, worldZ);

        // Scans the 10 by 10 corner at layer worldY-ceilingHeight for code 1 cells. The strict x
        // test keeps the smallest x and, because z ascends, the smallest z at that x. If nothing
        // is found, the position stays (worldX, worldZ).
        for (int x = 0; x < 10; x++)
        {
            for (int z = 0; z < 10; z++)
            {
                if (data[x, worldY - ceilingHeight, z] == 1)
                {
                    if(x < doorPos.x)
                    {
                        doorPos = new Vector2(x, z);
                        if (z < doorPos.y)
                            doorPos = new Vector2(x, z);
                    }
                }
            }
        }

        int doorWidth = 2;

        int totalWidth = 4;

        int totalLength = 6;

        int totalHeight = 4;

        int ceilingPos = worldY - ceilingHeight;

        // ceilingMax is ceilingPos + 4, so the wall layers read 250 at ceilingPos, 252, 253 and
        // 254 on the next three layers, and 251 below and above them.
        int ceilingMax = worldY - ceilingHeight + totalHeight;

        byte walcolor = 250;

        int z1Height = worldY - ceilingHeight + totalHeight + 1;

        if(!buildCeiling)
            z1Height = z1Height - 1;

        // The shell spans x from doorPos.x+1 to doorPos.x+6 and z from doorPos.y-2 down to
        // doorPos.y-6.
        for (int x = (int)doorPos.x + doorWidth - 1; x < (int)doorPos.x + doorWidth + totalWidth + 1; x++)
        {
            for (int z = (int)doorPos.y - 2; z > doorPos.y - totalLength - 1; z--)
            {
                for (int y = worldY - ceilingHeight - 1; y < z1Height; y++)
                {
                    if (y == ceilingPos)
                    {
                        data[x, y, z] = (byte)walcolor;
                    }
                    else if (y == ceilingPos + 1)
                    {
                        byte newMap = (byte)(walcolor + 2);

                        data[x, y, z] = newMap;
                    }
                    else if (y == ceilingMax - 2)
                    {
                        byte newMap = (byte)(walcolor + 3);
                        
                        data[x, y, z] = newMap;
                    }
                    else if (y == ceilingMax - 1)
                    {
                        byte newMap = (byte)(walcolor + 4);
                        
                        data[x, y, z] = newMap;
                    }
                    else
                    {
                        byte newMap = (byte)(walcolor + 1);
                        
                        data[x, y, z] = newMap;
                    }
                }
            }
        }

        if (!buildCeiling)
            totalHeight = ceilingHeight;

        // Carves x from doorPos.x+2 to doorPos.x+5 and z from doorPos.y down to doorPos.y-5. The
        // two rows at doorPos.y and doorPos.y-1 lie outside the shell and join the box to the
        // found cell.
        for (int x = (int)doorPos.x + doorWidth; x < (int)doorPos.x + doorWidth + totalWidth; x++)
        {
            for (int z = (int)doorPos.y; z > doorPos.y - totalLength; z--)
            {
                for (int y = worldY - ceilingHeight; y < worldY - ceilingHeight + totalHeight; y++)
                {
                    data [x, y, z] = 1;
                }
            }
        }
        // Traced with these sizes: the start is 4 cells past doorPos.x and 4.2 cells before
        // doorPos.y. The teleport marker sits one layer up at doorPos.y-1.
        float playerStartX = doorPos.x + doorWidth + (totalWidth / 2);
        float playerStartZ = doorPos.y - (totalLength * .7f);

        startPoint = new Vector3(playerStartX, worldY - ceilingHeight, playerStartZ);

        float tpStartX = playerStartX;
        float tpStartZ = doorPos.y - 1;

        Vector3 tpStart = new Vector3(tpStartX, worldY - ceilingHeight + 1, tpStartZ);

        endPoints[0] = tpStart;

        Vector2 doorPos2 = new Vector2(0, 0);

        // Mirrors the first scan from the far corner, keeping the largest x and, because z
        // descends, the largest z at that x. The default is (0,0).
        for (int x = worldX - 1; x > worldX - 11; x--)
        {
            for (int z = worldZ - 1; z > worldZ - 11; z--)
            {
                if (data[x, worldY - ceilingHeight, z] == 1)
                {
                    if(x > doorPos2.x)
                    {
                        doorPos2 = new Vector2(x, z);
                        if (z > doorPos2.y)
                            doorPos2 = new Vector2(x, z);
                    }
                }
            }
        }

        for (int x = (int)doorPos2.x - doorWidth + 1; x > (int)doorPos2.x - doorWidth - totalWidth - 1; x--)
        {
            for (int z = (int)doorPos2.y + 2; z < doorPos2.y + totalLength + 1; z++)
            {
                // This shell starts one layer lower than the first, at ceilingPos-2.
                for (int y = worldY - ceilingHeight - 2; y < z1Height; y++)
                {
                    if (y == ceilingPos)
                    {
                        data[x, y, z] = (byte)walcolor;
                    }
                    else if (y == ceilingPos + 1)
                    {
                        byte newMap = (byte)(walcolor + 2);
                        
                        data[x, y, z] = newMap;
                    }
                    else if (y == ceilingMax - 2)
                    {
                        byte newMap = (byte)(walcolor + 3);
                        
                        data[x, y, z] = newMap;
                    }
                    else if (y == ceilingMax - 1)
                    {
                        byte newMap = (byte)(walcolor + 4);
                        
                        data[x, y, z] = newMap;
                    }
                    else
                    {
                        byte newMap = (byte)(walcolor + 1);
                        
                        data[x, y, z] = newMap;
                    }
                }
            }
        }

        if (!buildCeiling)
            totalHeight = ceilingHeight;
        
        for (int x = (int)doorPos2.x - doorWidth; x > (int)doorPos2.x - doorWidth - totalWidth; x--)
        {
            for (int z = (int)doorPos2.y; z < doorPos2.y + totalLength; z++)
            {
                for (int y = worldY - ceilingHeight; y < worldY - ceilingHeight + totalHeight; y++)
                {
                    data [x, y, z] = 1;
                }
            }
        }

        // totalWidth / 8 is integer division, which is 0 here, so the end x is doorPos2.x-2. The
        // end z is doorPos2.y+6.6.
        float tpEndX = doorPos2.x - doorWidth - (totalWidth / 8);
        float tpEndZ = doorPos2.y + (totalLength * 1.1f);
        
        endPoint = new Vector3(tpEndX, worldY - ceilingHeight, tpEndZ);

        tpStartX = tpEndX - 1;
        tpStartZ = doorPos2.y + 2;

        tpStart = new Vector3(tpStartX, worldY - ceilingHeight + 1, tpStartZ);

        endPoints[1] = tpStart;

        DoorPlacement doorPlacement = GetComponent<DoorPlacement>();

        // Both teleport markers go to a DoorPlacement component on this GameObject. Without one,
        // GetComponent returns null and this call throws.
        doorPlacement.BuildElevatorDoors(endPoints);
    }

    public void PlacePosters()
    {
        SendMessage("DecorateWalls");
    }

    public void PopulateWorld(byte[,] map)
    {    
        StartCoroutine(PopulateWorldCoroutine(map));
    }

    /// <summary>
    /// SendMessage runs each receiver at once, so the maps and the player are delivered in the
    /// first frame. The later steps then follow at least 0.1 scaled seconds apart, in this order.
    /// </summary>
    IEnumerator PopulateWorldCoroutine(byte[,] map)
    {
        SendMessage("SetMap", map);
        
        SendMessage("SetMap3d", data);
		
		SendMessage("SpawnPlayer", startPoint);
		
		yield return new WaitForSeconds(0.1f);
		
		SendMessage("SpawnEndPoint", endPoint);

		yield return new WaitForSeconds(0.1f);
		
		SendMessage("SpawnEnemies");
		
		yield return new WaitForSeconds(0.1f);
		
		SendMessage("SpawnChests");
		
		yield return new WaitForSeconds(0.1f);
		
		SendMessage("SpawnWorldObjects");
		
		yield return new WaitForSeconds(0.1f);
		
		SendMessage("DecorateCeilings");

		yield return new WaitForSeconds(0.1f);
    }

    void SetWorldX(int x)
    {
        worldX = x;
    }

    void SetWorldY(int y)
    {
        worldY = y;
    }

    void SetWorldZ(int z)
    {
        worldZ = z;
    }

    public byte Block(int x, int y, int z)
    {
        // Any coordinate outside the grid reads as 1. Inside the grid, data must already be
        // allocated.
        if (x >= worldX || x < 0 || y >= worldY || y < 0 || z >= worldZ || z < 0)
            return (byte)1;
        else
            return data[x, y, z];
    }

    public void MakeChunks()
    {
        // Integer division drops partial chunks: 16/16 gives 1 chunk per axis, and 40/16 gives 2,
        // leaving 8 cells with no chunk.
        chunks = new GameObject[Mathf.FloorToInt(worldX / chunkSize), Mathf.FloorToInt(worldY / chunkSize), Mathf.FloorToInt(worldZ / chunkSize)];

        // This tags the prefab itself, so every clone made below carries the tag.
        chunk.tag = "World";

        for (int x = 0; x < chunks.GetLength(0); x++)
        {
            for (int y = 0; y < chunks.GetLength(1); y++)
            {
                for (int z = 0; z < chunks.GetLength(2); z++)
                {
                    chunks[x, y, z] = Instantiate(chunk, new Vector3(x * chunkSize, y * chunkSize, z * chunkSize), Quaternion.identity) as GameObject;

                    Chunk newChunk = chunks[x, y, z].GetComponent("Chunk") as Chunk;
                    newChunk.worldGO = gameObject;
                    newChunk.chunkSize = chunkSize;
                    newChunk.chunkX = x * chunkSize;
                    newChunk.chunkY = y * chunkSize;
                    newChunk.chunkZ = z * chunkSize;
                }
            }
        }
    }

    /// <summary>
    /// Works from layer ceilingPos+3 to the top, along row z = startP.y. For each layer it writes
    /// one sampled value to the width+2 cells from startP.x+1 down to startP.x-width.
    /// </summary>
    public void AddXDoorway(Vector2 startP, int width)
    {
        int z = (int)startP.y;
        int ceilingPos = worldY - ceilingHeight;

        for (int y = ceilingPos + 3; y < worldY; y++)
        {
            byte newMap = data[(int)startP.x - width, y, z];

            for (int x = (int)startP.x + 1; x > (int)startP.x - (width + 1); x--)
            {
                // While the value is below 5, it is resampled from the next cell toward lower x. x
                // descends, so that cell has not been written yet.
                if (newMap < 5)
                {
                    Debug.Log("Divet");
                    newMap = data[x - 1, y, z];
                }

                data[x, y, z] = newMap;
            }
        }
    }

    /// <summary>
    /// Mirrors AddXDoorway along z, writing the width+3 cells from startP.y-width-1 to startP.y+1.
    /// </summary>
    public void AddYDoorway(Vector2 startP, int width)
    {
        int x = (int)startP.x;
        int ceilingPos = worldY - ceilingHeight;

		for (int y = ceilingPos + 3; y < worldY; y++)
		{
			byte newMap = data[x, y, (int)startP.y - width];

			for (int z = (int)startP.y - width - 1; z < (int)startP.y + 2; z++)
			{
				// z ascends, so after the first cell the fallback reads a cell this loop has
				// already written, unlike the descending x loop in AddXDoorway.
				if (newMap < 5)
				{
					Debug.LogWarning("Divet");
					newMap = data[x, y, z - 1];
				}

				data[x, y, z] = newMap;
			}
		}
    }

	/// <summary>
	/// Must run before BuildRooms3d, whose hallway layer tests read this value.
	/// </summary>
	void SetHallwayCeilingHeight(int i)
	{
		hallwayCeilingHeight = i;
	}
	
}

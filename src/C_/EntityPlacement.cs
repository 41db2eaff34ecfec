/*
 * Spawns the player, the exit, bosses, enemies, chests and world objects into generated rooms, and
 * decorates the rooms with ceiling lights, banners and wall decals. Room tiles, the 2D open-tile
 * map, the pillar-free 3D map, the room count and the difficulty level all arrive through the
 * setter methods. Rooms are indexed from 0 to numberOfRooms inclusive, and each room's tile list
 * ends at the first zero vector. SpawnPlayer records floorPos and reserves the player's tiles, so
 * it should run before the other spawns, which read that height and share usedSpawnPoints to avoid
 * overlapping. Each spawn method loads prefabs from a Resources folder, filters them through their
 * AI_PlacementVars, and hands them to SpawnObjects.
 */
using System.Collections.Generic;
using UnityEngine;

public class EntityPlacement : MonoBehaviour
{
    public Transform player;
    public Transform endPoint;
    /// <summary>
    /// Indexed by currentDifficultyLevel; the entry is the target sum of difRanking values for the
    /// enemies chosen for one room.
    /// </summary>
    public int[] difficultyCurve;
    /// <summary>
    /// Half-width of the accepted window around the difficultyCurve target: with a target of 10 and
    /// this at 2, a room's enemy ranks must sum to between 8 and 12.
    /// </summary>
    public int difficultyVariancePerRoom = 2;
    /// <summary>
    /// Indexed by currentDifficultyLevel; this is the base enemy count per room before deviation is
    /// applied.
    /// </summary>
    public int[] enemiesPerRoom;
    /// <summary>
    /// Fraction of the per-room count used as the random spread; SpawnObjects shows the worked
    /// numbers.
    /// </summary>
    public float enemyCountDeviation = 0.2f;
    /// <summary>
    /// Fraction added to the enemy count in the last room only, truncated to an int: 5 enemies with
    /// 0.2 become 6.
    /// </summary>
    public float lastRoomEnemyIncrease = 0.2f;
    public int chestsPerRoom = 2;
    public float chestDeviation = 0.5f;
    public int objectsPerRoom = 1;
    public float objectDeviation = 0.4f;
    /// <summary>
    /// Distance a wall decal is pushed off the wall face so it does not sit exactly in the wall
    /// plane. The truncation in IsWallBehindDecal lands on the wall tile only while this stays
    /// under one tile.
    /// </summary>
    public float decalSurfaceOffset = 0.001f;

    /// <summary>
    /// Tile positions per room, indexed [room, tile]. A zero vector ends each room's list, so the
    /// origin cannot serve as a real tile. Used to pick spawn tiles and to test that a room has
    /// tiles.
    /// </summary>
    private Vector3[,] roomContainer;
    /// <summary>
    /// Same layout as roomContainer but without pillar tiles; GetRoomRect reads this one by
    /// default, so room bounds come from it.
    /// </summary>
    private Vector3[,] roomContainerNoPillars;
    /// <summary>
    /// Index of the last room rather than a count: every room loop runs from 0 to this value
    /// inclusive, and the last room gets the final-room treatment.
    /// </summary>
    private int numberOfRooms;
    /// <summary>
    /// Y of the player's spawn point; object heights, ceiling scans and wall scans are all measured
    /// from it.
    /// </summary>
    private float floorPos;
    /// <summary>
    /// Floor tiles already taken, compared with Vector3 ==, which includes y. The player
    /// reservation and every SpawnObjects call share this list, so later objects avoid earlier
    /// ones.
    /// </summary>
    private List<Vector3> usedSpawnPoints;
    /// <summary>
    /// 2D grid indexed [x, z]; a value of 1 is treated as open floor and anything else as blocked.
    /// </summary>
    private byte[,] map;
    /// <summary>
    /// 3D grid indexed [x, y, z] with the same convention: 1 is open space and any other value is
    /// solid. It drives ceiling heights, wall-run detection and the decal wall check.
    /// </summary>
    private byte[,,] map3dNoPillars;

    public string LevelType { get; set; }
    /// <summary>
    /// Indexes difficultyCurve and enemiesPerRoom, is compared with each prefab's minLevel and
    /// maxLevel, and selects the chest prefab name.
    /// </summary>
    private int currentDifficultyLevel;


	// Use this for initialization
	void Awake ()
    {

        // Created here so that SpawnPlayer and SpawnObjects can add to it on their first call.
        usedSpawnPoints = new List<Vector3>();
	
	}
	
	void Start ()
    {
        Debug.Log("CurrentDifficultyLevel = " + currentDifficultyLevel);
	}

    // Update is called once per frame
	void Update ()
    {
	}

    /// <summary>
    /// Reserves a block three tiles along x and two along z, from pos to pos + (2, 0, 1), so no
    /// other object lands on the player. The reserved points have y 0.
    /// </summary>
    void SpawnPlayer(Vector3 pos)
    {
        //shift pos so that it is sitting within an empty area correctly
        //3x2 area right and forward
        
        usedSpawnPoints.Add(new Vector3(pos.x, 0, pos.z));
        //adds the extra 5 spaces occupying the 3x2 player space
        usedSpawnPoints.Add(new Vector3(pos.x, 0, pos.z + 1));
        usedSpawnPoints.Add(new Vector3(pos.x + 2, 0, pos.z + 1));
        usedSpawnPoints.Add(new Vector3(pos.x + 1, 0, pos.z));
        usedSpawnPoints.Add(new Vector3(pos.x + 2, 0, pos.z));
        usedSpawnPoints.Add(new Vector3(pos.x+1, 0, pos.z+1));
        // Moves the player 0.75 into the reserved block on x and z, off the tile corner.
        pos = new Vector3(pos.x+0.75f, pos.y, pos.z+0.75f);
        Instantiate(player, pos, Quaternion.identity);
        // Later spawn heights and the ceiling and wall scans use this value.
        floorPos = pos.y;
    }

    void SpawnEndPoint(Vector3 pos)
    {
        // Shifts the exit back 0.75 on x and 0.61 on z, and up 0.2, from the given tile position.
        // Nothing is reserved in usedSpawnPoints for it.
        pos = new Vector3(pos.x - 0.75f, pos.y+0.2f, pos.z - 0.61f);
        Instantiate(endPoint, pos, Quaternion.identity);
    }

    /// <summary>
    /// Builds two candidate lists from the Enemies resources. Regular enemies are kept when their
    /// minLevel..maxLevel range contains the current level; bosses are kept when their bossOnLevels
    /// lists the level. A boss is added once per matching entry, so a repeated level raises its
    /// odds. Both lists are narrowed by level type, and bosses are spawned first so the boss
    /// reserves its tiles before the regular enemies.
    /// </summary>
    void SpawnEnemies()
    {
        List<Transform> tempObjects = new List<Transform>();
        List<Transform> bossObjects = new List<Transform>();

        Object[] enemies = Resources.LoadAll("Enemies", typeof(Transform));
        foreach (Transform enemy in enemies)
        {
            var avpv = enemy.GetComponent<AI_PlacementVars>();
            if (currentDifficultyLevel >= avpv.minLevel && currentDifficultyLevel <= avpv.maxLevel && !avpv.isBoss)
            {
                tempObjects.Add(enemy);
            }
            if (avpv.isBoss)
            {
                foreach (int level in avpv.bossOnLevels)
                {
                    if(level == currentDifficultyLevel)
                    {
                        bossObjects.Add(enemy);
                    }
                }
            }
        }
        Transform[] tempArr = bossObjects.ToArray();
        List<Transform> tempList = FilterForLevelType(tempArr);
        tempArr = tempList.ToArray();
        // One boss, no deviation, starting and ending in the last room (startInRoom =
        // numberOfRooms), placed at the room centre by the isBoss branch. Skipped when no boss
        // matches.
        if (tempArr.Length > 0) SpawnObjects(tempArr, 1, 0, 0, numberOfRooms, false, true, false, true);
        tempArr = tempObjects.ToArray();
        tempList = FilterForLevelType(tempArr);
        tempArr = tempList.ToArray();
        // Regular enemies in every room from room 0, with more in the last room and difficulty
        // balancing; spawnOnEdge stays false.
        SpawnObjects(tempArr, enemiesPerRoom[currentDifficultyLevel], enemyCountDeviation, lastRoomEnemyIncrease, 0, true, true);

    }

    void SpawnChests()
    {
        List<Transform> tempObjects = new List<Transform>();
        Object[] chests = Resources.LoadAll("Chests", typeof(Transform));
        // Chest prefabs are matched by exact name, one above the level: level 0 uses "Chest_1".
        string currentChest = "Chest_" + (currentDifficultyLevel+1);
        foreach (Transform chest in chests)
        {
            if(chest.name == currentChest)
            {
                tempObjects.Add(chest);
            }
        }
        Transform[] tempArr = tempObjects.ToArray();
        // Chests go along room edges (spawnOnEdge), with no last-room increase and no difficulty
        // balancing.
        SpawnObjects(tempArr, chestsPerRoom, chestDeviation, 0, 0, false, false, true);
    }

    /// <summary>
    /// Takes every WorldObjects prefab, keeps those for this level type and difficulty, and spawns
    /// about objectsPerRoom of them per room at random tiles.
    /// </summary>
    void SpawnWorldObjects()
    {
        List<Transform> tempObjects = new List<Transform>();
        Object[] worldObjects = Resources.LoadAll("WorldObjects", typeof(Transform));
        foreach (Transform worldObject in worldObjects)
        {
                tempObjects.Add(worldObject);
        }
        Transform[] tempArr = tempObjects.ToArray();
        List<Transform> tempList = FilterForLevelType(tempArr);
        tempArr = tempList.ToArray();
        tempList = FilterForLevelDifficulty(tempArr);
        tempArr = tempList.ToArray();
        SpawnObjects(tempArr, objectsPerRoom, objectDeviation);
    }

    /// <summary>
    /// Keeps prefabs whose appearsOnLevel entries include this level type or "All". LevelType is
    /// compared with its "Level_" prefix removed, so "Level_X" matches an entry whose string is
    /// "X". A prefab is added once for each matching entry, which weights it in later random picks.
    /// An empty result only logs a warning.
    /// </summary>
    List<Transform> FilterForLevelType(Transform[] objects)
    {
        var filteredList = new List<Transform>();
        for(int t=0; t<objects.Length; t++)
        {
            var apv = objects[t].GetComponent<AI_PlacementVars>();
            int length = apv.appearsOnLevel.Length;
            for(int i=0; i<length; i++)
            {
                string st = this.LevelType.Replace("Level_", string.Empty);
                if(apv.appearsOnLevel[i].ToString() == st || apv.appearsOnLevel[i].ToString() == "All")
                {
                    filteredList.Add(objects[t]);
                }
            }
        }
        if (filteredList.Count == 0) Debug.LogWarning("Filtered decoration list has no objects for this level type");
        return filteredList;
    }

    /// <summary>
    /// Keeps prefabs whose inclusive minLevel..maxLevel range contains currentDifficultyLevel; an
    /// empty result only logs a warning.
    /// </summary>
    List<Transform>FilterForLevelDifficulty(Transform[] objects)
    {
        var filteredList = new List<Transform>();
        for (int t = 0; t < objects.Length; t++)
        {
            var avpv = objects[t].GetComponent<AI_PlacementVars>();
            if (currentDifficultyLevel >= avpv.minLevel && currentDifficultyLevel <= avpv.maxLevel)
            {
                filteredList.Add(objects[t]);
            }
        }
        if (filteredList.Count == 0) Debug.LogWarning("Filtered decoration list has no objects for this level difficulty");
        return filteredList;
    }

    /// <summary>
    /// For each room from startInRoom to numberOfRooms, picks a count and chooses prefabs,
    /// balancing them by difficulty for regular enemies. It then picks a tile: a random room tile,
    /// an edge tile, or the room centre for bosses. The object's footprint is checked against map
    /// and usedSpawnPoints, and the object is instantiated at floor height. Occupied picks are
    /// retried, and final-room enemies and bosses are registered with the exit elevator doors.
    /// </summary>
    void SpawnObjects (Transform[] t, int numPerRoom, float dev, float lastRoomIncrease = 0, int startInRoom = 0, bool moreInLastRoom = false, bool isEnemy = false, bool spawnOnEdge = false, bool isBoss = false)
    {
        //assigns a total based off numPerRoom and deviation and spawns the transform within the room container

        var objectsToSpawn = t;

        // The upper bound includes numberOfRooms, so the last room is processed too.
        for (int i = startInRoom; i < numberOfRooms + 1; i++)
        {
            // Counts the room's tiles up to the zero-vector terminator; containerTotal is the
            // number of real tiles.
            int containerTotal = 0;
            while (roomContainer[i, containerTotal] != new Vector3(0, 0, 0))
            {
                containerTotal++;
            }
            //check bool for if there should be more spawned in the final room
            if (i == numberOfRooms && moreInLastRoom == true) numPerRoom += (int)(numPerRoom * lastRoomIncrease);
            // The last-room increase above changes numPerRoom itself, but it only happens on the
            // final iteration, so earlier rooms are unaffected. Both operands here are ints, so
            // the int overload of Random.Range is used, with an exclusive upper bound: 5 per room
            // with deviation 0.2 gives devAmount 1 and a total of 4 or 5. With deviation 0 both
            // bounds equal numPerRoom, and that value is returned.
            int devAmount = (int)(numPerRoom * dev);
            int total = (int)Random.Range(numPerRoom - devAmount, numPerRoom + devAmount);

            if (isEnemy && !isBoss)
            {
                Transform[] tempTransforms = t;
                // Room 0 only uses enemies flagged placeInFirstRoom.
                if (i == 0)
                {
                    List<Transform> tempList = new List<Transform>();
                    foreach (Transform enemy in t)
                    {
                        var apv = enemy.GetComponent<AI_PlacementVars>();
                        if (apv.placeInFirstRoom)
                        {
                            tempList.Add(enemy);
                        }
                    }
                    tempTransforms = tempList.ToArray();
                }

                // One random pick per slot. chosenArray[j] later becomes the j-th spawned enemy,
                // so its length equals total.
                Transform[] chosenArray = new Transform[total];
                for (int ch =0; ch < chosenArray.Length; ch++)
                {
                    int tempRand = Random.Range(0, tempTransforms.Length);
                    chosenArray[ch] = tempTransforms[tempRand];
                }

                int loops = 0;
                // The room's summed difRanking must fall inside this inclusive window; for
                // example, curve 10 with variance 2 accepts 8 to 12.
                int diffLower = difficultyCurve[currentDifficultyLevel] - difficultyVariancePerRoom;
                int diffUpper = difficultyCurve[currentDifficultyLevel] + difficultyVariancePerRoom;
                int diffTotal = DifficultyRank(chosenArray);
                while (diffTotal < diffLower || diffTotal > diffUpper)
                {
                    if (diffTotal < diffLower)
                    {
                        //determine the lowest difficulty rank in current array
                        int lowestRank = 1000;
                        // Finds the smallest difRanking in the current selection.
                        for (int l = 0; l < chosenArray.Length; l++)
                        {
                            var avpv = chosenArray[l].GetComponent<AI_PlacementVars>();
                            if (avpv.difRanking < lowestRank)
                            {
                                lowestRank = avpv.difRanking;
                            }
                        }
                        //loop through and change the lowest difficulty rank to a rando
                        for (int l = 0; l < chosenArray.Length; l++)
                        {
                            var avpv = chosenArray[l].GetComponent<AI_PlacementVars>();
                            if (avpv.difRanking == lowestRank)
                            {
                                // Replaces the first entry with the lowest rank by a random
                                // candidate. The new pick may be no higher, so several rounds may
                                // be needed. Setting l to the length stops the loop after one
                                // replacement.
                                int tempRand = Random.Range(0, tempTransforms.Length);
                                chosenArray[l] = tempTransforms[tempRand];
                                l = chosenArray.Length;
                            }
                        }
                    }
                    else
                    {
                        //determine the highest difficulty rank in current array
                        int highRank = 0;
                        // Finds the largest difRanking in the current selection.
                        for (int l = 0; l < chosenArray.Length; l++)
                        {
                            var avpv = chosenArray[l].GetComponent<AI_PlacementVars>();
                            if (avpv.difRanking > highRank)
                            {
                                highRank = avpv.difRanking;
                            }
                        }
                        //loop through and change the highest difficulty rank to a rando
                        for (int l = 0; l < chosenArray.Length; l++)
                        {
                            var avpv = chosenArray[l].GetComponent<AI_PlacementVars>();
                            if (avpv.difRanking == highRank)
                            {
                                // Replaces the first entry with the highest rank by a random
                                // candidate, which may be no lower; setting l to the length stops
                                // after one replacement.
                                int tempRand = Random.Range(0, tempTransforms.Length);
                                chosenArray[l] = tempTransforms[tempRand];
                                l = chosenArray.Length;
                            }
                        }
                    }

                    diffTotal = DifficultyRank(chosenArray);
                    loops++;
                    // After 1000 rounds the last selection is kept even if it lies outside the
                    // window, and a warning names the room index.
                    if(loops >= 1000)
                    {
                        Debug.LogWarning("Tried 1000 Solutions to populate enemies, none workedRoomcount = " + i);
                        break;
                    }
                } //end of while
                // Enemies are now taken from the balanced selection instead of the raw prefab
                // list.
                objectsToSpawn = chosenArray;
            }

            int tries = 0;
            for (int j = 0; j < total; j++)
            {
                //spawn each at a random x and random z for this room by using room container
                int randomTransform = (isEnemy && !isBoss) ? j : Random.Range(0, objectsToSpawn.Length);
                // Regular enemies take the j-th balanced pick; other objects take a new random
                // prefab on every attempt, retries included.
                Transform spawnPrefab = objectsToSpawn[randomTransform];

                // Index 0 of the room's tiles is never picked, because the lower bound is 1 and
                // the upper bound containerTotal is exclusive.
                int containerSpot = Random.Range(1, containerTotal);
                Vector3 vec = roomContainer[i, containerSpot];

                //for stuff spawning only along the edges
                if (spawnOnEdge == true)
                {
                    // Edge placement replaces the random tile. It scans the room's pillar-free
                    // bounding box, inset by one tile on every side for enemies, for open tiles in
                    // map where the tile at x-1, x+2, z-1 or z+2 is not open. The scan stops two
                    // tiles short of the box's far x and z edges, and one match is picked at
                    // random. With no match, the random room tile is kept. The scan is repeated
                    // for every object.
                    List<Vector2> wallMemory = new List<Vector2>();
                    Vector4 wallRoomRect = GetRoomRect(i);
                    float xStart = wallRoomRect.x;
                    float zStart = wallRoomRect.y;
                    float xEnd = wallRoomRect.z;
                    float zEnd = wallRoomRect.w;
                    
                    if(isEnemy)
                    {
                        xStart += 1;
                        xEnd -= 1;
                        zStart += 1;
                        zEnd -= 1;
                    }

                    for (int u = (int)xStart; u < (int)xEnd - 1; u++)
                    {
                        for (int p = (int)zStart; p < (int)zEnd - 1; p++)
                        {
                            //if the tile is on the edge of the wall
                            if(map[u,p] == 1)
                            {
                                if (map[u - 1, p] != 1 || map[u + 2, p] != 1 || map[u, p - 1] != 1 || map[u, p + 2] != 1)
                                {
                                    wallMemory.Add(new Vector2(u, p));
                                }
                            }
                        }
                    }
                    if(wallMemory.Count > 0)
                    {
                        int randomWall = Random.Range(0, wallMemory.Count);
                        vec = new Vector3(wallMemory[randomWall].x, 0, wallMemory[randomWall].y);
                    }
                }

                //isBoss, set spawn to middle of the starting room
                else if(isBoss == true)
                {
                    // Bosses go to the centre of the start room's bounding box, truncated to ints:
                    // x from 10 to 20 gives 15.
                    Vector4 wallRoomRect = GetRoomRect(startInRoom);
                    int xStart = (int)(wallRoomRect.x + ((wallRoomRect.z - wallRoomRect.x) / 2));
                    int zStart = (int)(wallRoomRect.y + ((wallRoomRect.w - wallRoomRect.y) / 2));
                    vec = new Vector3(xStart, 0, zStart);
                }

                //for stuff with spawn points like player or chest
                List<Vector3> countSpots = new List<Vector3>();
                // wid and len are the offsets added to the tile position at spawn time, so the
                // object is centred on its footprint.
                float wid = 0.5f;
                float len = 0.5f;
                float colliderWidth = 0;
                // Footprint width comes from a CharacterController's diameter or a BoxCollider's x
                // size. A prefab with neither counts as width 0 and takes one tile.
                if (spawnPrefab.GetComponent<CharacterController>())
                {
                    CharacterController c = spawnPrefab.GetComponent<CharacterController>();
                    colliderWidth = c.radius * 2;
                }else if (spawnPrefab.GetComponent<BoxCollider>())
                {
                    BoxCollider c = spawnPrefab.GetComponent<BoxCollider>();
                    colliderWidth = c.size.x;
                }
                //class the spot as a 1x1, 2x2 or 3x3 space depending on the collider width
                if (colliderWidth <= 1)
                {
                    countSpots.Add(vec);
                }
                else if (colliderWidth > 1 && colliderWidth <= 2)
                {
                    // Widths above 1 and up to 2 take a 2x2 block extending toward +x and +z, and
                    // the object is centred one tile in.
                    countSpots.Add(vec);
                    countSpots.Add(new Vector3(vec.x + 1, vec.y, vec.z));
                    countSpots.Add(new Vector3(vec.x + 1, vec.y, vec.z + 1));
                    countSpots.Add(new Vector3(vec.x, vec.y, vec.z + 1));
                    wid = 1;
                    len = 1;
                }
                else if (colliderWidth > 2 && colliderWidth <= 3)
                {
                    // Widths above 2 and up to 3 take a 3x3 block centred on the tile, so the 0.5
                    // centring offset stays.
                    countSpots.Add(vec);
                    countSpots.Add(new Vector3(vec.x - 1, vec.y, vec.z - 1));
                    countSpots.Add(new Vector3(vec.x - 1, vec.y, vec.z));
                    countSpots.Add(new Vector3(vec.x - 1, vec.y, vec.z + 1));
                    countSpots.Add(new Vector3(vec.x, vec.y, vec.z - 1));
                    countSpots.Add(new Vector3(vec.x, vec.y, vec.z + 1));
                    countSpots.Add(new Vector3(vec.x + 1, vec.y, vec.z - 1));
                    countSpots.Add(new Vector3(vec.x + 1, vec.y, vec.z));
                    countSpots.Add(new Vector3(vec.x + 1, vec.y, vec.z + 1));

                }
                else
                {
                    // Wider objects get no footprint tiles, so nothing is reserved for them.
                    Debug.Log("Spawn " + spawnPrefab.name + " has invalid width of " + colliderWidth);
                }

                //test to see if spot has already been taken
                bool usedSpot = false;
                // A pick counts as taken when any footprint tile is not open in map or equals a
                // recorded point. The map test sits inside the loop over recorded points, so it
                // only runs once at least one point has been recorded, as after SpawnPlayer.
                if (usedSpawnPoints.Count > 0)
                {
                    for (int k = 0; k < usedSpawnPoints.Count; k++)
                    {
                        for (int m = 0; m < countSpots.Count; m++)
                        {
                            if (usedSpot == false)
                            {
                                int tMapX = (int)countSpots[m].x;
                                int tMapZ = (int)countSpots[m].z;
                                if (map[tMapX, tMapZ] != 1) usedSpot = true;
                                if (countSpots[m] == usedSpawnPoints[k]) usedSpot = true;
                            }
                        }
                    }
                }
                
                // j is stepped back so the same slot is retried with a new tile. After 1000
                // consecutive failures the slot is given up and the loop moves on, so fewer than
                // total objects may spawn.
                if (usedSpot == true)
                {
                    //give up on this one once no free spot has turned up in 1000 tries
                    if (++tries < 1000) j--;
                }
                else
                {
                    // The retry counter counts failures for one slot, so it resets on each
                    // success.
                    tries = 0;
                    //add the filled map points into the used slot array equal to the space of the object
                    for (int m = 0; m < countSpots.Count; m++)
                    {
                        usedSpawnPoints.Add(countSpots[m]);
                    }

                    //shift y use for floor pos at the end
                    float vecYOffset = 0;
                    // The height offset is the controller height or the box's y size, so the
                    // object's centre sits half its height above the floor.
                    if (spawnPrefab.GetComponent<CharacterController>())
                    {
                        CharacterController c = spawnPrefab.GetComponent<CharacterController>();
                        vecYOffset = c.height;
                    }
                    else if (spawnPrefab.GetComponent<BoxCollider>())
                    {
                        BoxCollider c = spawnPrefab.GetComponent<BoxCollider>();
                        vecYOffset = c.size.y;
                    }
                    // Worked example: floorPos 1 and a controller of height 2 give 1 - 1 + 1 + 0.1
                    // = 1.1.
                    float offset = floorPos - 1 + (vecYOffset / 2) + 0.1f;
                    // A one-tile object on tile (4, 7) ends up at x 4.5, z 7.5.
                    vec = new Vector3(vec.x + wid, offset, vec.z + len);
                    Transform newEnemy = Instantiate(spawnPrefab, vec, Quaternion.identity) as Transform;
                    // Enemies in the last room and bosses are marked as final-room occupants. Each
                    // DoorElevator-tagged object whose DoorControlElevator has isExit set gets its
                    // count raised by one per spawned object.
                    if( (isEnemy && i == numberOfRooms) || isBoss == true)
                    {
                        var apv = newEnemy.GetComponent<AI_PlacementVars>();
                        apv.SetIsInFinalRoom(true);

                        //add the room tracker for final room to close the elevator door
                        GameObject[] tObjs = GameObject.FindGameObjectsWithTag("DoorElevator");
                        foreach (GameObject tObj in tObjs)
                        {
                            if (tObj.GetComponent<DoorControlElevator>())
                            {
                                DoorControlElevator dce = tObj.GetComponent<DoorControlElevator>();
                                if (dce.isExit)
                                {
                                    dce.AddToEnemiesInLastRoom(1);
                                }
                            }
                        }

                    }
                }
            }
        }
    }

    /// <summary>
    /// For each room, lays a grid of pot lights just under the ceiling. On a random chance, it also
    /// lays a grid of a single banner prefab in tall rooms. The spacing comes from dividing the
    /// room's bounding box into cells of about rows tiles.
    /// </summary>
    void DecorateCeilings()
    {
        for (int r = 0; r < numberOfRooms + 1; r++)
        {
            int rows = 6;
            Vector4 roomRect = GetRoomRect(r);
            int roomRectXDim = (int)(roomRect.z - roomRect.x);
            int roomRectZDim = (int)(roomRect.w - roomRect.y);
            int roomRectXMid = (int)(roomRectXDim / 2 + roomRect.x);
            int roomRectZMid = (int)(roomRectZDim / 2 + roomRect.y);

            // The ceiling height measured at the room's centre tile is used for the whole room.
            int yDim = GetCeilingHeight(new Vector2(roomRectXMid, roomRectZMid));

            int xDimCount = Mathf.Max(1, (int)(roomRectXDim / rows));
            // Integer division happens before the float assignment. A width of 20 gives 3 cells
            // and a spacing of 6, so lights go at x0+6, x0+12 and x0+18. A room narrower than rows
            // gets one cell whose spacing equals the width, so no light fits on that axis.
            float distX = roomRectXDim / xDimCount;
            int zDimCount = Mathf.Max(1, (int)(roomRectZDim / rows));
            float distZ = roomRectZDim / zDimCount;

            int lightCount = 1;
            Quaternion rot = Quaternion.Euler(270.0f, 0.0f, 0.0f);
            for (int x = (int)roomRect.x + (int)distX; x < (int)roomRect.z; x += (int)distX)
            {
                for (int z = (int)roomRect.y + (int)distZ; z < (int)roomRect.w; z += (int)distZ)
                {
                    for (int i = 0; i < lightCount; i++)
                    {
                        //this prevents a very rare index crash
                        if (roomContainer[r, i] != new Vector3(0, 0, 0))
                        {
                            // Placed 0.02 below the ceiling height and rotated 270 degrees about
                            // x. Because lightCount is 1, the inner loop only checks that the room
                            // has a first tile.
                            Instantiate(Resources.Load("Lights/Light_Potlight", typeof(GameObject)), new Vector3(x + 0.5f, yDim - 0.02f, z + 0.5f), rot);
                        }
                    }
                }
            }
            //banners, only placed in rooms with a ceiling height of 10 or more
            rows = 8;
            // Banners need a ceiling height of at least randomNumMin and a roll under
            // bannerChance, which is a 40% chance.
            int randomNumMin = 10;
            int bannerChance = 40;
            int randChance = UnityEngine.Random.Range(0, 100);
            if (randChance < bannerChance && yDim >= randomNumMin)
            {
                xDimCount = Mathf.Max(1, (int)(roomRectXDim / rows));
                distX = roomRectXDim / xDimCount;
                zDimCount = Mathf.Max(1, (int)(roomRectZDim / rows));
                distZ = roomRectZDim / zDimCount;
                Object[] prefabs = Resources.LoadAll("Ceiling Banners");
                // One banner prefab is chosen per room and repeated over the grid, spaced about 8
                // tiles apart.
                int prefabRand = UnityEngine.Random.Range(0, prefabs.Length);
                GameObject chosenBanner = prefabs[prefabRand] as GameObject;
                lightCount = 1;
                rot = Quaternion.Euler(0.0f, 0.0f, 0.0f);
                for (int x = (int)roomRect.x + (int)distX; x < (int)roomRect.z; x += (int)distX)
                {
                    for (int z = (int)roomRect.y + (int)distZ; z < (int)roomRect.w; z += (int)distZ)
                    {
                        for (int i = 0; i < lightCount; i++)
                        {
                            //this prevents a very rare index crash
                            if (roomContainer[r, i] != new Vector3(0, 0, 0))
                            {
                                // Banners sit at the ceiling height itself, offset half a tile
                                // toward -x and -z, unlike the lights' +0.5.
                                Instantiate(chosenBanner, new Vector3(x - .5f, yDim, z - .5f), rot);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// For each room, scans the pillar-free 3D map at floor height, outward from the room's middle,
    /// to find straight wall runs facing each of four directions. The runs and the level-filtered
    /// WallDecorations prefabs are passed to DecorateWall. For n and s each entry is (x start, wall
    /// z, run length, top height); for e and w it is (wall x, z start, run length, top height).
    /// </summary>
    void DecorateWalls()
    {
        for (int c = 0; c < numberOfRooms+1; c++)
        {
            Vector4 wallRoomRect = GetRoomRect(c, true);
            List<Vector4> nTo = new List<Vector4>();
            List<Vector4> sTo = new List<Vector4>();
            List<Vector4> eTo = new List<Vector4>();
            List<Vector4> wTo = new List<Vector4>();

            //integer height of y of current floater
            int xMid = (int)(((wallRoomRect.z - wallRoomRect.x) / 2) + wallRoomRect.x);
            // The middle of the bounding box; each scan starts here and moves outward in one
            // direction.
            int zMid = (int)(((wallRoomRect.w - wallRoomRect.y) / 2) + wallRoomRect.y);
            int yFloatPos = (int)floorPos;
            int tempLength = 0;
            bool startNew = false;
            // North runs: for each column x, z walks from the middle to past the far edge, looking
            // for a solid tile right after an open one. tempLength counts the columns since the
            // last emitted run.
            for (int x = (int)wallRoomRect.x; x < wallRoomRect.z + 2; x++)
            {
                tempLength++;
                for (int z = (int)zMid; z < wallRoomRect.w + 3; z++)
                {
                    //ends a wall run where the tile before is solid
                    if (map3dNoPillars[x, yFloatPos, z] != 1 && map3dNoPillars[x, yFloatPos, z - 1] == 1)
                    {
                        // The run continues only when the next column has the wall at the same z
                        // with an open tile in front of it (x+1,z and x+1,z+1 solid, x+1,z-1
                        // open). Otherwise the run ends and an entry covering the counted columns
                        // is emitted.
                        if(map3dNoPillars[x + 1, yFloatPos, z + 1] == 1 || map3dNoPillars[x + 1, yFloatPos, z] == 1)
                        {
                            startNew = true;
                        }
                        else if(map3dNoPillars[x + 1, yFloatPos, z - 1] != 1)
                        {
                            startNew = true;
                        }
                        if(startNew)
                        {
                            // The entry starts tempLength columns back from x, and its height is
                            // the floor plus GetCeilingHeight at this tile.
                            Vector4 addVal = new Vector4((int)(x - tempLength), (int)z, (int)tempLength, (int)yFloatPos + GetCeilingHeight(new Vector2(x, z)));
                            nTo.Add(addVal);
                            startNew = false;
                            tempLength = 0;
                        }
                    }
                    //add on last tileset that would otherwise get skipped
                    if (z == wallRoomRect.w + 1 && map3dNoPillars[x, yFloatPos, z] == 1)
                    {
                        // When the tile one past the far z edge is open, the column count is
                        // cleared, so a column whose scan ends in open space there does not
                        // stretch the next run.
                        tempLength = 0;
                    }
                }
            }
            tempLength = 0;
            startNew = false;
            // South runs mirror the north scan, with z walking downward and the neighbour tests
            // flipped.
            for (int x = (int)wallRoomRect.x; x < wallRoomRect.z + 2; x++)
            {
                tempLength++;
                for (int z = (int)zMid; z > wallRoomRect.y - 3; z--)
                {
                    if (map3dNoPillars[x, yFloatPos, z] != 1 && map3dNoPillars[x, yFloatPos, z + 1] == 1)
                    {
                        if (map3dNoPillars[x + 1, yFloatPos, z - 1] == 1|| map3dNoPillars[x + 1, yFloatPos, z] == 1)
                        {
                            startNew = true;
                        }
                        else if (map3dNoPillars[x + 1, yFloatPos, z + 1] != 1)
                        {
                            startNew = true;
                        }
                        if (startNew)
                        {
                            Vector4 addVal = new Vector4((int)(x - tempLength), (int)z, (int)tempLength, (int)yFloatPos + GetCeilingHeight(new Vector2(x, z)));
                            sTo.Add(addVal);
                            startNew = false;
                            tempLength = 0;
                        }
                    }
                    //add on last tileset that would otherwise get skipped
                    if (z == wallRoomRect.y - 2 && map3dNoPillars[x, yFloatPos, z] == 1)
                    {
                        tempLength = 0;
                    }
                }
            }
            tempLength = 0;
            startNew = false;
            // East runs scan rows z, with x walking from just left of the middle toward +x. The
            // run extends along z, and an entry is emitted only when at least one row has been
            // counted.
            for (int z = (int)wallRoomRect.y; z < wallRoomRect.w + 1; z++)
            {
                tempLength++;
                for (int x = xMid - 1; x < wallRoomRect.z + 2; x++)
                {
                    if (map3dNoPillars[x, yFloatPos, z] != 1 && map3dNoPillars[x - 1, yFloatPos, z] == 1)
                    {
                        if (map3dNoPillars[x + 1, yFloatPos, z + 1] == 1|| map3dNoPillars[x, yFloatPos, z + 1] == 1)
                        {
                            startNew = true;
                        }
                        else if (map3dNoPillars[x - 1, yFloatPos, z + 1] != 1)
                        {
                            startNew = true;
                        }
                        if (startNew && tempLength > 0)
                        {
                            // For east and west the first component is the wall's x and the second
                            // is the run's start z.
                            Vector4 addVal = new Vector4((int)x, (int)z - tempLength, (int)tempLength, (int)yFloatPos + GetCeilingHeight(new Vector2(x, z)));
                            eTo.Add(addVal);
                            startNew = false;
                            tempLength = 0;
                        }
                    }
                    //add on last tileset that would otherwise get skipped
                    if (x == wallRoomRect.z + 1 && map3dNoPillars[x, yFloatPos, z] == 1)
                    {
                        tempLength = 0;
                    }
                }
            }
            tempLength = 0;
            startNew = false;
            for (int z = (int)wallRoomRect.y; z < wallRoomRect.w + 1; z++)
            {
                tempLength++;
                // West runs mirror the east scan, with x walking downward from just right of the
                // middle.
                for (int x = xMid +1; x > wallRoomRect.x - 3; x--)
                {
                    if (map3dNoPillars[x, yFloatPos, z] != 1 && map3dNoPillars[x + 1, yFloatPos, z] == 1)
                    {
                        if (map3dNoPillars[x - 1, yFloatPos, z + 1] == 1|| map3dNoPillars[x, yFloatPos, z + 1] == 1)
                        {
                            startNew = true;
                        }
                        else if (map3dNoPillars[x + 1, yFloatPos, z + 1] != 1)
                        {
                            startNew = true;
                        }
                        if (startNew && tempLength > 0)
                        {
                            Vector4 addVal = new Vector4((int)x, (int)z - tempLength, (int)tempLength, (int)yFloatPos + GetCeilingHeight(new Vector2(x, z)));
                            wTo.Add(addVal);
                            startNew = false;
                            tempLength = 0;
                        }
                    }
                    //add on last tileset that would otherwise get skipped
                    if (x == wallRoomRect.x - 1 && map3dNoPillars[x, yFloatPos, z] == 1)
                    {
                        tempLength = 0;
                    }
                }
            }


            //get the list of applicable objects and filter it by level and difficulty
            Object[] decals = Resources.LoadAll("WallDecorations", typeof(Transform));
            // The prefab list is loaded and filtered once per room, and the same filtered list is
            // shared by all four sides.
            var tempList = new List<Transform>();
            foreach (Transform decal in decals)
            {
                tempList.Add(decal);
            }
            Transform[] tempArr = tempList.ToArray();
            tempList = FilterForLevelType(tempArr);
            tempArr = tempList.ToArray();
            tempList = FilterForLevelDifficulty(tempArr);

            //generate sides with decals
            bool nForceDecal = false;
            bool sForceDecal = false;
            bool eForceDecal = false;
            bool wForceDecal = false;
            //pick one random wall to force a decal to be on
            int randomWall = Random.Range(0, 4);
            // Only one side is forced; if that side has no runs, this room gets no forced decal.
            if (randomWall == 0) nForceDecal = true;
            else if (randomWall == 1) sForceDecal = true;
            else if (randomWall == 2) eForceDecal = true;
            else if (randomWall == 3) wForceDecal = true;

            if (nTo.Count > 0) DecorateWall(nTo, "n", tempList, nForceDecal);

            if (sTo.Count > 0) DecorateWall(sTo, "s", tempList, sForceDecal);

            if (eTo.Count > 0) DecorateWall(eTo, "e", tempList, eForceDecal);

            if (wTo.Count > 0) DecorateWall(wTo, "w", tempList, wForceDecal);
        }
    }
    /// <summary>
    /// Decides how many of a side's runs to decorate and drops random runs down to that number.
    /// Each remaining run gets one decal that fits it or, on long runs, two or three same-size
    /// decals side by side.
    /// </summary>
    void DecorateWall(List<Vector4> walls, string direction, List<Transform> decals, bool requiresDecal)
    {
        //paramaters being the wall to add to, the filtered decoration object to use, and a wall number, order and count totals
        List<int> wallSelect = new List<int>();
        for (int i = 0; i < walls.Count; i++)
        {
            wallSelect.Add(i);
        }
        //decide how many walls to decorate
        int targetAmount = 0;
        // Without the forced flag there is a 60% chance to decorate between one and all runs, and
        // otherwise none; with the flag the chance is 100%.
        int randPercentage = UnityEngine.Random.Range(0, 100);
        int chanceToDeocrate = 60;
        if (requiresDecal) chanceToDeocrate = 100;
        if (randPercentage < chanceToDeocrate)
        {
            targetAmount = UnityEngine.Random.Range(1, walls.Count+1);
        }
        // Random indices are removed until targetAmount remain: 4 runs with a target of 1 lose 3.
        // With a target of 0 every run is removed.
        for (int chooser = 0; chooser < walls.Count - targetAmount; chooser++)
        {
            int count = UnityEngine.Random.Range(0, wallSelect.Count);
            wallSelect.RemoveAt(count);
        }
        //now we have the list of the walls which will be decorated in the wallSelect list
        for (int o = 0; o < wallSelect.Count; o++)
        {
            int wallIndex = wallSelect[o];
            int longestLength = 8;
            int juxtaPercentage = 20;
            int maxJuxtapositions = 3;
            bool singleWall = true;
            // Runs at least 8 tiles long go to the multi-decal branch on a roll of 0 to 20, which
            // is 21 out of 100.
            if(walls[wallIndex].z >= longestLength)
            {
                int randomPercent = UnityEngine.Random.Range(0, 100);
                if (randomPercent <= juxtaPercentage)
                {
                    singleWall = false;
                    
                }
            }
            if(singleWall)
            {
                // A single decal must fit within the run's length and its top height (w).
                List<Transform> filteredList = FilterDecals(decals, new Vector2(walls[wallIndex].z, walls[wallIndex].w));
                if (filteredList.Count > 0)
                {
                    int filterSelect = UnityEngine.Random.Range(0, filteredList.Count);
                    Transform chosenDecal = filteredList[filterSelect];
                    PlaceDecal(chosenDecal, walls[wallIndex], direction);
                }
            }
            //else place a few juxtaposed individual decals here for decoration
            else
            {
                // Two or three decals, each given an equal share of the run: 9 tiles split three
                // ways gives segments of 3.
                int totalDecalsToAdd = UnityEngine.Random.Range(2, maxJuxtapositions+1);
                float newLength = walls[wallIndex].z / totalDecalsToAdd;

                //new wall is the wall that the decals will be placed down on, it will get larger for each additional decal added
                Vector4 newWall = new Vector4(walls[wallIndex].x, walls[wallIndex].y, newLength, walls[wallIndex].w);

                Vector2 maxVec = Vector2.zero;
                int maxLength = 3;
                int maxWidth = 3;
                // Lowers maxLength from 3 once for every i in 3..1 with i + 1 > newLength: a
                // segment of 3 gives 2, a segment of 4 or more keeps 3. The decal height limit
                // stays at 3.
                for (int i = maxLength; i > 0; i--)
                {
                    if(i+1 > newLength)
                    {
                        maxLength--;
                    }
                }
                //get the maximum dimension for the new walls new length after juxtaposition is taken into account
                //set the single wall down full length, but varied height from 1 to 3
                List<Transform> filteredList = FilterDecals(decals, new Vector2(maxLength, maxWidth));
                if (filteredList.Count > 0)
                {
                    int filterSelect = UnityEngine.Random.Range(0, filteredList.Count);
                    maxVec = GetDecalDimensions(filteredList[filterSelect]);
                    // All decals in the group are then drawn from prefabs with exactly the
                    // dimensions of one randomly picked fitting decal, so they match in size.
                    filteredList = FilterDecals(decals, maxVec, true);
                    //use the list of decals
                    //using the width dimensions, place each decal down in a x,y tile turn until total is met and get moving dimensions
                    if(filteredList.Count>0)
                    {
                        for (int p = 0; p < totalDecalsToAdd; p++)
                        {
                            int filterSelect2 = UnityEngine.Random.Range(0, filteredList.Count);
                            Transform chosenDecal = filteredList[filterSelect2];
                            PlaceDecal(chosenDecal, newWall, direction);
                            //shifting logic
                            if (direction == "n" || direction == "s")
                            {
                                // Each placement moves the segment one share along the run: along
                                // x for n and s walls, along z for e and w walls.
                                newWall = new Vector4(newWall.x + newLength, newWall.y, newLength, newWall.w);
                            }
                            else
                            {
                                newWall = new Vector4(newWall.x, newWall.y + newLength, newLength, newWall.w);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns an absolute cell height, not a distance from the floor. With buildCeiling on, scans
    /// upward from one above floorPos for the first non-open cell and returns the cell below it:
    /// floor 1 with cells 2 to 5 open and 6 solid gives 5. If the first scanned cell is solid the
    /// result is floorPos; if no non-open cell is found below 50 it is floorPos + 1. With
    /// buildCeiling off, it returns the MapGeneration worldY minus 1.
    /// </summary>
    public int GetCeilingHeight(Vector2 pos)
    {
        //get the closest ceiling tileheight from floorPos
        int lowestCeiling = (int)floorPos + 1;
        float highestCeiling = lowestCeiling;
        World world = this.gameObject.GetComponent<World>();
        if(world.buildCeiling)
        {
            for (int h = lowestCeiling; h < 50; h++)
            {
                //if tile is clear, get 1 less
                if (map3dNoPillars[(int)pos.x, h, (int)pos.y] != 1)
                {
                    highestCeiling = h -1;
                    break;
                }
            }
        }
        else
        {
            //if ceiling isnt built, set to world height -1
            MapGeneration mapGen = this.gameObject.GetComponent<MapGeneration>();
            highestCeiling = mapGen.worldY - 1;
        }
        return (int)highestCeiling;
    }

    void PlaceDecal(Transform decal, Vector4 wall, string dir)
    {
        //get the decal dimensions and place it right against the wall (vector4 stores increase)
        //height of decal is halfway up regardless of decal size
        float midY = 2.0f;
        // The decal's bottom edge stays at height 2, because its centre goes at 2 plus half its
        // height: a decal 2 tall is centred at 3.
        Vector2 decalDim = GetDecalDimensions(decal);
        float yPos = midY + (decalDim.y / 2);

        Quaternion rotation = Quaternion.identity;
        //default placement of decal
        Vector3 loc = new Vector3();

        if (dir == "n")
        {
            // Along the wall the decal is centred one tile past the run's start plus half its
            // length, so a run from x 4 of length 6 centres at 8. North decals sit just on the -z
            // side of the wall's z. South decals sit one tile further plus the offset and are
            // turned 180 degrees; east and west work the same way along x at 90 and 270 degrees.
            loc = new Vector3(wall.x + (wall.z / 2) + 1, yPos, wall.y - decalSurfaceOffset);
            rotation = Quaternion.Euler(0f, 0.0f, 0.0f);
        }
        else if (dir == "s")
        {
            loc = new Vector3(wall.x + (wall.z / 2) + 1, yPos, wall.y + 1 + decalSurfaceOffset);
            rotation = Quaternion.Euler(0f, 180f, 0.0f);
        }
        else if (dir == "e")
        {
            loc = new Vector3(wall.x - decalSurfaceOffset, yPos, wall.y + (wall.z / 2) + 1);
            rotation = Quaternion.Euler(0f, 90f, 0.0f);
        }
        else if (dir == "w")
        {
            loc = new Vector3(wall.x + 1 + decalSurfaceOffset, yPos, wall.y + (wall.z / 2) + 1);
            rotation = Quaternion.Euler(0f, 270f, 0.0f);
        }

        //take decal location and imagine it in 3d space and test if theres a wall behind it or on either corner, if not, dont use it
        if (this.IsWallBehindDecal(loc, dir))
        {
            // Spawned only when the cell behind the decal is not open.
            Instantiate(decal, loc, rotation);
        }
    }

    /// <summary>
    /// Truncates the decal position and looks one cell behind it in its facing direction; an open
    /// cell means there is no wall, so the decal is rejected. With the surface offset under one
    /// tile the lookup lands on the wall tile. For a wall at z 10, a north decal at 9.999 truncates
    /// to 9 and checks 10, and a south decal at 11.001 truncates to 11 and checks 10.
    /// </summary>
    bool IsWallBehindDecal(Vector3 pos, string dir)
    {
        bool clearToInstantiate = true;
        //decal just has to see if theres a wall where decal is or its turned over in air, nothing else to worry about here
        if (dir == "n")
        {
            // The check uses the decal's centre height, so a wall too low to reach it also rejects
            // the decal.
            if (map3dNoPillars[(int)pos.x, (int)pos.y, (int)pos.z + 1] == 1)
            {
                clearToInstantiate = false;
            }
        }
        else if (dir == "s")
        {
            if (map3dNoPillars[(int)pos.x, (int)pos.y, (int)pos.z - 1] == 1)
            {
                clearToInstantiate = false;
            }
        }
        else if (dir == "e")
        {
            if (map3dNoPillars[(int)pos.x + 1, (int)pos.y, (int)pos.z] == 1)
            {
                clearToInstantiate = false;
            }
        }
        else if (dir == "w")
        {
            if (map3dNoPillars[(int)pos.x - 1, (int)pos.y, (int)pos.z] == 1)
            {
                clearToInstantiate = false;
            }
        }
        return clearToInstantiate;
    }

    Vector2 GetDecalDimensions (Transform t)
    {
        //get size of decal by reading what decoration script has as its sprite dimensions
        Vector2 returnVal = new Vector2();
        // x is treated as the decal's width along the wall and y as its height, in tiles.
        var decoPub = t.GetComponent<DecorationObject>();
        returnVal = decoPub.spriteDimensions;
        return returnVal;
    }

    /// <summary>
    /// Without equalToSize, keeps decals no larger than size on either axis; with it, keeps only
    /// exact matches.
    /// </summary>
    List<Transform> FilterDecals(List<Transform> decals, Vector2 size, bool equalToSize = false)
    {
        var newList = new List<Transform>();
        foreach (Transform decal in decals)
        {
            Vector2 decalDimension = GetDecalDimensions(decal);
            if (!equalToSize)
            {
                if (decalDimension.x <= size.x && decalDimension.y <= size.y)
                {
                    newList.Add(decal);
                }
            }else if(equalToSize)
            {
                if (decalDimension.x == size.x && decalDimension.y == size.y)
                {
                    newList.Add(decal);
                }
            }
        }
        return newList;
    }

    /// <summary>
    /// Returns the bounding box of the room's tiles before the zero terminator as (min x, min z,
    /// max x, max z). It uses the pillar-free container unless noPillars is false. A room with no
    /// tiles yields the terminator's zero values.
    /// </summary>
    public Vector4 GetRoomRect(int i, bool noPillars = true)
    {
        //gets x and z start point and x and z end point
        Vector3[,] container;
        if (noPillars == true)
        {
            container = roomContainerNoPillars;
        }
        else
        {
            container = roomContainer;
        }
        int count = 0;
        while (container[i, count] != new Vector3(0, 0, 0))
        {
            count++;
        }

        float roomRectXStart = container[i, 0].x;
        float roomRectXEnd = container[i, 0].x;
        float roomRectZStart = container[i, 0].z;
        float roomRectZEnd = container[i, 0].z;
        for (int k = 0; k < count; k++)
        {
            if (roomRectXStart >= container[i, k].x)
            {
                roomRectXStart = container[i, k].x;
            }
            if (roomRectXEnd <= container[i, k].x)
            {
                roomRectXEnd = container[i, k].x;
            }
            if (roomRectZStart >= container[i, k].z)
            {
                roomRectZStart = container[i, k].z;
            }
            if (roomRectZEnd <= container[i, k].z)
            {
                roomRectZEnd = container[i, k].z;
            }
        }
        Vector4 containerPoint = new Vector4(roomRectXStart, roomRectZStart, roomRectXEnd, roomRectZEnd);
        return containerPoint;
    }

    /// <summary>
    /// Sums difRanking over the selection; SpawnObjects compares this sum with the difficulty
    /// window.
    /// </summary>
    int DifficultyRank(Transform[] t)
    {
        int returnVal = 0;

        for(int i  =0; i < t.Length; i++)
        {
            var avpv = t[i].GetComponent<AI_PlacementVars>();
            returnVal += avpv.difRanking;
        }

        return returnVal;
    }

    void SetRoomObjects(GameObject[] rooms)
    {

    }

    void SetMap(byte[,] m)
    {
        // Keeps the caller's array itself, so later changes the caller makes show up here.
        map = m;
    }

    public void SetMap3d(byte[,,] m)
    {
    }

    public void SetNoPillarsMap3d(byte[,,] map3d)
    {
        //copy the given map into the no pillars map
        int xLength = map3d.GetLength(0);
        // Copies every cell into a new array, so later changes to the caller's map do not reach
        // this one.
        int yLength = map3d.GetLength(1);
        int zLength = map3d.GetLength(2);

        map3dNoPillars = new byte[xLength, yLength, zLength];

        for (int x = 0; x < xLength; x++)
        {
            for (int y = 0; y < yLength; y++)
            {
                for (int z = 0; z < zLength; z++)
                {
                    map3dNoPillars[x, y, z] = map3d[x, y, z];

                }
            }
        }
    }

    void SetRoomContainer(Vector3[,] rc)
    {
        // Keeps the caller's array; each room row must end in a zero vector for the tile-counting
        // loops.
        roomContainer = rc;
    }

    public void SetRoomContainerNoPillars(Vector3 [,] rc)
    {
        // Keeps the caller's array; GetRoomRect reads this one by default, so its rows also need
        // the zero-vector terminator.
        roomContainerNoPillars = rc;
    }

    void SetRoomCount(int i)
    {
        // The value is the index of the last room, and every room loop runs up to it inclusive.
        numberOfRooms = i;
    }

    public void SetCurrentDifficultyLevel(int i)
    {
        // Must be a valid index into difficultyCurve and enemiesPerRoom.
        currentDifficultyLevel = i;
    }
    public int GetCurrentDifficultyLevel()
    {
        return currentDifficultyLevel;
    }
}

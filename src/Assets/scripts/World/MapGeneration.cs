using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;

public class MapGeneration : MonoBehaviour {

	/// <summary>
	/// Indexed [x, z], though the loops name the second index y. 3 is unfilled, 1 floor or tunnel,
	/// 2 door or elevator area, 10 room centre, 20 room border, 11 and up fill blocks, 21 and up
	/// pillars.
	/// </summary>
	public byte[,] map;
	/// <summary>
	/// Indexed [x, layer, z] with the same coding, plus room palette values from 5 up written by
	/// AutoTileLevel.
	/// </summary>
	public byte[,,] map3d;

	/// <summary>
	/// Each face array holds a (tile index, palette index) pair per cell, read through the
	/// Get...Face methods.
	/// </summary>
	Vector2[,,] map3dNorthFace;
	Vector2[,,] map3dSouthFace;
	Vector2[,,] map3dEastFace;
	Vector2[,,] map3dWestFace;
	Vector2[,,] map3dTopFace;
	Vector2[,,] map3dBottomFace;

	/// <summary>
	/// 1 where DigRoom placed a door, otherwise 0.
	/// </summary>
	public byte[,] doorContainer;
	public int worldSeed;

	//PLACE ROOMS
	public int maxNumOfRooms = 6;
	public int minNumOfRooms = 4;
	private int roomCount;
	public int minRoomSize;
	public int maxRoomSize;

	//LEVEL TYPES
	public enum LevelType
	{
		RAndD1,
		RAndD2,	
		Offices1,
		Offices2,
		Medical1,
		Medical2,
		Armory1,
		Armory2
	};

	//WORLD
	public int worldX = 16;
	public int worldY = 16;
	public int worldZ = 16;
	public int minCeilingHeight = 6;
	public int maxCeilingHeight = 12;
	public int tunnelCeilingHeight = 6;
	public int externalWallThickness = 5;
	public int oddsOfAPillar = 30;

	//PILLARS
	public int minPillarSize = 2;
	public int maxPillarSize = 4;
	public int minPillarGap = 4;
	public bool squarePillarsOnly = true;

	public GameObject roomPrefab;
	LevelAttributes levelAttribs;
	public LevelType[] levelTypes;
	public int[] levelDecorationIndex;

	Transform levelType;

	GameObject[] roomObjects;

	//PATH - TurnGrayToRed hallway
	List<Vector2> currentPath;
	int[,] cost;
	List<Vector2> roomCenters = new List<Vector2>();

	//ROOM CONTAINER - yIndex, xyIndex
	Vector3[,] roomContainer;
	bool lastRoomPlaced;
	int floorHeight;
	bool buildCeiling;

	//WALLS
	private int[] wallYBreakdown1Height;

	private int[] wallYBreakdown2Height;

	private int[] wallYBreakdown3Height;

	private int[] wallYBreakdown4Height;

	private int[] wallYBreakdown5Height;

	private int[] wallYBreakdown6Height;

	private int[] wallYBreakdown7Height;

	private int[] wallYBreakdown8Height;

	private int[] wallYBreakdown9Height;

	private int[] wallYBreakdown10Height;

	private int[] wallYBreakdown11Height;

	private int[] wallYBreakdown12Height;


	//TILESHEET

	List<int> pillarIndexes;

	List<int> wallSectionIndexes;

	List<int> singlesIndexes;

	List<int> singleHeightSectionIndexes;

	List<int> rectYPositions;

	List<int> ceilingIndexes;

	List<int> floorIndexes;

	/// <summary>
	/// Each wallYBreakdownNHeight lists row heights that sum to N, for BreakRectIntoRows.
	/// </summary>
	void Awake() {
		wallYBreakdown1Height = new int[] { 1 };

		wallYBreakdown2Height = new int[] { 2 };

		wallYBreakdown3Height = new int[] { 2, 1 };

		wallYBreakdown4Height = new int[] { 1, 3 };

		wallYBreakdown5Height = new int[] { 2, 3 };

		wallYBreakdown6Height = new int[] { 1, 4, 1 };

		wallYBreakdown7Height = new int[] { 4, 2, 1 };

		wallYBreakdown8Height = new int[] { 2, 5, 1 };

		wallYBreakdown9Height = new int[] { 3, 5, 1 };

		wallYBreakdown10Height = new int[] { 3, 1, 2, 4 };

		wallYBreakdown11Height = new int[] { 2, 2, 5, 2 };

		wallYBreakdown12Height = new int[] { 3, 1, 3, 3, 2 };

		// These lists hold base tile indexes. AutoTileRect adds 0 to 2 to pillar and single-height
		// bases and 0 to 8 to wall-section bases.
		pillarIndexes = new List<int> {24,27,30,33,36};

		wallSectionIndexes = new List<int> {6,15};

		singlesIndexes = new List<int> {39,40,41,42,43,44,45,46,47,48};

		singleHeightSectionIndexes = new List<int> {0,3};

		ceilingIndexes = new List<int> {61};

		floorIndexes = new List<int> {49};
	}

	void Start () 
	{
		StartCoroutine (GenerateMap());
	}

	/// <summary>
	/// Builds the level in a fixed order. Every Random roll comes after GenerateWorldSeed, so a
	/// seed reproduces a layout only while the sequence of rolls stays the same; adding or
	/// reordering a roll shifts all later results. The yields let the remaining stages resume on
	/// later frames.
	/// </summary>
	IEnumerator GenerateMap() 
	{
		//ACTIVATE LOADING PANEL
		GameObject loadingPanel = GameObject.Find("LoadingPanel");
		LoadingPanelController loadingPanelCon = loadingPanel.GetComponent<LoadingPanelController>();
		loadingPanelCon.ActivateLoadingPanel();

		DecideLevelType();
		//SET COMPONENTS
		EntityPlacement entityPlacement = gameObject.GetComponent<EntityPlacement>();
		World world = gameObject.GetComponent<World>();

		// Seeding has to come before the room-count roll below.
		GenerateWorldSeed();

		//DIFFICULTY: the raided bunker's, rising with each floor
		GameObject gameControlObj = GameObject.Find("GameControl");
		// The difficulty handed to EntityPlacement is the saved difficulty plus the current level
		// number.
		entityPlacement.SetCurrentDifficultyLevel(gameControlObj.GetComponent<SimSaveLoad>().GetCurrentDifficultyLevel() + gameControlObj.GetComponent<LevelManager>().GetCurrentLevel());

		//SELECT RANDOM ROOMCOUNT
		roomCount = Random.Range(minNumOfRooms, maxNumOfRooms + 1);

		//INITIALIZE CONTAINERS
		map = new byte[worldX, worldZ];
		map3d = new byte[worldX, worldY, worldZ];
		map3dNorthFace = new Vector2[worldX, worldY, worldZ];
		map3dSouthFace = new Vector2[worldX, worldY, worldZ];
		map3dEastFace = new Vector2[worldX, worldY, worldZ];
		map3dWestFace = new Vector2[worldX, worldY, worldZ];
		map3dTopFace = new Vector2[worldX, worldY, worldZ];
		map3dBottomFace = new Vector2[worldX, worldY, worldZ];
		doorContainer = new byte[worldX, worldZ];

		//floor height 
		floorHeight = worldY - world.ceilingHeight;
		// floorHeight, set above, is the map3d layer rooms start on. A worldY of 16 with a World
		// ceilingHeight of 12 puts floors at layer 4.
		buildCeiling = world.buildCeiling;


		//FILL MAP WITH EMPTY
		FillMap();

		//PLACE ROOMS
		PlaceRooms();

		//PLACE TUNNELS
		PlaceTunnels();

		//DIG ELEVATOR ROOMS
		DigElevatorRooms();
		// map3d and roomContainer are handed over here, before PlacePillars writes pillar values
		// into map3d.
		entityPlacement.SetNoPillarsMap3d(map3d);
		entityPlacement.SetRoomContainerNoPillars(roomContainer);

		//PLACE PILLARS
		PlacePillars();
		entityPlacement.LevelType = levelType.name;

		//AUTOTILE
		AutoTileLevel();

		//SET FOR ELEVATOR ROOM TO BE GENERATED
		TileElevatorRooms();

		//WORLD
		gameObject.SendMessage ("SetWorldX", worldX, SendMessageOptions.RequireReceiver);
		// RequireReceiver makes Unity log an error when no component on this GameObject has the
		// named method.
		gameObject.SendMessage ("SetWorldY", worldY, SendMessageOptions.RequireReceiver);
		gameObject.SendMessage ("SetWorldZ", worldZ, SendMessageOptions.RequireReceiver);
		gameObject.SendMessage ("SetRoomContainer", roomContainer, SendMessageOptions.RequireReceiver);
		gameObject.SendMessage ("SetHallwayCeilingHeight", tunnelCeilingHeight, SendMessageOptions.RequireReceiver);

		//Back to world
		world.BuildRooms3d(map3d);
			
		//BUILD DOORS
		DoorPlacement doorPlacement = GetComponent<DoorPlacement>();
		doorPlacement.SetMap3d(map3d);

		gameObject.SendMessage ("BuildElevators", map, SendMessageOptions.RequireReceiver);
		gameObject.SendMessage ("BuildDoors", doorContainer, SendMessageOptions.RequireReceiver);

		//LIGHTS
		yield return new WaitForSeconds (.5f);
		BuildLights();

		//ROOM OBJECTS
		gameObject.SendMessage ("SetRoomObjects", roomObjects, SendMessageOptions.RequireReceiver);

		yield return new WaitForSeconds (.1f);

		//POPULATE WORLD - ENTITIES
		world.PopulateWorld(map);
		yield return new WaitForSeconds (.6f);
		world.PlacePosters ();

		yield return new WaitForSeconds (.2f);

		//RANDOMLY PLACE RED KEYCARD
		//AN AI MUST SPAWN WITH THE RED KEYCARD
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		// Only the first enemy found with an AI_DropManager gets the initial drop; if none has
		// one, no enemy gets it.
		for (int i = 0; i < enemies.Length; i++)
		{
			if (enemies[i].GetComponent<AI_DropManager>())
			{
				AI_DropManager dropMgr = enemies[i].GetComponent<AI_DropManager>();
				dropMgr.SetInitialDrop();

				break;
			}
		}

		yield return new WaitForSeconds (1.2f);
		GameObject gameControl = GameObject.Find("GameControl");
		PauseGame pauseGame = gameControl.GetComponent<PauseGame>();
		pauseGame.InitializedObjects();
	}

	void GenerateWorldSeed()
	{
		// A nonzero worldSeed set on the component overrides the saved floor seed.
		if (worldSeed == 0)
		{
			//Grab seed from SimSaveLoad
			GameObject gobjGameControl = GameObject.Find("GameControl");
			SimSaveLoad simSaveLoad = gobjGameControl.GetComponent<SimSaveLoad>();

			//set seed to gamecontrol seed
			worldSeed = simSaveLoad.GetCurrentFloorSeed();
		}

		Random.seed = worldSeed;

		Debug.Log("WorldSeed = " + worldSeed);
	}

	/// <summary>
	/// Starts every map and map3d cell at 3, the value NoOverlaps and AutoTileLevel treat as
	/// unfilled, and clears doorContainer.
	/// </summary>
	void FillMap()
	{
		for (int x = 0; x < worldX; x ++) {

			for(int y = 0; y < worldZ; y ++)
			{
				map[x, y] = 3;
				doorContainer[x, y] = 0;

				for (int h = 0; h < worldY; h++)
				{
					map3d[x, h, y] = 3;
				}
			}
		}
	}

	/// <summary>
	/// Places room 0 first, then the corner room at index roomCount - 1 (one attempt only), then
	/// fills indices 1 to roomCount - 2. The count sent by SetRoomCount covers room 0 and the rooms
	/// from the loop but not the corner room. Rooms that never fit keep a zero-width rectangle,
	/// which AutoTileLevel skips.
	/// </summary>
	void PlaceRooms()
	{
		int roomCountNum = 0;
		int loops = 0;

		//INITIALIZE ROOM OBJECTS - this has to be after roomCount is decided
		roomObjects = new GameObject[roomCount];

		for (int i = 0; i < roomCount; i++) 
		{
			//======================================
			//ROOM OBJECT INSTANTIATION
			//======================================
			roomObjects[i] = (GameObject)Instantiate(roomPrefab, Vector3.zero, Quaternion.identity);
		}

		// Each room gets maxRoomSize squared slots in roomContainer, so a maxRoomSize of 12 gives
		// 144 slots.
		int roomInterior = maxRoomSize * maxRoomSize;

		roomContainer = new Vector3[roomCount, roomInterior];

		//PLACE 1ST ROOM
		if (PlaceRectRoom(roomCountNum))
		{
			roomCountNum++;
		}

		//PLACE LAST ROOM IN CORNER INSTEAD OF NEXT TO 1ST
		if (PlaceRectRoom(roomCount - 1))
		{
		}

		//PLACE THE REST OF THE ROOMS
		while (roomCountNum < roomCount - 1)
		{
			loops++;

			//PLACE ROOM
			if (PlaceRectRoom(roomCountNum))
			{
				roomCountNum++;
			}

			//BREAK IF LOOPS ARE GREATER THAN 1000
			if (loops > 1000)
			{
				Debug.Log("Break in PlaceRooms - placed rooms = " + roomCountNum);
				// After 1000 attempts the remaining indices are left unplaced rather than looping
				// forever on a crowded map.
				break;
			}
		}

		//SET ROOM COUNT
		gameObject.SendMessage ("SetRoomCount", roomCountNum, SendMessageOptions.RequireReceiver);
	}

	/// <summary>
	/// Rooms use Rect(x, y, w, h) with y as the top row, and the floor spans rows y - 1 down to y -
	/// h. Returns false and digs nothing when NoOverlaps finds a non-3 tile.
	/// </summary>
	bool PlaceRectRoom(int i)
	{
		// Sides run from minRoomSize to maxRoomSize - 1, since int Random.Range excludes the
		// maximum.
		int w = Random.Range(minRoomSize, maxRoomSize);
		int h = Random.Range(minRoomSize, maxRoomSize);

		int asymmetricalOdds = 40;
		int randChance = Random.Range(0, 100);
		// 40% of rooms are stretched. Rolls below 20 give wide, shallow rooms and the rest narrow,
		// deep ones. The short side is minRoomSize - 2 or minRoomSize - 1 and the long side
		// maxRoomSize - 2 or maxRoomSize - 1.
		if (randChance < asymmetricalOdds)
		{
			if (randChance < asymmetricalOdds / 2)
			{
				w = Random.Range(maxRoomSize - 2, maxRoomSize);
				h = Random.Range((minRoomSize - 2), minRoomSize);
			}
			else
			{
				w = Random.Range((minRoomSize - 2), minRoomSize);
				h = Random.Range(maxRoomSize - 2, maxRoomSize);
			}
		}

		// x keeps the full width plus externalWallThickness clear of both edges. y is the top row,
		// so it starts at h + externalWallThickness to keep the bottom row inside the margin.
		int x = Random.Range(externalWallThickness, worldX - (w + externalWallThickness));
		int y = Random.Range(h + externalWallThickness, worldZ - externalWallThickness);
		Rect room = new Rect(x, y, w, h);

		//1st ROOM
		if (i == 0)
		{
			// Room 0 ignores the roll above and is pinned at the low corner
			// (externalWallThickness, h + externalWallThickness). Its sides run from minRoomSize
			// to minRoomSize + externalWallThickness - 1.
			w = Random.Range(minRoomSize, minRoomSize + externalWallThickness);
			h = Random.Range(minRoomSize, minRoomSize + externalWallThickness);
			room = new Rect(externalWallThickness, (h + externalWallThickness), w, h);
		}
		//LAST ROOM
		else if (i == roomCount - 1 && !lastRoomPlaced) // if not at final room, keep rolling
		{
			//necessary so the last room is way from the first
			room = new Rect(worldX - (w + externalWallThickness), worldZ - externalWallThickness, w, h); 
			// The corner room is pushed against the high-x, high-z margin, opposite room 0. Once
			// it fits, lastRoomPlaced stays true and later calls for that index take the random
			// rect instead.
			lastRoomPlaced = NoOverlaps(room); // only true if weve placed the last room
		}

		//CHECK IF ALLOWED TO DIG
		if (NoOverlaps(room))
		{
			DigRoom(room, i);
			return true;
		}
		else return false;
	}

	/// <summary>
	/// True only if every tile is still 3 from one column left to one column right of the room, and
	/// from row y down to y - h - 1. Existing rooms are ringed with 20 border tiles, so a new room
	/// has to clear those rings, not just their floors.
	/// </summary>
	bool NoOverlaps(Rect room)
	{
		int count = 0;

		//SET VALUE
		int xPoint = (int)room.x;
		int yPoint = (int)room.y;
		int width = (int)room.width;
		int height = (int)room.height;

		//CHECK ROOM SPACE TO ENSURE FREE
		for (int x = (xPoint - 1); x < (width + xPoint + 1); x++)
		{
			for (int y = yPoint; y > yPoint - (height + 2); y--)
			{
				if (map[x, y] != 3) //3 is empty tile
				{
					count++;
				}
			}
		}

		//RETURN IF FREE
		if (count > 0)
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	/// <summary>
	/// Digs room roomNumber, records its floor tiles, rings it with border tiles, picks doors and
	/// marks its centre. FillRoomContainer has to run before the border pass. That pass writes 20
	/// over the room's own top row (yPoint - 1) and left column (xPoint), and only tiles still at 1
	/// are recorded. The border writes reach three columns left of the room, two columns past its
	/// right edge, two rows above yPoint and two below the bottom row. externalWallThickness must
	/// therefore be at least 3 for rooms against the margin to stay inside the map.
	/// </summary>
	void DigRoom(Rect room, int roomNumber)
	{
		int xPoint = (int)room.x;
		int yPoint = (int)room.y;
		int width = (int)room.width;
		int height = (int)room.height;
		int count = 0;

		Room_Attributes roomAttribs = roomObjects[roomNumber].GetComponent<Room_Attributes>();
		roomAttribs.rectangle = room;

		int ceilingHeight = Random.Range (minCeilingHeight, maxCeilingHeight);
		// With buildCeiling off the room reaches the top of map3d: floorHeight + (worldY -
		// floorHeight) = worldY.
		if (!buildCeiling)
		{
			ceilingHeight = worldY - floorHeight;
		}

		//placeholders since ranges are set only for initial generation
		int fromFloorIndexMax = 4;

		// Range(1, 4) yields 1 to 3 (T, L, plus). Room 0 and the corner room are always plain
		// rectangles.
		int roomFillType = Random.Range (1, fromFloorIndexMax);

		if(roomNumber == 0 || roomNumber == roomCount-1)
		{
			roomFillType = 0;
		}

		switch (roomFillType) 
		{
			case 0:
				DigRectangleRoom(xPoint, yPoint, width, height, ceilingHeight, roomNumber);
				break;
			case 1:
				DigTRoom(xPoint, yPoint, width, height, ceilingHeight, roomNumber);
				break;
			case 2:
				DigLRoom(xPoint, yPoint, width, height, ceilingHeight, roomNumber);
				break;
			case 3:
				DigPlusRoom(xPoint, yPoint, width, height, ceilingHeight, roomNumber);
				break;
		}

		//FILL ROOM CONTAINER
		FillRoomContainer(xPoint, yPoint, width, height, count, roomNumber);

		//STORE AWAY ROOM AND TUNNELS
		for (int x = xPoint -2; x < width+xPoint +4; x++)
		{
			//NORTH TO SOUTH
			map[x-1, yPoint] = 20;
			map[x-1, yPoint - height - 1] =20;
			//SET TWO SO THAT YOU KNOW TO ALWAYS SET A DOOR - UPDATED ROOM PLACEMENT, THIS CLUTTERS HALLWAYS
			map[x-1, yPoint + 1] =20;
			map[x-1, yPoint -1] = 20;
		}

		for (int y = yPoint +2; y > yPoint - height - 3; y--)
		{
			//WEST TO EAST
			map[xPoint - 1, y] = 20;
			map[xPoint + width, y] = 20;
			//SET TWO SO THAT YOU KNOW TO ALWAYS SET A DOOR
			map[xPoint - 2, y] = 20;
			map[xPoint, y] = 20;
		}


		//SET RANDOM DOOR TILES
		int maxNumOfDoors = 8;
		// Up to 8 door picks land on the border rows and columns just outside the room. A pick on
		// an unfilled (3) tile is retried and not counted. Picking the same tile twice still
		// counts, so a room can end up with fewer than 8 distinct doors.
		for (int doorCount = 0; doorCount < maxNumOfDoors; doorCount++)
		{
			int doorPointX = 0;
			int doorPointY = 0;

			int loosenDoorPlacement = 2;

			if (Random.Range (0f, 1f) > 0.5f)
			{
				if (Random.Range (0f, 1f) > 0.5f)
				{
					doorPointY = yPoint;
				}
				else
				{
					doorPointY = yPoint - height - 1;
				}

				// Int Random.Range excludes its upper bound, so doors sit 2 to width - 3 tiles
				// from the room's left edge and stay off the corners. A width of 10 gives offsets
				// 2 to 7.
				doorPointX = xPoint + Random.Range (loosenDoorPlacement, width - loosenDoorPlacement);
			}
			else
			{
				if (Random.Range (0f, 1f) > 0.5f)
				{
					doorPointX = xPoint - 1;
				}
				else
				{
					doorPointX = xPoint + width;
				}

				// Same rule down the side walls: 2 to height - 3 rows below yPoint.
				doorPointY = yPoint - Random.Range (loosenDoorPlacement, height - loosenDoorPlacement);
			}

			//SET TILE TO DOOR
			if (map[doorPointX,doorPointY] == 3)
			{
				doorCount--;
			}
			else
			{
				map[doorPointX, doorPointY] = 2;
				doorContainer[doorPointX, doorPointY] = 1;
			}
		}

		//SET YELLOW CROSS
		int crossX = xPoint + width / 2;
		int crossY = yPoint - height / 2;

		map[crossX, crossY] = 10;
		roomCenters.Add(new Vector2(crossX, crossY));
	}

	/// <summary>
	/// Marks floor as 1 in map, and in map3d from floorHeight up to floorHeight + height.
	/// containerCount is raised before each write, so slot 0 is skipped and slots 1 to w * h are
	/// filled. A 5 x 4 room uses slots 1 to 20. FillRoomContainer later rewrites from slot 0.
	/// </summary>
	void DigRectangleRoom(int xPoint, int yPoint, int w, int h, int height, int roomNumber)
	{
		//INITIALIZE OFFSET COUNTER FOR ROOM CONTAINER
		int containerCount = 0;

		//two nested loops that double as INSIDE and OUTSIDE
		for (int x = xPoint; x < (w + xPoint); x++) 
		{
			for (int y = yPoint - 1; y > (yPoint - h - 1); y--) 
			{
				//marking map
				map[x, y] = 1;

				//INCREASE COUNT
				containerCount++;

				//SET TO ROOM CONTAINER
				roomContainer[roomNumber, containerCount] = new Vector3(x, 0, y);

				//MARKS 3d MAP - could nest this within the second y for loop - but need to plus floorHeight since its turning a 2d map into 3d
				for (int z1 = floorHeight; z1 < (floorHeight + height); z1++)
				{
					map3d[x, z1, y] = 1;
				}

			}
		}
	}

	/// <summary>
	/// Digs a rectangle, then fills two equal blocks back in along one side. Rolls 0 and 1 put them
	/// in the two top or two bottom corners, rolls 2 and 3 in the two left or two right corners.
	/// </summary>
	void DigTRoom(int xPoint, int yPoint, int w, int h, int height, int roomNumber)
	{
		//draw rectangle first
		DigRectangleRoom (xPoint, yPoint, w, h, height, roomNumber);

		int paintOrEmpty = Random.Range(0, 4);
		Vector2 firstSquareCoords = new Vector2(xPoint, yPoint);
		Vector2 firstSquareFill = new Vector2(5, 5);
		Vector2 secondSquareCoords = new Vector2(xPoint + w - 5, yPoint);
		Vector2 secondSquareFill = new Vector2(5, 5);

		int maxX = w / 3;
		int maxY = h / 3;

		int firstX = xPoint; // lockedXpoint
		int firstY = yPoint; // lockedYpoint
		int secondX = xPoint; // lockedXpoint
		int secondY = yPoint; // lockedyPoint

		int minX = 4;
		int minY = 6;

		int randFirstSquareFillX = Random.Range (minX, maxX);
		int randFirstSquareFillY = Random.Range (minY, maxY - 2);

		//This opening is outside of the "paintOrEmpty" if statement
		if (paintOrEmpty < 2)
		{
			
			firstSquareFill = new Vector2 (randFirstSquareFillX, randFirstSquareFillY);
			secondSquareFill = new Vector2 (randFirstSquareFillX, randFirstSquareFillY);

			if (paintOrEmpty == 0)
			{
				firstX = xPoint;
				firstY = yPoint;
				firstSquareCoords = new Vector2 (firstX, firstY);

				secondX = xPoint + w - randFirstSquareFillX;
				secondY = yPoint;
				secondSquareCoords = new Vector2 (secondX, secondY);
			}
			else if (paintOrEmpty == 1)
			{
				firstX = xPoint;
				firstY = yPoint - h + randFirstSquareFillY;
				firstSquareCoords = new Vector2 (firstX, firstY);

				secondX = xPoint + w - randFirstSquareFillX;
				secondY = yPoint - h + randFirstSquareFillY;
				secondSquareCoords = new Vector2 (secondX, secondY);
			}
		}
		else
		{
			int randSecondSquareFillX = Random.Range (minX, maxX - 2);
			int randSecondSquareFillY = Random.Range (minY, maxY - 2);
			firstSquareFill = new Vector2 (randSecondSquareFillX, randSecondSquareFillY);
			secondSquareFill = new Vector2 (randSecondSquareFillX, randSecondSquareFillY);

			if (paintOrEmpty == 2)
			{
				firstX = xPoint;
				firstY = yPoint;
				firstSquareCoords = new Vector2 (firstX, firstY);

				secondX = xPoint;
				secondY = yPoint - h + randSecondSquareFillY;
				secondSquareCoords = new Vector2 (secondX, secondY);
			}
			else if (paintOrEmpty == 3)
			{
				firstX = xPoint + w - randSecondSquareFillX;
				firstY = yPoint;
				firstSquareCoords = new Vector2 (firstX, firstY);

				secondX = xPoint + w - randSecondSquareFillX;
				secondY = yPoint - h + randSecondSquareFillY;
				secondSquareCoords = new Vector2 (secondX, secondY);
			}
		}

		// Fill blocks get one value per fill index, starting at 11. With 5 fill indexes the roll
		// is 11 to 15, the range GetTileIndex maps back to GetTilesheetFillIndexes.
		int tilesheetFillIndexStep = Random.Range(11, levelAttribs.GetTilesheetFillIndexes().Length + 11);
		FillRectangle(firstSquareCoords, firstSquareFill, floorHeight + height, (byte)tilesheetFillIndexStep);
		tilesheetFillIndexStep = Random.Range(11, levelAttribs.GetTilesheetFillIndexes().Length + 11);
		FillRectangle(secondSquareCoords, secondSquareFill, floorHeight + height, (byte)tilesheetFillIndexStep);
	}

	/// <summary>
	/// Fills one corner block, leaving an L-shaped floor. Each side of the block is 4 up to half
	/// the room's side minus 1. Orientations 0 to 3 are top-left, top-right, bottom-left,
	/// bottom-right.
	/// </summary>
	void DigLRoom(int xPoint, int yPoint, int w, int h, int height, int roomNumber)
	{
		//draw rectangle first
		DigRectangleRoom (xPoint, yPoint, w, h, height, roomNumber);

		int minSize = 4;
		int maxX = w / 2;
		int maxY = h / 2;

		int randFillX = Random.Range (minSize, maxX);
		int randFillY = Random.Range (minSize, maxY);

		Vector2 iLCoords = new Vector2 (xPoint, yPoint);
		Vector2 iLFill = new Vector2 (randFillX, randFillY);

		int DLOrientation = Random.Range (0, 4);
		if (DLOrientation == 0)
		{
			iLCoords = new Vector2 (xPoint, yPoint);
		}
		else if (DLOrientation == 1)
		{
			iLCoords = new Vector2 (xPoint + w - randFillX, yPoint);
		}
		else if (DLOrientation == 2)
		{
			iLCoords = new Vector2 (xPoint, yPoint - h + randFillY);
		}
		else if (DLOrientation == 3)
		{
			iLCoords = new Vector2 (xPoint + w - randFillX, yPoint - h + randFillY);
		}

		int tilesheetFillIndexStep = Random.Range(11, levelAttribs.GetTilesheetFillIndexes().Length + 11);
		FillRectangle(iLCoords, iLFill, floorHeight + height, (byte)tilesheetFillIndexStep);
	}

	/// <summary>
	/// Fills the same-size block into all four corners, leaving a plus-shaped floor. Block sides
	/// run from 2 to max(3, side / 3) - 1, so w = 12 gives sides of 2 or 3.
	/// </summary>
	void DigPlusRoom(int xPoint, int yPoint, int w, int h, int height, int roomNumber)
	{
		//draw rectangle first
		DigRectangleRoom (xPoint, yPoint, w, h, height, roomNumber);

		//make sure its at least 3x3
		int minSize = 3;
		int maxX = w / 3;
		int maxY = h / 3;

		if(maxX < minSize) {maxX = minSize;}
		if(maxY < minSize) {maxY = minSize;}

		int randFillX = Random.Range ((minSize-1), maxX);
		int randFillY = Random.Range ((minSize-1), maxY);

		Vector2 randSize = new Vector2 (randFillX, randFillY);
		Vector2 randOrigin = new Vector2 (xPoint, yPoint);

		int tilesheetFillIndexStep = Random.Range(11, levelAttribs.GetTilesheetFillIndexes().Length + 11);
		FillRectangle(randOrigin, randSize, floorHeight + height, (byte)tilesheetFillIndexStep); //1st

		randOrigin = new Vector2 (xPoint + w - randFillX, yPoint);
		tilesheetFillIndexStep = Random.Range(11, levelAttribs.GetTilesheetFillIndexes().Length + 11);
		FillRectangle(randOrigin, randSize, floorHeight + height, (byte)tilesheetFillIndexStep); //2nd

		randOrigin = new Vector2 (xPoint, yPoint - h + randFillY);
		tilesheetFillIndexStep = Random.Range(11, levelAttribs.GetTilesheetFillIndexes().Length + 11);
		FillRectangle(randOrigin, randSize, floorHeight + height, (byte)tilesheetFillIndexStep); //3rd

		randOrigin = new Vector2 (xPoint + w - randFillX, yPoint - h + randFillY);
		tilesheetFillIndexStep = Random.Range(11, levelAttribs.GetTilesheetFillIndexes().Length + 11);
		FillRectangle(randOrigin, randSize, floorHeight + height, (byte)tilesheetFillIndexStep); //4th
	}

	//Used by DigTRoom, DigLRoom, DigPlusRoom and PlacePillarsInRoom
	void FillRectangle(Vector2 point, Vector2 size, int ceiling, byte wallType = 3)
	{
		//XPOINT - WIDTH
		for (int x = (int)point.x; x < (int)point.x + (int)size.x; x++)
		{
			//YPOINT - HEIGHT
			for (int y = (int)point.y - 1; y > (int)point.y - (int)size.y - 1; y--) 
			{
				//MAP
				map[x, y] = wallType;

				// Fills size.y rows from point.y - 1 downward, and layers from floorHeight up to
				// ceiling. ceiling is an absolute layer, not a height above the floor, and with
				// buildCeiling off it becomes worldY.
				if (!buildCeiling)
				{
					ceiling = worldY;
				}

				//MARK 3D MAP TILE
				for (int z = floorHeight; z < ceiling; z++)
				{
					map3d[x, z, y] = wallType;
				}
			}
		}
	}

	/// <summary>
	/// Digs two 4 x 6 areas at fixed spots: one from (9, 8) downward in z, the other from (worldX -
	/// 13, worldZ - 3). Runs after the tunnels and before the pillars.
	/// </summary>
	void DigElevatorRooms()
	{
		//Dig elevator room to cover the hallway
		int wallThickness = 2;
		int emptyArea = 4;
		int depth = 6;
		int elevatorHeight = 4;
		Vector2 firstElevatorRoomPoint = 
			new Vector2(wallThickness + 7, wallThickness + depth);
		Vector2 secondElevatorPoint = new Vector2(worldX - wallThickness 
			- emptyArea - 7,
			worldZ - wallThickness - 1);

		DigArea (firstElevatorRoomPoint, emptyArea, depth, elevatorHeight);
		DigArea (secondElevatorPoint, emptyArea, depth, elevatorHeight);
	}

	/// <summary>
	/// Runs after AutoTileLevel so these face values replace the autotiled ones around both
	/// elevator areas. Layers floorHeight + 1, + 2 and + 3 get side tiles 13, 7 and 1, and other
	/// layers 4. The y bounds are absolute layers.
	/// </summary>
	void TileElevatorRooms()
	{
		//Tile elevator room to cover the hallway
		int wallThickness = 2;
		int emptyArea = 4;
		int depth = 6;
		int elevatorHeight = 6;
		Vector2 firstElevatorRoomPoint = 
			new Vector2(wallThickness + 7, wallThickness + depth);
		Vector2 secondElevatorPoint = new Vector2(worldX - wallThickness 
			- emptyArea - 7,
			worldZ - wallThickness - 1);

		for (int x = (int)firstElevatorRoomPoint.x -1; x < (int)firstElevatorRoomPoint.x +emptyArea +1; x++)
		{
			for (int y = floorHeight -1; y < elevatorHeight +1; y++)
			{
				for (int z = (int)firstElevatorRoomPoint.y -3; z > (int)firstElevatorRoomPoint.y - depth -2; z--)
				{
					float tileOffset = 4;
					if (y == floorHeight + 1)
					{
						tileOffset = 13;
					}
					if (y == floorHeight + 2)
					{
						tileOffset = 7;
					}
					if (y == floorHeight + 3)
					{
						tileOffset = 1;
					}
					map3dNorthFace[x, y, z] = new Vector2(tileOffset, 1);
					map3dSouthFace[x, y, z] = new Vector2(tileOffset, 1);
					map3dEastFace[x, y, z] = new Vector2(tileOffset, 1);
					map3dWestFace[x, y, z] = new Vector2(tileOffset, 1);

					map3dTopFace[x, y, z] = new Vector2(26, 1);
					map3dBottomFace[x, y, z] = new Vector2(21, 1);
				}	
			}
		}

		for (int x = (int)secondElevatorPoint.x -1; x < (int)secondElevatorPoint.x +emptyArea +1; x++)
		{
			for (int y = floorHeight -1; y < elevatorHeight; y++)
			{
				for (int z = (int)secondElevatorPoint.y +1; z > (int)secondElevatorPoint.y - depth + 2; z--)
				{
					float tileOffset = 4;
					if (y == floorHeight + 1)
					{
						tileOffset = 13;
					}
					if (y == floorHeight + 2)
					{
						tileOffset = 7;
					}
					if (y == floorHeight + 3)
					{
						tileOffset = 1;
					}
					map3dNorthFace[x, y, z] = new Vector2(tileOffset, 1);
					map3dSouthFace[x, y, z] = new Vector2(tileOffset, 1);
					map3dEastFace[x, y, z] = new Vector2(tileOffset, 1);
					map3dWestFace[x, y, z] = new Vector2(tileOffset, 1);

					map3dTopFace[x, y, z] = new Vector2(26, 1);
					map3dBottomFace[x, y, z] = new Vector2(21, 1);
				}	
			}
		}
	}	

	/// <summary>
	/// Marks map 2 and map3d 1 from floorHeight up to the absolute layer height, or worldY with
	/// buildCeiling off. Unlike FillRectangle, the row point.y itself is included.
	/// </summary>
	void DigArea(Vector2 point, int width, int depth, int height)
	{
		int xPoint = (int)point.x;
		int yPoint = (int)point.y;
		int hPoint = height;

		for (int x = xPoint; x < xPoint + width; x++)
		{
			for (int y = yPoint; y > yPoint - depth; y--)
			{	
				map[x, y] = 2;

				if (!buildCeiling)
				{
					hPoint = worldY;
				}

				//MARK 3D MAP TILE
				for (int z = floorHeight; z < hPoint; z++)
				{
					map3d[x, z, y] = 1;
				}
			}
		}
	}

	/// <summary>
	/// Rewrites this room's roomContainer slots from count (0 when called from DigRoom) using only
	/// tiles still at 1. This skips the blocks that T, L and plus rooms fill back in. Slots past
	/// the new count keep what DigRectangleRoom wrote. count is a value parameter, so the caller's
	/// counter is unchanged.
	/// </summary>
	void FillRoomContainer(int xPoint, int yPoint, int w, int h, int count, int roomNumber)
	{
		//INNER RECT/ROOM INTERIOR - logic for start of roomContainer
		//xPoint and yPoint is the origin of the first room
		for (int x = xPoint; x < xPoint + w; x++) 
		{
			for (int y = yPoint - 1; y > yPoint - h - 1; y--) 
			{
				//SET IF FLOOR TILE
				if (map [x, y] == 1) 
				{
					//SET ROOM CONTAINER
					//roomNumber is the loop count for the creation of each new room
					roomContainer[roomNumber, count] = new Vector3(x, 0, y);

					//INCREASE FLOOR COUNTER
					count++;
				}
			}
		}
	}

	/// <summary>
	/// Links room centres in the order rooms were dug: room 0, then the corner room, then the rest.
	/// The last centre links to the first, then each centre to the next, so the tunnels close into
	/// one loop. With a single centre the path is just that tile.
	/// </summary>
	void PlaceTunnels()
	{
		int indexPath = 0;

		Vector2 originRoom = roomCenters[roomCenters.Count - 1];
		foreach (Vector2 endRoom in roomCenters)
		{
			indexPath++;

			//FORM PATH
			Pathfind((int)originRoom.x, (int)originRoom.y, (int)endRoom.x, (int)endRoom.y);

			//DEFAULT TO ROOM TUNNELS
			int tunnelType = 2;

			//WIDER TUNNEL VARIETY
			int mozChance = Random.Range(0, 100);
			// Rolls 0 to 60 out of 0–99 give a 3-wide tunnel 61% of the time, otherwise a 2-wide
			// one. Offsetting by tunnelType / 2 centres a 3-wide tunnel on the path (v - 1 to v +
			// 1); a 2-wide tunnel covers v - 1 and v.
			if (mozChance <= 60) 
			{
				tunnelType = 3;
			}

			//HALL WAY FILL
			foreach (Vector2 v in currentPath)
			{
				//SET PATH TILES
				Set((int)v.x - (tunnelType / 2), (int)v.y - (tunnelType / 2), tunnelType, tunnelType, 1);

				//MARK 3D MAP TILE
				Set3d((int)v.x - (tunnelType / 2), (int)v.y - (tunnelType / 2), tunnelType, tunnelType, 1);
			}

			//UPDATE ORIGIN ROOM TO GO BACK TO
			originRoom = endRoom;
		}
	}


	/// <summary>
	/// Rooms 0 to roomCount - 2 each get pillars with an oddsOfAPillar percent chance. The corner
	/// room at roomCount - 1 never does.
	/// </summary>
	void PlacePillars()
	{
		for (int r = 0; r < roomCount -1; r ++)
		{
			int randChance = Random.Range(0, 100);
			if (randChance < oddsOfAPillar)
			{
				PlacePillarsInRoom(r);
			}
		}
	}

	/// <summary>
	/// Works inside the floor bounds from GetInnerRect, so filled corners narrow the area. Both
	/// sides must exceed 2 * minPillarGap + minPillarSize, which is 10 with the defaults.
	/// </summary>
	void PlacePillarsInRoom(int roomNumber)
	{
		Vector4 rect = GetInnerRect(roomNumber);

		int width = (int)(rect.z - rect.x);
		int height = (int)(rect.w - rect.y);

		if (width > minPillarGap * 2 + minPillarSize && height > minPillarGap * 2 + minPillarSize)
		{
			int smallestVector = width;
			if (squarePillarsOnly)
			{
				if (height < width) 
				{
					smallestVector = height;
				}
			}

			// The guard above keeps minPillarSize a legal size, so GetPillarSize never gets an
			// empty list here.
			int pillarSize = GetPillarSize(smallestVector);
			Vector2 size = new Vector2 (pillarSize, pillarSize); 

			//width - minGap on each side / (pillarSize + gap)
			int xPillarCntMax = (width - minPillarGap) / (pillarSize + minPillarGap);
			//minPillarGap = distanceStart, int gapSkips 
			int legitCountX = Random.Range (1, xPillarCntMax);
			// Width 13, size 2, gap 4 gives xPillarCntMax = 9 / 6 = 1. Range(1, 1) returns 1, so
			// there is one pillar, and xPad = 13 / 2 - 1 = 5. With a max of 1 or 2 the count is
			// always 1.
			int xPad = (int)(width / (legitCountX + 1) - size.x / 2);

			//height - minGap on each side / (pillarSize + gap)
			int yPillarCntMax = (height - minPillarGap) / (pillarSize + minPillarGap);
			int legitCountY = Random.Range (1, yPillarCntMax);
			int yPad = (int)(height / (legitCountY + 1) - size.x / 2);

			Vector2 from = new Vector2(rect.x + xPad, rect.y);

			// Pillar values start at 21, the range GetTileIndex maps to GetTilesheetPillarIndexes.
			int tilesheetFillIndexStep = Random.Range(21, levelAttribs.GetTilesheetPillarIndexes().Length + 21);
			for (int x = 0; x < legitCountX; x ++)
			{
				for (int y = 0; y < legitCountY; y ++)
				{
					// Each step moves yPad + size up before filling, and FillRectangle then fills
					// size rows below that point, leaving a gap of yPad. maxCeilingHeight is used
					// as the absolute top layer.
					from = new Vector3 (from.x, from.y + yPad + size.y);
					FillRectangle(from, size, maxCeilingHeight, (byte)tilesheetFillIndexStep);
				}

				from = new Vector2 (from.x + xPad + size.x, rect.y);
			}
		}
	}

	/// <summary>
	/// Picks uniformly among sizes minPillarSize to maxPillarSize that leave minPillarGap on both
	/// sides. With a gap of 4 and a smallest side of 11 only size 2 qualifies: 8 + 2 &lt; 11, but 8
	/// + 3 = 11 fails.
	/// </summary>
	int GetPillarSize(int smallestVector)
	{
		List<int> vectorList = new List<int>();

		//legal pillarsizes
		for (int i = minPillarSize; i < maxPillarSize + 1; i++)
		{
			if (minPillarGap*2 + i < smallestVector)
			{
				vectorList.Add(i);
			}
		}

		//get overall random
		int randomNum = Random.Range (0, vectorList.Count);
		int sizeOfPillar = vectorList[randomNum];

		return sizeOfPillar;
	}

	//CALLED BY PlacePillar
	Vector4 GetInnerRect(int roomNumber)
	{
		// Scans outward from the room's centre for the first non-floor tile (map != 1) in each
		// direction and pulls the bounds in to it; bounds only ever shrink. Returns (xMin, yMin,
		// xMax, yMax) in map coordinates. The top is room.y, which equals room.min.y because the
		// height is positive, and the bottom is room.y - height.
		Room_Attributes roomAttribs = roomObjects[roomNumber].GetComponent<Room_Attributes>();

		//FIND SURROUNDING VECTORS
		Rect room = roomAttribs.rectangle;
		int xMin = (int)room.min.x;
		int xMax = (int)room.max.x; 
		int yMin = (int)(room.min.y - room.height);
		int yMax = (int)room.min.y;

		//starting point
		int middleX = (int)room.center.x;
		int middleY = (int)(room.y - room.height / 2);

		//LOOP THROUGH X TO LOOK FOR MINS AND MAXS FROM THE MIDDLE DOWN
		for (int m = middleY; m > (int)(room.y - room.height) + 1; m--)
		{
			//To find first MAX For X
			for (int x3 = middleX; x3 < room.max.x -1; x3++)
			{
				if (map[x3, m] != 1)
				{
					if (x3 > middleX )
					{
						if (x3 < xMax)
						{
							xMax = x3;
						}
					}
				}
			}

			//To find first MIN For X
			for (int x3 = middleX; x3 > room.min.x + 1; x3--)
			{
				if (map[x3, m] != 1)
				{
					if (x3 < middleX)
					{
						if (x3 > xMin)
						{
							xMin = x3;
						}
					}
				}
			}
		}

		//LOOP THROUGH X TO LOOK FOR MINS AND MAXS FROM THE MIDDLE UP
		int minZ = middleY;
		while (minZ < (int)(room.min.y - 1))
		{
			//find MAX For X
			for (int x3 = middleX; x3 < room.max.x -1; x3++)
			{
				if (map [x3, minZ] != 1)
				{
					if (x3 > middleX)
					{
						if (x3 < xMax )
						{
							xMax = x3;
						}
					}
				}
			}

			//FIND MIN FOR X
			for (int x3 = middleX; x3 > room.min.x +1; x3--)
			{
				if (map [x3, minZ] != 1)
				{
					if (x3 < middleX)
					{
						if (x3 > xMin)
						{
							xMin = x3;
						}
					}
				}
			}

			minZ++;
		}

		//LOOP THROUGH Y TO LOOK FOR MAXS AND MINS FROM THE MIDDLE RIGHT
		for (int x2 = middleX; x2 < (int)(room.x + room.width) - 1; x2++)
		{
			//find MAX For Y
			for (int z2 = middleY; z2 < room.min.y - 1; z2++)
			{
				if (map [x2, z2] != 1)
				{
					if (z2 > middleY)
					{
						if (z2 < yMax)
						{
							yMax = z2;
						}
					}
				}
			}

			//FIND MIN FOR Y
			for (int z2 = middleY; z2 > room.min.y - room.height + 1; z2--)
			{
				if (map [x2, z2] != 1)
				{
					if (z2 < middleY)
					{
						if (z2 > yMin)
						{
							yMin = z2;
						}
					}
				}
			}
		}

		//LOOP THROUGH Y TO LOOK FOR MAXS AND MINS FROM THE MIDDLE LEFT
		for (int x2 = middleX; x2 > (int)room.x + 1; x2--)
		{
			//find MAX For Y
			for (int z2 = middleY; z2 < room.min.y - 1; z2++)
			{
				if (map [x2, z2] != 1)
				{
					if (z2 > middleY)
					{
						if (z2 < yMax)
						{
							yMax = z2;
						}
					}
				}
			}

			//FIND MIN FOR Y
			for (int z2 = middleY; z2 > room.min.y - room.height + 1; z2--)
			{
				if (map [x2, z2] != 1)
				{
					if (z2 < middleY)
					{
						if (z2 > yMin)
						{
							yMin = z2;
						}
					}
				}
			}
		}

		Vector4 v = new Vector4 (xMin, yMin, xMax, yMax);
		return v;
	}

	//CALLED BY PlaceTunnels
	void Set(int x, int y, int w, int h, int type)
	{
		for (int i = x; i < x + w; i++)
		{
			for (int j = y; j < y + h; j++)
			{
				map[i, j] = (byte)type;
			}
		}
	}

	/// <summary>
	/// Writes type into map3d over w by d cells, from floorHeight up to tunnelCeilingHeight as an
	/// absolute layer, or up to worldY with buildCeiling off.
	/// </summary>
	void Set3d(int x, int z, int w, int d, int type)
	{
		for (int i = x; i < x + w; i++)
		{
			for (int j = z; j < z + d; j++)
			{
				int height = tunnelCeilingHeight;

				if (!buildCeiling)
				{
					height = worldY;
				}

				for (int h = floorHeight; h < height; h++)
				{
					map3d[i, h, j] = (byte)type;
				}
			}
		}
	}

	/// <summary>
	/// Grid search from (x, y) to (x2, y2) over map that writes the route into currentPath. A
	/// tile's cost is its parent's cost plus the tile's own map value, so map values act as step
	/// weights. Stepping onto a 20 border tile costs 20, onto a 2 door tile 2, and onto a 3
	/// unfilled tile 3, so tunnels tend to cross a room's border at a door.
	/// </summary>
	public void Pathfind(int x, int y, int x2, int y2)
	{
		int safeCount = 0;

		//Initialize cost table
		cost = new int[worldX, worldZ];
		// Zero means "not reached yet" in the expansion below. Every value this class writes into
		// map is at least 1, so any reached tile other than the start ends up with a cost of 1 or
		// more.
		cost[x, y] = 0;

		//Initialize available tile list
		List<Vector2> available = new List<Vector2>();
		available.Add(new Vector2(x, y));

		//Keep evaluating until the end is found
		while (true)
		{
			//Assume first tile in list is most likely
			Vector2 best = available[0];

			//Evaluate all tiles to find out if there's a better option
			for (int i = 1; i < available.Count; i++)
			{
				Vector2 tmp = available[i];

				//If this tile is cheaper, its our new best tile
				if (cost[(int)tmp.x, (int)tmp.y] < cost[(int)best.x, (int)best.y])
				{
					best = tmp;
				}
			}

			//Check for end
			if (best.x == x2 && best.y == y2)
			{
				break;
			}

			//Save cost calling tile for later
			int current = cost[(int)best.x, (int)best.y];

			//EVALUATE THE BEST TILE - NAVY CROSS HATCHED
			//If tile is on world map and hasn't been checked before, add it to the list and save its cost
			if (best.x - 1 >= 0 && cost[(int)best.x - 1, (int)best.y] == 0)
			{
				available.Add (new Vector2 (best.x - 1, best.y));
				// A neighbour is recorded once, with the cost through the first tile that reaches
				// it. A cheaper route found later does not update that cost.
				cost[(int)best.x - 1, (int)best.y] = current + (map[(int)best.x - 1, (int)best.y]);
			}

            //EVALUATE THE BEST TILE - MAGENTA CROSS SHATTERED
            //If tile is on world map and hasn't been checked before, add it to the list and save its cost
            if (best.x + 1 < worldX && cost[(int)best.x + 1, (int)best.y] == 0)
            {
                available.Add(new Vector2(best.x + 1, best.y));
                cost[(int)best.x + 1, (int)best.y] = current + (map[(int)best.x + 1, (int)best.y]);
            }

            //EVALUATE THE BEST TILE - NAVY FLORAL
            //If tile is on world map and hasn't been checked before, add it to the list and save its cost
            if (best.y - 1 >= 0 && cost[(int)best.x, (int)best.y - 1] == 0)
            {
                available.Add(new Vector2(best.x, best.y - 1));
                cost[(int)best.x, (int)best.y - 1] = current + (map[(int)best.x, (int)best.y - 1]);
            }

            //EVALUATE THE BEST TILE - PURPLE HONEY COMB
            //If tile is on world map and hasn't been checked before, add it to the list and save its cost
            if (best.y + 1 < worldZ && cost[(int)best.x, (int)best.y + 1] == 0)
            {
                available.Add(new Vector2(best.x, best.y + 1));
                cost[(int)best.x, (int)best.y + 1] = current + (map[(int)best.x, (int)best.y + 1]);
            }

            //Remove tile from available list
            available.Remove(best);
        }

        //Move backwards to find path

        //Initialize tile list and create path
        List<Vector2> tiles = new List<Vector2>();
        Vector2 tile = new Vector2(x2, y2);

        tiles.Add(tile);

		// Walks back from the end, stepping each time to the cheapest reached neighbour (non-zero
		// cost). On ties the order is left, right, bottom, top.
		while (tile.x != x || tile.y != y)
		{
			//Get cost of current tile
			int get = cost[(int)tile.x, (int)tile.y];

			//Set current cost as minimum
			int min = get;

			//Save all cost for all directions in variables
			//but overwrite variable if tile is cheaper
			int left = get;
			int right = get;
			int top = get;
			int bottom = get;

			//check left  NAVY BUBBLE
			if (tile.x - 1 >= 0 && cost[(int)tile.x - 1, (int)tile.y] != 0)
			{
				left = cost[(int)tile.x - 1, (int)tile.y];
			}
			//check right   BLUE DIAMOND
			if (tile.x + 1 < worldX && cost[(int)tile.x + 1, (int)tile.y] != 0)
			{
				right = cost[(int)tile.x + 1, (int)tile.y];
			}
			//check bottom PURPLE Large Circle
			if (tile.y - 1 >= 0 && cost[(int)tile.x, (int)tile.y - 1] != 0)
			{
				bottom = cost[(int)tile.x, (int)tile.y - 1];
			}
			//check top  PURPLE SQUARE
			if (tile.y + 1 < worldZ && cost[(int)tile.x, (int)tile.y + 1] != 0)
			{
				top = cost[(int)tile.x, (int)tile.y + 1];
			}

			//Set minimum cost to the direction the that is cheapest
			if (left <= Mathf.Min(new int[] {bottom, top, right}))
			{
				tile = new Vector2(tile.x - 1, tile.y);
				tiles.Add(tile);
			}
			else if (right <= Mathf.Min(new int[] {left, top, bottom}))
			{
				tile = new Vector2(tile.x + 1, tile.y);
				tiles.Add(tile);
			}
			else if (bottom <= Mathf.Min(new int[] {left, right, top}))
			{
				tile = new Vector2(tile.x, tile.y - 1);
				tiles.Add(tile);
			}
			else
			{
				tile = new Vector2(tile.x, tile.y + 1);
				tiles.Add(tile);
			}

			safeCount++;
			// Caps the walk back at 151 tiles. A longer route keeps only the stretch nearest (x2,
			// y2).
			if (safeCount > 150)
			{
				break;
			}
		}

		// Reversed so currentPath runs from (x, y) to (x2, y2).
		tiles.Reverse();

		currentPath = tiles;
	}

	/// <summary>
	/// Counts open cells above (x, y, z). Returns i + 1 for the first solid cell at y + i, or
	/// maxCeilingHeight if none is found in range. Called with y = floorHeight + 1, a solid cell at
	/// floorHeight + 6 returns 6, the number of open layers from floorHeight.
	/// </summary>
	int GetCeilingHeight(int x, int y, int z)
	{
		//SET TO MAX - won't be applied only when ray hits something
		int ceilingHeight = maxCeilingHeight;

		//Start off as short ceiling unless test proves otherwise
		for (int i = 1; i < maxCeilingHeight - y + 1; i++)
		{
			if (map3d[x, y + i, z] != 1)
			{
				ceilingHeight = i + 1;
				break;
			}
		}

		return ceilingHeight;
	}
		
	/// <summary>
	/// First paints the remaining 3 cells around each room with a room palette value. Then, for
	/// each face direction, it builds wall rects, splits them into rows and assigns tiles, and
	/// finally sets top and bottom faces. All map3d values change in the first pass, before any
	/// face reads them.
	/// </summary>
	private void AutoTileLevel()
	{
		for (int i = 0; i < roomObjects.Length; i++)
		{
			int minTilesheetIndexStep = 5;
			int maxTilesheetIndexStep = levelAttribs.tilesheetIndexes.Length + minTilesheetIndexStep;
			// Values run from 5 to 5 + tilesheetIndexes.Length - 1, and GetTileIndex maps 5, 6 and
			// 7 to entries 0 to 2.
			int tilesheetIndexStep = Random.Range(minTilesheetIndexStep, maxTilesheetIndexStep);

			Room_Attributes roomAttribs = roomObjects[i].GetComponent<Room_Attributes>();
			Rect floorRect = roomAttribs.rectangle;
			// Rooms never placed keep a zero-width rectangle.
			if (floorRect.width == 0) continue; //never placed

			//One tile out to plug any breaks
			for (int x = (int)floorRect.x -1; x < (int)(floorRect.x + floorRect.width +1); x++)
			{
				for (int y = (int)floorRect.y; y > (int)(floorRect.y - floorRect.height) -2; y--)
				{
					for (int h = 0; h < worldY; h++)
					{
						// Only cells still at 3 take the room value, so floors, fills and pillars
						// keep theirs. The area reaches one tile past each side of the room. Cells
						// outside every room's area stay 3, which GetTileIndex treats as hallway.
						if (map3d[x, h, y] == 3) 
						{
							map3d[x,h,y] = (byte)tilesheetIndexStep;
						}
					}
				}
			}
		}

		List<Rect> wallRectList = new List<Rect>();

		rectYPositions = new List<int>();


		//ITERATE THROUGH 3dMAP to find NORTH
		for (int x = 0; x < worldX - 1; x++)
		{
			for (int z = 1; z < worldZ - 1; z++)
			{
				//Loop through 3 heights - 12
				//Create two arrays, one of the rect heights, one of the actual rect heights
				for (int y = 0; y < 3; y++)
				{
					// Walls are cut into a lower band of 4 layers from floorHeight and, when y ==
					// 1, an upper band from floorHeight + 4 up to the measured ceiling.
					int yOriginStart = floorHeight;
					int yOriginEnd = floorHeight + 4;
					if (y == 1)
					{
						yOriginStart = floorHeight + 4;
					}
					// A north face is a solid cell whose z + 1 neighbour is open. Cells already
					// covered by a rect in the same band are skipped.
					if (map3d[x, yOriginStart, z] != 1 && map3d[x, yOriginStart, z + 1] == 1 && !ThisWallContainsNorthSouth(x, yOriginStart, z, wallRectList, rectYPositions))
					{
						if (y == 1)
						{
							// With a measured ceiling of 6 the upper band runs from floorHeight +
							// 4 to floorHeight + 6, two rows high.
							int ceilingHeight = GetCeilingHeight(x, floorHeight + 1, z + 1);
							yOriginEnd = floorHeight + ceilingHeight;
						}

						wallRectList.Add(GetNorthWallRect(x, yOriginStart, z, yOriginEnd));
						rectYPositions.Add(yOriginStart);
						//Breaks into different sized planes
					}
				}
			}
		}

		// BreakRectIntoRows also replaces rectYPositions, so entry i keeps matching split rect i
		// in the loop below.
		wallRectList = BreakRectIntoRows(wallRectList, rectYPositions);

		//SetAutoTiles
		for (int i = 0; i < wallRectList.Count; i++)
		{
			// Rect.y holds the z coordinate here. The palette comes from the map3d value at the
			// rect's origin cell.
			int yIndex = GetTileIndex((int)map3d[(int)wallRectList[i].x, rectYPositions[i], (int)wallRectList[i].y]);
			//Set wall tile and toggle off if its an inverted wall
			bool isInverted = false;

			// isInverted is false for north and west faces and true for south and east, which
			// swaps the left and right caps.
			Vector2[,] tiles = AutoTileRect(wallRectList[i], yIndex, isInverted);
			for (int width = 0; width < wallRectList[i].width; width++)
			{
				for (int height = 0; height < wallRectList[i].height; height++)
				{
					// A rect's width runs along x for north and south faces and along z for east
					// and west faces.
					map3dNorthFace[(int)wallRectList[i].x + width, rectYPositions[i] + height, (int)wallRectList[i].y] 
						= tiles[width, height];
				}
			}
		}


		//======================
		//SECOND RECT MESHING
		//======================
		List<Rect> wallRectList2 = new List<Rect>();

		rectYPositions = new List<int>();


		//ITERATE THROUGH 3dMAP to find SOUTH
		for (int x = 0; x < worldX - 1; x++)
		{
			for (int z = 1; z < worldZ - 1; z++)
			{
				//Loop through 3 heights - 12
				//Create two arrays, one of the rect heights, one of the actual rect heights
				for (int y = 0; y < 3; y++)
				{
					int yOriginStart = floorHeight;
					int yOriginEnd = floorHeight + 4;
					if (y == 1)
					{
						yOriginStart = floorHeight + 4;
					}
					if (map3d[x, yOriginStart, z] != 1 && map3d[x, yOriginStart, z - 1] == 1 && !ThisWallContainsNorthSouth(x, yOriginStart, z, wallRectList2, rectYPositions))
					{
						if (y == 1)
						{
							int ceilingHeight = GetCeilingHeight(x, floorHeight + 1, z - 1);
							yOriginEnd = floorHeight + ceilingHeight;
						}

						wallRectList2.Add(GetSouthWallRect(x, yOriginStart, z, yOriginEnd));
						rectYPositions.Add(yOriginStart);
						//Breaks into different sized planes
					}
				}
			}
		}

		wallRectList2 = BreakRectIntoRows(wallRectList2, rectYPositions);

		//SetAutoTiles
		for (int i = 0; i < wallRectList2.Count; i++)
		{
			int yIndex = GetTileIndex((int)map3d[(int)wallRectList2[i].x, rectYPositions[i], (int)wallRectList2[i].y]);
			//Set wall tile and toggle off if its an inverted wall
			bool isInverted = true;

			Vector2[,] tiles = AutoTileRect(wallRectList2[i], yIndex, isInverted);
			for (int width = 0; width < wallRectList2[i].width; width++)
			{
				for (int height = 0; height < wallRectList2[i].height; height++)
				{
					map3dSouthFace[(int)wallRectList2[i].x + width, rectYPositions[i] + height, (int)wallRectList2[i].y] 
						= tiles[width, height];
				}
			}
		}

		//=======================
		//EAST AUTOTILING
		//=======================
		List<Rect> wallRectList3 = new List<Rect>();

		rectYPositions = new List<int>();


		//ITERATE THROUGH 3dMAP to find EAST
		for (int x = 0; x < worldX - 1; x++)
		{
			for (int z = 1; z < worldZ - 1; z++)
			{
				//Loop through 3 heights - 12
				//Create two arrays, one of the rect heights, one of the actual rect heights
				for (int y = 0; y < 3; y++)
				{
					int yOriginStart = floorHeight;
					int yOriginEnd = floorHeight + 4;
					if (y == 1)
					{
						yOriginStart = floorHeight + 4;
					}
					if (map3d[x, yOriginStart, z] != 1 && map3d[x + 1, yOriginStart, z] == 1 && !ThisWallContainsEastWest(x, yOriginStart, z, wallRectList3, rectYPositions))
					{
						if (y == 1)
						{
							int ceilingHeight = GetCeilingHeight(x + 1, floorHeight + 1, z);
							yOriginEnd = floorHeight + ceilingHeight;
						}
						wallRectList3.Add(GetEastWallRect(x, yOriginStart, z, yOriginEnd));
						rectYPositions.Add(yOriginStart);
						//Breaks into different sized planes
					}
				}
			}
		}
			
		wallRectList3 = BreakRectIntoRows(wallRectList3, rectYPositions);

		//SetAutoTiles
		for (int i = 0; i < wallRectList3.Count; i++)
		{
			int yIndex = GetTileIndex((int)map3d[(int)wallRectList3[i].x, rectYPositions[i], (int)wallRectList3[i].y]);
			//Set wall tile and toggle off if its an inverted wall
			bool isInverted = true;

			Vector2[,] tiles = AutoTileRect(wallRectList3[i], yIndex, isInverted);
			for (int width = 0; width < wallRectList3[i].width; width++)
			{
				for (int height = 0; height < wallRectList3[i].height; height++)
				{
					map3dEastFace[(int)wallRectList3[i].x, rectYPositions[i] + height, (int)wallRectList3[i].y + width] 
						= tiles[width, height];
				}
			}
		}
			
		//=======================
		//WEST AUTOTILING
		//=======================
		List<Rect> wallRectList4 = new List<Rect>();

		rectYPositions = new List<int>();


		//ITERATE THROUGH 3dMAP to find WEST
		for (int x = 1; x < worldX - 1; x++)
		{
			for (int z = 1; z < worldZ - 1; z++)
			{
				//Loop through 3 heights - 12
				//Create two arrays, one of the rect heights, one of the actual rect heights
				for (int y = 0; y < 3; y++)
				{
					int yOriginStart = floorHeight;
					int yOriginEnd = floorHeight + 4;
					if (y == 1)
					{
						yOriginStart = floorHeight + 4;
					}
					if (map3d[x, yOriginStart, z] != 1 && map3d[x - 1, yOriginStart, z] == 1 && !ThisWallContainsWest(x, yOriginStart, z, wallRectList4, rectYPositions))
					{
						if (y == 1)
						{
							int ceilingHeight = GetCeilingHeight(x - 1, floorHeight + 1, z);
							yOriginEnd = floorHeight + ceilingHeight;
						}
						wallRectList4.Add(GetWestWallRect(x, yOriginStart, z, yOriginEnd));
						rectYPositions.Add(yOriginStart);
						//Breaks into different sized planes
					}
				}
			}
		}

		wallRectList4 = BreakRectIntoRows(wallRectList4, rectYPositions);

		//SetAutoTiles
		for (int i = 0; i < wallRectList4.Count; i++)
		{
			int yIndex = GetTileIndex((int)map3d[(int)wallRectList4[i].x, rectYPositions[i], (int)wallRectList4[i].y]);
			//Set wall tile and toggle off if its an inverted wall
			bool isInverted = false;

			Vector2[,] tiles = AutoTileRect(wallRectList4[i], yIndex, isInverted);
			for (int width = 0; width < wallRectList4[i].width; width++)
			{
				for (int height = 0; height < wallRectList4[i].height; height++)
				{
					map3dWestFace[(int)wallRectList4[i].x, rectYPositions[i] + height, (int)wallRectList4[i].y + width] 
						= tiles[width, height];
				}
			}
		}


		//ASSIGN 3D BOTTOM FACE
		for (int x = 1; x < worldX - 1; x++)
		{
			for (int y = 1; y < worldY - 1;y++)
			{
				for (int z = 1; z < worldZ - 1; z++)
				{
					// Every solid interior cell first gets a generic ceiling and floor tile. The
					// per-room pass below overrides cells inside room areas.
					if (map3d[x, y, z] != 1)
					{
						map3dBottomFace[x, y, z] = new Vector2(ceilingIndexes[0], GetTileIndex(map3d[x, y, z]));
					}
				}
			}
		}

		//ASSIGN 3D TOP FACE
		for (int x = 1; x < worldX - 1; x++)
		{
			for (int y = 1; y < worldY - 1;y++)
			{
				for (int z = 1; z < worldZ - 1; z++)
				{
					if (map3d[x, y, z] != 1)
					{
						map3dTopFace[x, y, z] = new Vector2(floorIndexes[0], GetTileIndex(map3d[x, y, z]));
					}
				}
			}
		}

		//TILE THE FLOORS to the same texture as the room
		//This loop has to be nested inside the RoomContainer gameobjects, for loop
		for (int i = 0; i < roomObjects.Length; i++)
		{
			Room_Attributes roomAttribs = roomObjects[i].GetComponent<Room_Attributes>();
			Rect floorRect = roomAttribs.rectangle;
			if (floorRect.width == 0) continue; //never placed

			// The palette is read from the cell one left of the room at floor level, which the
			// first pass painted with the room's value.
			int floorTileCheckCounter = GetTileIndex(map3d[(int)floorRect.x - 1, floorHeight, (int)floorRect.y]);

			//One tile out to plug any breaks
			for (int x = (int)floorRect.x -1; x < (int)(floorRect.x + floorRect.width +1); x++)
			{
				for (int y = (int)floorRect.y; y > (int)(floorRect.y - floorRect.height) -2; y--)
				{
					for (int h = 0; h < worldY; h++)
					{
						if (map3d[x, h, y] != 1) 
						{
							map3dBottomFace[x,h,y] = new Vector2 (ceilingIndexes[0], floorTileCheckCounter);
							map3dTopFace[x,h,y] = new Vector2 (floorIndexes[0], floorTileCheckCounter);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Splits each wall rect into stacked rows using the height tables. Each table sums to its
	/// height: 12 gives rows of 3, 1, 3, 3, 2 at offsets 0, 3, 4, 7, 10. Heights outside 1 to 12
	/// have no table.
	/// </summary>
	List<Rect> BreakRectIntoRows(List<Rect> rects, List<int> yIndexes)
	{
		List<Rect> newRectList = new List<Rect>();
		List<int> newYIndexes = new List<int>();

		List<int> lengthList = new List<int>();

		for (int i = 0; i < rects.Count; i++)
		{

			if (rects[i].height == 1)
			{
				lengthList = wallYBreakdown1Height.ToList();
			}
			else if (rects[i].height == 2)
			{
				lengthList = wallYBreakdown2Height.ToList();
			}
			else if (rects[i].height == 3)
			{
				lengthList = wallYBreakdown3Height.ToList();
			}
			else if (rects[i].height == 4)
			{
				lengthList = wallYBreakdown4Height.ToList();
			}
			else if (rects[i].height == 5)
			{
				lengthList = wallYBreakdown5Height.ToList();
			}
			else if (rects[i].height == 6)
			{
				lengthList = wallYBreakdown6Height.ToList();
			}
			else if (rects[i].height == 7)
			{
				lengthList = wallYBreakdown7Height.ToList();
			}
			else if (rects[i].height == 8)
			{
				lengthList = wallYBreakdown8Height.ToList();
			}
			else if (rects[i].height == 9)
			{
				lengthList = wallYBreakdown9Height.ToList();
			}
			else if (rects[i].height == 10)
			{
				lengthList = wallYBreakdown10Height.ToList();
			}
			else if (rects[i].height == 11)
			{
				lengthList = wallYBreakdown11Height.ToList();
			}
			else if (rects[i].height == 12)
			{
				lengthList = wallYBreakdown12Height.ToList();
			}
				
			int yTestIndex = yIndexes[i];
			for (int j = 0; j < lengthList.Count; j++)
			{
				Rect newRect = new Rect(rects[i].x, rects[i].y, rects[i].width, lengthList[j]);
				newRectList.Add(newRect);

				newYIndexes.Add(yTestIndex);
				yTestIndex += lengthList[j];
			}
		}
		// Writes the field, not the yIndexes argument.
		rectYPositions = newYIndexes;

		return newRectList;
	}

	/// <summary>
	/// Maps a map3d value to a tilesheet index: 3 is hallway, 5 to 7 room palette, 11 to 15 fill
	/// blocks, 21 to 25 pillars. 8 to 10 return 0 without a warning. Any other value logs a warning
	/// and uses the first room palette entry.
	/// </summary>
	int GetTileIndex(int i)
	{
		List<int> resultTilesheetIndex = new List<int>();
		int tileStep = 0;

		//ROOM FLOOR
		if (i >= 5 && i <= 10)
		{
			resultTilesheetIndex = levelAttribs.GetTilesheetIndexes().ToList();
			if (i == 5)
			{
				tileStep = resultTilesheetIndex[0];
			}
			else if (i == 6)
			{
				tileStep = resultTilesheetIndex[1];
			}
			else if (i == 7)
			{
				tileStep = resultTilesheetIndex[2];
			}
		}
		//HALLWAY
		else if (i == 3)
		{
			resultTilesheetIndex = levelAttribs.GetTilesheetHallwayIndexes().ToList();
			tileStep = resultTilesheetIndex[0];	
		}
		//PILLAR
		else if (i >= 21 && i <= 25)
		{
			resultTilesheetIndex = levelAttribs.GetTilesheetPillarIndexes().ToList();
			if (i == 21)
			{
				tileStep = resultTilesheetIndex[0];
			}
			else if (i == 22)
			{
				tileStep = resultTilesheetIndex[1];
			}
			else if (i == 23)
			{
				tileStep = resultTilesheetIndex[2];
			}
			else if (i == 24)
			{
				tileStep = resultTilesheetIndex[3];
			}
			else if (i == 25)
			{
				tileStep = resultTilesheetIndex[4];
			}
		}
		else if (i >= 11 && i <= 15)
		{
			resultTilesheetIndex = levelAttribs.GetTilesheetFillIndexes().ToList();
			if (i == 11)
			{
				tileStep = resultTilesheetIndex[0];
			}
			else if (i == 12)
			{
				tileStep = resultTilesheetIndex[1];
			}
			else if (i == 13)
			{
				tileStep = resultTilesheetIndex[2];
			}
			else if (i == 14)
			{
				tileStep = resultTilesheetIndex[3];
			}
			else if (i == 15)
			{
				tileStep = resultTilesheetIndex[4];
			}
		}
		else
		{
			resultTilesheetIndex = levelAttribs.GetTilesheetIndexes().ToList();
			tileStep = resultTilesheetIndex[0];
			Debug.LogWarning("Invalid index detected " + i);
		}

		return tileStep;
	}

	/// <summary>
	/// Runs along +x from the origin and ends at the first column where the next cell is open, or
	/// is solid with a solid cell on its z + 1 side. Width counts cells and height is maxY -
	/// originY. If the run never stops before worldX the rect stays empty.
	/// </summary>
	Rect GetNorthWallRect(int originX, int originY, int originZ, int maxY)
	{
		int height = 0;
		Rect rect = new Rect(0, 0, 0, 0);
		for (int xDir = originX; xDir < worldX ; xDir++)
		{
			height++;
			if (map3d[xDir + 1, originY, originZ] == 1 || (map3d[xDir + 1, originY, originZ] != 1 && map3d[xDir + 1, originY, originZ + 1] != 1))
			{
				int heightNum = maxY - originY; //this is the distance between two things (the source is most likely at 0)
				rect = new Rect(originX, originZ, height, heightNum); //rect is used for autotiling tileset plane
				break;
			}
		}
		return rect;
	}

	Rect GetSouthWallRect(int originX, int originY, int originZ, int maxY)
	{
		int height = 0;
		Rect rect = new Rect(0, 0, 0, 0);
		for (int xDir = originX; xDir < worldX ; xDir++)
		{
			height++;
			if (map3d[xDir + 1, originY, originZ] == 1 || (map3d[xDir + 1, originY, originZ] != 1 && map3d[xDir + 1, originY, originZ -1] != 1))
			{
				int heightNum = maxY - originY; //this is the distance between two things (the source is most likely at 0)
				rect = new Rect(originX, originZ, height, heightNum); //rect is used for autotiling tileset plane
				break;
			}
		}
		return rect;
	}

	Rect GetEastWallRect(int originX, int originY, int originZ, int maxY)
	{
		int height = 0;
		Rect rect = new Rect(0, 0, 0, 0);
		for (int zDir = originZ; zDir < worldZ ; zDir++)
		{
			height++;
			//IF Outside wall stop or IF inside wall that is true
			if (map3d[originX, originY, zDir + 1] == 1 ||
					(map3d[originX, originY, zDir + 1] != 1 && map3d[originX + 1, originY, zDir + 1] != 1))
			{
				int heightNum = maxY - originY; //this is the distance between two things (the source is most likely at 0)
				rect = new Rect(originX, originZ, height, heightNum); //rect is used for autotiling tileset plane
				break;
			}
		}

		return rect;
	}

	Rect GetWestWallRect(int originX, int originY, int originZ, int maxY)
	{
		int height = 0;
		Rect rect = new Rect(0, 0, 0, 0);
		for (int zDir = originZ; zDir < worldZ ; zDir++)
		{
			height++;
			//IF Outside wall stop or IF inside wall that is true
			if (map3d[originX, originY, zDir + 1] == 1 ||
				(map3d[originX, originY, zDir + 1] != 1 && map3d[originX - 1, originY, zDir + 1] != 1))
			{
				int heightNum = maxY - originY; //this is the distance between two things (the source is most likely at 0)
				rect = new Rect(originX, originZ, height, heightNum); //rect is used for autotiling tileset plane
				break;
			}
		}
		return rect;
	}

	/// <summary>
	/// True when a rect in the same band (same start layer) on row z already covers x. Only x
	/// strictly past the rect's origin counts.
	/// </summary>
	bool ThisWallContainsNorthSouth(int x, int y, int z, List<Rect> walls, List<int> rectYPositions)
	{
		bool xTrue = false;
		for (int i = 0; i < walls.Count; i++)
		{
			if (walls[i].y == z)
			{
				if (x > walls[i].x)
				{
					if (x < walls[i].x + walls[i].width && y == rectYPositions[i])
					{
						xTrue = true;
						break;
					}
				}
			}
		}

		return xTrue;
	}

	bool ThisWallContainsEastWest(int x, int y, int z, List<Rect> walls, List<int> rectYPositions)
	{
		bool xTrue = false;
		for (int i = 0; i < walls.Count; i++)
		{
			if (walls[i].x == x)
			{
				if (z > walls[i].y)
				{
					if (z < walls[i].y + walls[i].width && y == rectYPositions[i])
					{
						xTrue = true;
						break;
					}
				}
			}
		}

		return xTrue;
	}

	bool ThisWallContainsWest(int x, int y, int z, List<Rect> walls, List<int> rectYPositions)
	{
		bool xTrue = false;
		for (int i = 0; i < walls.Count; i++)
		{
			if (walls[i].x == x)
			{
				if (z > walls[i].y)
				{
					if (z < walls[i].y + walls[i].width && y == rectYPositions[i])
					{
						xTrue = true;
						break;
					}
				}
			}
		}

		return xTrue;
	}

	/// <summary>
	/// Builds a width by height grid of tiles for one wall rect. The width is cut into random
	/// segments, which are shuffled and then tiled. One-wide segments become singles or pillar
	/// strips. Wider segments become a nine-slice section: offsets +0 to +2 are the bottom row, +3
	/// to +5 the middle and +6 to +8 the top, and isInverted swaps left and right. Single-height
	/// rects use only base, +1 and +2.
	/// </summary>
	Vector2[,] AutoTileRect(Rect wallRect, int yIndex, bool isInverted = false)
	{
		Vector2[,] autoMeshArray = new Vector2[(int)wallRect.width, (int)wallRect.height];

		//2D Mesh implementation
		int meshMaximumLength = 12;
		//CREATE SUB ARRAY
		List<int> subArray = new List<int>();

		//potential error if the rect is smaller then the meshMaximumLength and the minimum value
		//SPLIT RECT WIDTH INTO 2D TILES
		int rectWidth = (int)wallRect.width;
		// The segments always sum to the width exactly. Each roll is below meshMaximumLength,
		// which is capped at the width left, or equal to it when Range gets equal bounds. A width
		// of 10 rolls 4 to 9; a roll of 6 leaves 4, which gives exactly 4. A remaining width of 1
		// or 2 yields 1-wide segments.
		while (rectWidth > 0)
		{
			//random 4-12 width
			int minLength = 4;

			//LIMIT TO MESH FINAL WIDTH ADDITION, this is relevant for the last part of the while loop
			if (meshMaximumLength > rectWidth)
			{
				// Once lowered, meshMaximumLength stays lowered for the later segments.
				meshMaximumLength = rectWidth;
			}

			//if the mesh final width is less then 4, set the minimum to just one less then the mesh as a whole
			if (minLength > meshMaximumLength)
			{
				minLength = meshMaximumLength - 1;
			}

			//HANDLE 1 and 0
			if (minLength == 0)
			{
				minLength = 1;
			}

			//GENERATE RANDOM COUNT - any part of the mesh may be only one tile wide
			int subWidthCount = Random.Range(minLength, meshMaximumLength);

			//ADD SUB GRID TO A PSEUDO 1D ARRAY THAT'LL SERVE TO DICTATE THE 2D MESH
			subArray.Add(subWidthCount);

			//Subtract the inteneded mesh from the width the rect we need to map to
			rectWidth -= subWidthCount;
		}

		//SHUFFLE deck to make mesh arrangement random
		for (int i = 0; i < subArray.Count; i++)
		{
			// Fisher–Yates shuffle: only the order of the segments changes, not their sum.
			int tmpSub = subArray[i];
			int rand = Random.Range(i, subArray.Count);  //starts at i, ends at whatever the size of the subarray is
			subArray[i] = subArray[rand];
			subArray[rand] = tmpSub;
		}



		//DIVIDE INTO PILLARS AND SECTIONS - autotiling
		int runningWidth = 0;
		// topPositionReset stays 0, so j only decides cap versus middle, and the column written is
		// runningWidth.
		int topPositionReset = runningWidth;

		//If the AutoTiler needs a 1D pillar - So these Should be BOTTOM TEXTURES
		if (wallRect.height == 1)
		{
			//Loop through rectSubDivision
			for (int i = 0; i < subArray.Count; i++)
			{
				//Hard set single wides
				if (subArray[i] == 1)
				{
					int singlesIndex = Random.Range(0, singlesIndexes.Count);
					int pickedIndex = singlesIndexes[singlesIndex];
					autoMeshArray[runningWidth, 0] = new Vector2(pickedIndex, yIndex);

					//Increment acces to each index of 
					runningWidth++;
				}
				//Grab sub sections to lay into the Mesh
				else
				{
					int singleHeightSectionIndexRand = Random.Range(0, singleHeightSectionIndexes.Count);

					//Run through subSection (2 would be 2) of index 3
					for (int j = topPositionReset; j < topPositionReset + subArray[i]; j++)
					{
						//BOTTOM LEFT CORNER
						if (j == topPositionReset)
						{
							//CHANGE TILE RIGHT OVER - IF NEEDED
							int singleTextNum = singleHeightSectionIndexes[singleHeightSectionIndexRand];

							if (isInverted)
							{
								singleTextNum = singleHeightSectionIndexes[singleHeightSectionIndexRand] + 2;
							}
							autoMeshArray[runningWidth, 0] = new Vector2(singleTextNum, yIndex);
						}
						//RIGHT EDGE OF THE MESH - PAINTED AT IT'S END
						else if (j == topPositionReset + subArray[i] -1)
						{
							//CHANGE TILE RIGHT OVER - IF NEEDED
							int singleTextNum = singleHeightSectionIndexes[singleHeightSectionIndexRand] + 2;

							if (isInverted)
							{
								singleTextNum = singleHeightSectionIndexes[singleHeightSectionIndexRand];
							}
							autoMeshArray[runningWidth, 0] = new Vector2(singleTextNum, yIndex);
						}
						//IN BETWEEN OF THE MESH - PAINTED BEFORE TO MAKE A SMOOTH EDGE
						else
						{
							int singleTextNum = singleHeightSectionIndexes[singleHeightSectionIndexRand] + 1;

							autoMeshArray[runningWidth, 0] = new Vector2(singleTextNum, yIndex);
						}

						//Increment acces to each index of 
						runningWidth++;
					}
				}
			}
		}
		//If the AutoTiler needs a Pillar
		else
		{
			//Loop through subArray
			for (int i = 0; i < subArray.Count; i++)
			{
				//PILLAR TILER - Can include luck for a random pillar
				if (subArray[i] == 1)
				{
					//refactor odds down
					int oddsOfPillar = 10;
					// 10% of one-wide columns in taller walls get a random single per cell; the
					// rest get a pillar strip.
					int rand = Random.Range (0, 100);

					//wall
					if (rand < oddsOfPillar) 
					{
						//TOP TO BOTTOM STANDALONES
						for (int j = 0; j < wallRect.height; j++)
						{
							int singlesIndex = Random.Range(0, singlesIndexes.Count);
							int pickedIndex = singlesIndexes[singlesIndex];
							autoMeshArray[runningWidth, j] = new Vector2(pickedIndex, yIndex);
						}
					}
					//Pillar
					else
					{
						int pillarIndex = Random.Range(0, pillarIndexes.Count);
						
						for (int j = 0; j < wallRect.height; j++)
						{
							//TOP
							int pickedIndex = 0;
							// j is added to the rect's start layer when the face arrays are
							// written, so j == 0 is the lowest layer.
							if (j == 0) 
							{
								pickedIndex = pillarIndexes[pillarIndex];
							}
							//BOTTOM
							else if (j == (wallRect.height - 1))
							{
								pickedIndex = pillarIndexes[pillarIndex] + 2;
							}
							//IN BETWEEN
							else
							{
								pickedIndex = pillarIndexes[pillarIndex] + 1;
							}
							autoMeshArray[runningWidth, j] = new Vector2(pickedIndex, yIndex);
						}
					}

					runningWidth++;
				}
				//Open Space
				else
				{
					//Open subsection
					int sectionIndex = Random.Range(0, wallSectionIndexes.Count);

					//Run through subSection (2 would be 2) of index 3
					for (int j = topPositionReset; j < topPositionReset + subArray[i]; j++)
					{
						//Looping through bracket sections and since its an open autotilesection, run through each one
						//two heights of an automesh, pillar or section
						//LEFT SIDE
						if (j == topPositionReset)
						{
							for (int k = 0; k < wallRect.height; k++)
							{
								//BOTTOM LEFT CORNER
								int pickedIndex = 0;
								if (k == 0)
								{
									pickedIndex = wallSectionIndexes[sectionIndex];

									if (isInverted)
									{
										pickedIndex = wallSectionIndexes[sectionIndex] + 2;
									}
								}
								//TOP LEFT CORNER
								else if (k == wallRect.height - 1)
								{
									pickedIndex = wallSectionIndexes[sectionIndex] + 6;

									if (isInverted)
									{
										pickedIndex = wallSectionIndexes[sectionIndex] + 8;
									}
								}
								//MID LEFT CORNER
								else
								{
									pickedIndex = wallSectionIndexes[sectionIndex] + 3;

									if (isInverted)
									{
										pickedIndex = wallSectionIndexes[sectionIndex] + 5;
									}
								}

								autoMeshArray[runningWidth, k] = new Vector2(pickedIndex, yIndex);
							}
						}
						//RIGHT SIDE
						else if (j == topPositionReset + subArray[i] -1)
						{
							for (int k = 0; k < wallRect.height; k++)
							{
								//BOTTOM RIGHT CORNER
								int pickedIndex = 0;
								if (k == 0)
								{
									pickedIndex = wallSectionIndexes[sectionIndex] + 2;

									if (isInverted)
									{
										pickedIndex = wallSectionIndexes[sectionIndex];
									}
								}
								//TOP RIGHT CORNER
								else if (k == wallRect.height - 1)
								{
									pickedIndex = wallSectionIndexes[sectionIndex] + 8;

									if (isInverted)
									{
										pickedIndex = wallSectionIndexes[sectionIndex] + 6;
									}
								}
								//MID RIGHT CORNER
								else
								{
									pickedIndex = wallSectionIndexes[sectionIndex] + 5;

									if (isInverted)
									{
										pickedIndex = wallSectionIndexes[sectionIndex] + 3;
									}
								}

								autoMeshArray[runningWidth, k] = new Vector2(pickedIndex, yIndex);
							}
						}
						//MIDDLE SECTIONS
						else
						{
							for (int k = 0; k < wallRect.height; k++)
							{
								//BOTTOM MIDDLE
								int pickedIndex = 0;
								if (k == 0)
								{
									pickedIndex = wallSectionIndexes[sectionIndex] + 1;

									if (isInverted)
									{
										pickedIndex = wallSectionIndexes[sectionIndex] + 1;
									}
								}
								//TOP MIDDLE
								else if (k == wallRect.height - 1)
								{
									pickedIndex = wallSectionIndexes[sectionIndex] + 7;

									if (isInverted)
									{
										pickedIndex = wallSectionIndexes[sectionIndex] + 7;
									}
								}
								//MID MIDDLE
								else
								{
									pickedIndex = wallSectionIndexes[sectionIndex] + 4;
								}

								autoMeshArray[runningWidth, k] = new Vector2(pickedIndex, yIndex);
							}
						}

						//Move to the next column
						runningWidth++;
					}
				}
			}
		}

		return autoMeshArray;
	}

	/// <summary>
	/// Loads the level type prefab from Resources/LevelTypes and copies its room-count, room-size,
	/// ceiling and pillar-odds settings over this component's fields, replacing the inspector
	/// values. Pillar sizes, gaps and world size keep theirs. The saved floor type must name a
	/// prefab there carrying LevelAttributes, and an empty type loads Level_Offices.
	/// </summary>
	void DecideLevelType()
	{
		GameObject gameControl = GameObject.Find("GameControl");
		SaveGameManager saveGameMgr = gameControl.GetComponent<SaveGameManager>();
		string currentBuildingCurrentFloorType = saveGameMgr.GetCurrentBuildingCurrentFloorType();
		//Default to offices
		if (currentBuildingCurrentFloorType == string.Empty)
		{
			currentBuildingCurrentFloorType = "Level_Offices";
		}
		GameObject obj = Resources.Load("LevelTypes/" + currentBuildingCurrentFloorType) as GameObject;
		levelType = obj.transform;

		LevelManager lvlMgr = gameControl.GetComponent<LevelManager>();
		lvlMgr.currentLevelType = levelType.name;

		//GRAB FLOOR ATTRIBUTES
		levelAttribs = obj.GetComponent<LevelAttributes>();
		maxNumOfRooms = levelAttribs.maxNumOfRooms;
		minNumOfRooms = levelAttribs.minNumOfRooms;
		minRoomSize = levelAttribs.minRoomSize;
		maxRoomSize = levelAttribs.maxRoomSize;
		minCeilingHeight = levelAttribs.minCeilingHeight;
		maxCeilingHeight = levelAttribs.maxCeilingHeight;
		oddsOfAPillar = levelAttribs.oddsOfAPillar;
	}

	void BuildLights()
	{
		LevelLighting levelLighting = gameObject.GetComponent<LevelLighting>();
		levelLighting.SetLevelType(levelType.name);
		levelLighting.LightLevel();
	}
		
	public void SetCurrentBuildingType(string s)
	{
	}

	public int GetWorldSeed()
	{
		return worldSeed;
	}

	Vector2 VariantTile(Vector2 tile)
	{
		float yTextIndex = tile.y;
		int randChance = UnityEngine.Random.Range(0, 100);
		// Rolls 96 to 99 out of 0–99 give 4% of lookups the tile one row lower (y - 1). Each call
		// rolls again, so the same face can return different tiles.
		if (randChance > 95) 
		{
			yTextIndex -= 1;
		}
		return new Vector2(tile.x, yTextIndex);
	}

	public Vector2 GetNorthFace(int x, int y, int z)
	{
		return VariantTile(map3dNorthFace[x, y, z]);
	}

	public Vector2 GetSouthFace(int x, int y, int z)
	{
		return VariantTile(map3dSouthFace[x, y, z]);
	}

	public Vector2 GetEastFace(int x, int y, int z)
	{
		
		return VariantTile(map3dEastFace[x, y, z]);
	}

	public Vector2 GetWestFace(int x, int y, int z)
	{
		return VariantTile(map3dWestFace[x, y, z]);
	}

	public Vector2 GetTopFace(int x, int y, int z)
	{
		return VariantTile(map3dTopFace[x, y, z]);
	}

	public Vector2 GetBottomFace(int x, int y, int z)
	{
		return VariantTile(map3dBottomFace[x, y, z]);
	}
}

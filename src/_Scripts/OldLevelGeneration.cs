/*
 * Builds a chain of room prefabs at startup. Start sets up the bookkeeping lists, loads every
 * GameObject under the Resources folder "Rooms" into a pool, and calls PlaceRooms. PlaceRooms
 * walks a path that steps roomSize at a time toward back or right, chosen at random, and decides
 * at each step how many doors the room needs. PlaceRoom then picks a random pool prefab with that
 * door count and an exit doorway on the side of the next step, instantiates and rotates it, and
 * records its other doorways through GetUnusedDoors. The pool must be loaded before PlaceRooms
 * runs, because PlaceRoom draws from it.
 */
using UnityEngine;
using System.Collections.Generic;

public class OldLevelGeneration : MonoBehaviour {

    /// <summary>
    /// Length of the chain: PlaceRooms places exactly this many rooms.
    /// </summary>
    public int numOfConnectingRooms = 3;

    /// <summary>
    /// Target number of three-door rooms along the chain; PlaceRooms raises its odds of a third
    /// door as the remaining chain shrinks.
    /// </summary>
    public int numOfExtraRooms = 3;

    private int totalNumOfRooms;

    public int mapSize = 10;

    /// <summary>
    /// Distance between consecutive room origins; half of it is the local offset of an exit doorway
    /// from the room centre.
    /// </summary>
    public float roomSize;


    /// <summary>
    /// Prefab pool loaded in Start; PlaceRoom filters it by door count and exit position.
    /// </summary>
    private List<GameObject> totalRooms;

    private List<GameObject> placedRooms;

    /// <summary>
    /// Doorway transforms of placed rooms, leaving out each room's exit doorway and any doorway at
    /// local (0,0,5).
    /// </summary>
    private List<Transform> unusedDoors;

    /// <summary>
    /// A mapSize by mapSize grid that Start fills with zeros.
    /// </summary>
    private int[,] mapTracker;

	// Use this for initialization
	void Start () {

        totalNumOfRooms = numOfConnectingRooms + numOfExtraRooms;
        
        placedRooms = new List<GameObject>();

        unusedDoors = new List<Transform>();

        mapTracker = new int[mapSize, mapSize];

        for (int x = 0; x < mapSize; x++)
        {
            for (int z = 0; z < mapSize; z++)
            {
                mapTracker[x, z] = 0;
            }
        }

        totalRooms = new List<GameObject>();

        foreach (GameObject room in Resources.LoadAll("Rooms", typeof(GameObject)))
        {
            totalRooms.Add(room);
        }
        
        PlaceRooms();
	}

    void PlaceRooms()
    {
        Vector3 startPos = new Vector3(0, 0, 0);

        Vector3 startDir = Vector3.back;

        int numOfExtraRoomsSpawned = 0;

        if(Random.Range(0.0f, 1.0f) > 0.5f)
            startDir = Vector3.right;

        // At each step the door count starts at 2, may become 3, and is then overridden for the
        // first room (1) and the last room (2).
        for (int i = 0; i < numOfConnectingRooms; i++)
        {
            int numOfDoors = 2;

            float extraDoorChance = 0;

            if(numOfExtraRooms > numOfExtraRoomsSpawned)
                extraDoorChance = 1.0f / ((float)totalNumOfRooms / (numOfExtraRooms - numOfExtraRoomsSpawned));

            float rand = Random.Range(0.0f, 1.0f);

            if(numOfExtraRoomsSpawned == numOfExtraRooms)
            {
                numOfDoors = 2;
            }
            else if(rand < extraDoorChance  || numOfConnectingRooms - i - 1 == numOfExtraRooms - numOfExtraRoomsSpawned)
            {
                numOfDoors = 3;
            }

            Vector3 newDir = Vector3.back;

            if(Random.Range(0.0f, 1.0f) > 0.5f)
                newDir = Vector3.right;

            if(i == 0)
            {
                startPos = new Vector3(0, 0, 0);

                numOfDoors = 1;
            }
                

            if(i == numOfConnectingRooms - 1)
                numOfDoors = 2;


            // The count is only updated after placement, using the final door count, so a forced 1
            // or 2 on the first or last room never counts as an extra room.
            PlaceRoom(startPos, startDir, newDir, numOfDoors);

            if(numOfDoors == 3)
            {
                Debug.Log("ExtraDoorMade " + (numOfExtraRoomsSpawned + 1));
                numOfExtraRoomsSpawned++;
            }

            // The next room origin moves one roomSize along x or z; y never changes.
            startPos = new Vector3(startPos.x + newDir.x * roomSize, startPos.y, startPos.z + newDir.z * roomSize);

            startDir = newDir;
        }
    }

    /// <summary>
    /// PlaceRoom is called with the incoming direction dir and the outgoing direction nextDir. From
    /// them it works out where the exit doorway must sit in prefab space, instantiates a matching
    /// prefab at pos, and turns it.
    /// </summary>
    void PlaceRoom(Vector3 pos, Vector3 dir, Vector3 nextDir, int numOfDoors)
    {
        List<GameObject> sizedRooms = new List<GameObject>();
        Vector3 nextDoorDir = new Vector3(0, 0, 0);

        // A straight step puts the exit at local -z. A turn puts it at +x when heading back, or at
        // -x when heading right.
        if(nextDir == dir)
		{
            nextDoorDir = new Vector3(0, 0, -roomSize / 2);
		}
        else if(nextDir == Vector3.back)
		{
            nextDoorDir = new Vector3(roomSize / 2, 0, 0);
		}
        else if(nextDir == Vector3.right)
		{
            nextDoorDir = new Vector3(-roomSize / 2, 0, 0);
		}

        for (int i = 0; i < totalRooms.Count; i++)
        {
            Room room = totalRooms[i].GetComponent<Room>();

            if(room.doors.Length == numOfDoors)
            {
                foreach(Transform child in totalRooms[i].transform)
                {
                    if(child.tag == "Doorway")
                    {
                        // One-door rooms skip the position test. A prefab is added once per
                        // matching Doorway child, so it can appear several times in the list.
                        if(child.localPosition == nextDoorDir || numOfDoors == 1)
                        {
                            sizedRooms.Add(totalRooms[i]);
                        }
                    }
                }
            }
        }

        // Needs at least one match; with none, Random.Range returns 0 and indexing the empty list
        // throws.
        int roomPicked = Random.Range(0, sizedRooms.Count);

        GameObject newRoom = Instantiate(sizedRooms[roomPicked], pos, Quaternion.identity) as GameObject;

        // Doorways are collected right after instantiation. Their local positions are compared
        // with the exit offset, and the rotation set below does not change local positions.
        GetUnusedDoors(newRoom, nextDoorDir);

        placedRooms.Add(newRoom);

        // In all four combinations the yaw follows nextDir alone: 90 degrees for right and 180 for
        // back.
        if (dir == Vector3.right && dir == nextDir)
        {
            newRoom.transform.eulerAngles = new Vector3(0, 90, 0);
        }
		else if (dir == Vector3.back && dir == nextDir)
        {
            newRoom.transform.eulerAngles = new Vector3(0, 180, 0);
        }
        else if (dir == Vector3.back && nextDir == Vector3.right)
        {
            newRoom.transform.eulerAngles = new Vector3(0, 90, 0);
        }
        else if (dir == Vector3.right && nextDir == Vector3.back)
        {
            newRoom.transform.eulerAngles = new Vector3(0, 180, 0);
        }
    }

    /// <summary>
    /// Adds every child tagged Doorway except the one at exitPos and any at local (0,0,5).
    /// </summary>
    void GetUnusedDoors(GameObject go, Vector3 exitPos)
    {
        foreach(Transform child in go.transform)
        {
            if(child.tag == "Doorway" && child.localPosition != exitPos && child.localPosition != new Vector3(0, 0, 5))
            {
                unusedDoors.Add(child);
            }
        }
    }

}

using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Owns the bunker's tile, ladder and hallway layout, fills a new game's starting rooms, and hides
/// tiles that are not yet available.
/// </summary>
public class RoomManager : MonoBehaviour {

	public Transform[] rooms;
	public Transform[] ladders;
	public Transform[] hallways;

	private int numAvailableRooms;
	//count against array indicies, so 0 = first room, 1 = first 2 rooms, third room etc
	public int numNewGameRooms = 3;

	/// <summary>
	/// Unavailable pieces are moved up rather than disabled. The move adds to the current position,
	/// so a second call shifts them again.
	/// </summary>
	private float yOffsetForUnavailableRooms = 2000f;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void SetRooms(int i, Transform t)
	{
		rooms [i] = t;
	}

	public Transform[] GetRooms() {
		return rooms;
	}

	//this is called by saveload class
	public void GenerateStartingBunker() {
		// With numNewGameRooms 3 the list is [0,1,2]. It becomes [1,2] after Quarters takes tile
		// 0, so the value must be at least 1.
		List<int> roomNumList = new List<int> ();
		//Scrap the first element of the list because we're setting the first tile to Quarters
		for (int i = 0; i < numNewGameRooms; i++) {
			roomNumList.Add (i);
		}
		int roomSelector = 0;

		//Set first room to quarters
		RoomAttributes quartersAttribs = rooms [0].GetComponent<RoomAttributes> ();
		GameObject quarters = (GameObject)Resources.Load ("Sim/RoomTypes/Quarters");
		quartersAttribs.SetCurrentRoom (quarters.transform);
		//Remove that index from the list
		roomNumList.Remove(roomNumList[roomSelector]);

		//do this stuff if thre's more than one room for a new game
		if (numNewGameRooms > 1) {
			//new list to eliminate quarters from the mix, since it's already used
			UnityEngine.Object[] newGameRooms = Resources.LoadAll ("Sim/RoomTypes/", typeof(Transform));
			List<Transform> roomsList = new List<Transform> ();
			for (int i = 0; i < newGameRooms.Length; i++) {
				if (newGameRooms [i].name != "Quarters") {
					roomsList.Add (newGameRooms [i] as Transform);
				}
			}

			//apply the rest of the rooms to the remaining new game tiles
			for (int i = 0; i < numNewGameRooms - 1; i++) {
				//Set the room (array) index to be placed
				int whichRoom = UnityEngine.Random.Range (0, roomsList.Count);
				//set the next tile to place the room into
				roomSelector = UnityEngine.Random.Range (0, roomNumList.Count);
				//set the room from the loaded array folder, by name
				string roomName = roomsList [whichRoom].name;
				quarters = (GameObject)Resources.Load ("Sim/RoomTypes/" + roomName);
				quartersAttribs = rooms [roomNumList [roomSelector]].GetComponent<RoomAttributes> ();
				quartersAttribs.SetCurrentRoom (quarters.transform);
				// Only randomly placed rooms get their tiers reset here; tile 0 is not reset.
				quartersAttribs.SetUpgrade1Tier (0);
				quartersAttribs.SetUpgrade2Tier (0);
				quartersAttribs.SetUpgrade3Tier (0);
				//Remove that prefab from the array
				roomsList.RemoveAt (whichRoom);
				//Remove that tile from the list
				roomNumList.Remove (roomNumList [roomSelector]);
			}
		}

		//save
		SimSaveLoad saveLoad = this.gameObject.GetComponent <SimSaveLoad> ();
		saveLoad.SaveGame ();
		//because the room may be any type, initliaze the upgrade text based on rooms that may have unlocked new upgrades
		GameObject guiControl = GameObject.Find("GUIControl");
		SimGUIControl guiCon = guiControl.GetComponent<SimGUIControl>();
		for (int i = 0; i < rooms.Length; i++) {
			guiCon.UpdateRoomTierText(rooms[i]);
		}
	}

	//set the number of rooms that are available to the player
	public void SetNumAvailableRooms(int i) {
		numAvailableRooms = i;
	}

	//check which rooms to show depending on how many rooms are available at time
	public void RemoveUnavailableRooms() {
		//rooms
		for (int i = (this.numAvailableRooms + 1); i < rooms.Length; i++) {
			RectTransform rm = rooms[i].GetComponent<RectTransform>();
			rm.anchoredPosition = new Vector2(rm.anchoredPosition.x, rm.anchoredPosition.y + this.yOffsetForUnavailableRooms);
		}

		//ladders - applies if all rooms except first 2 are locked
		if (numAvailableRooms < 3) {
			RectTransform rm = ladders [1].GetComponent<RectTransform> ();
			rm.anchoredPosition = new Vector2 (rm.anchoredPosition.x, rm.anchoredPosition.y + this.yOffsetForUnavailableRooms);
		}

		//hallways
		int numHallways = 0;
		// Available rooms map to hidden hallways as 1 to 3, 2 or 3 to 2, 4 to 1, and anything else
		// to 0. They are taken from the end of the array: with 5 hallways and 2 hidden, indices 4
		// and 3.
		if (numAvailableRooms == 1) {
			numHallways = 3;
		}
		else if (numAvailableRooms == 2 || numAvailableRooms == 3) {
			numHallways = 2;
		}
		else if (numAvailableRooms == 4) {
			numHallways = 1;
		}
		if (numHallways > 0) {
			for (int i = (hallways.Length - 1); i > (hallways.Length - numHallways - 1); i--) {
				RectTransform rm = hallways [i].GetComponent<RectTransform> ();
				rm.anchoredPosition = new Vector2 (rm.anchoredPosition.x, rm.anchoredPosition.y + this.yOffsetForUnavailableRooms);
			}
		}
	}

	/// <summary>
	/// Upgrade names in tile order, then slot order, with duplicates kept.
	/// </summary>
	public string[] GetUpgradesBuilt() {

		List<string> ups = new List<string> ();

		for (int i = 0; i < rooms.Length; i++) {
			RoomAttributes roomAttribs = rooms [i].GetComponent<RoomAttributes> ();

			if (roomAttribs != null) {
				if (roomAttribs.upgrade1 != null) {
					ups.Add (roomAttribs.upgrade1.name);
				}
				if (roomAttribs.upgrade2 != null) {
					ups.Add (roomAttribs.upgrade2.name);
				}
				if (roomAttribs.upgrade3 != null) {
					ups.Add (roomAttribs.upgrade3.name);
				}
			}
		}
		return ups.ToArray ();
	}
}

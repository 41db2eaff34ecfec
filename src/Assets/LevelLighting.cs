using UnityEngine;
using System.Collections.Generic;

public class LevelLighting : MonoBehaviour {

	public Transform lightingContainer;		//complete lighting structure. parent of all rooms.
	public Transform medPointLight;			//medium range point light, optimized for small to medium room size

	private string levelTypeName;
	private Vector3[,] roomContainer;

	private Color rAndDAmbientLight;		//room and dinning ambient light
	private Color officesAmbientLight;		//office ambient light
	private Color medicalAmbientLight;		//medical bay ambient light
	private Color armoryAmbientLight;		//armory ambient light

	private Color[] roomColors;				//array of room lighting colors

	private LevelAttributes levelAttrib;


	// Update is called once per frame
	void Update () {
	
	}

	public void SetRoomContainer(Vector3[,] container) {
		this.roomContainer = container;
	}

	/// <summary>
	/// Must run before LightLevel. Throws if Resources/LevelTypes/&lt;s&gt; holds no prefab with a
	/// LevelAttributes.
	/// </summary>
	public void SetLevelType(string s) {
		this.levelTypeName = s;
		GameObject levelType = Resources.Load("LevelTypes/" + levelTypeName) as GameObject;
		levelAttrib = levelType.GetComponent<LevelAttributes>();
	}
///////////////////////////////////////////////////////////
	public void LightLevel() {
		AssignAmbientLightColor();
		// Must come before PlaceLightsInRooms, which picks from roomColors.
		AssignRoomColors();
		PlaceLightsInRooms();
	}

	void AssignAmbientLightColor() {
		RenderSettings.ambientLight = GetColorFromArray(levelAttrib.GetAmbientLightColors());
	}

	void AssignRoomColors() {
		roomColors = levelAttrib.GetPointLightColors();
	}

	Color GetColorFromArray(Color[] colors) {
		int r =  Random.Range(0, colors.Length);
		Color c = colors[r];
		return c;
	}

	void PlaceLightsInRooms() {
		int numOfRooms = roomContainer.GetLength(0);	//Length of rooms lists, not rooms in each list. number of rooms generated for the level.

		// From here the field refers to the scene copy, and each room container is cloned from
		// that copy.
		lightingContainer = Instantiate(lightingContainer) as Transform;	//Level light container

		List<Transform> roomContainerList = new List<Transform>();			//Containers holding the lights for each room.

		for(int i = 0; i < numOfRooms; i++) {	//for each room generated
			//Assign a random room lighting color
			Color roomColor = GetColorFromArray(roomColors);

			//container object for all lights in a single room
			Transform roomLights = Instantiate(lightingContainer) as Transform;

			//Get EntityPlacement component to pull information about generated maps and rooms.
			EntityPlacement entP = gameObject.GetComponent<EntityPlacement>();

			//hardcode the minimum lighting distribution for each room
			int minRows = 6;
			int lightHeight = 5;

			//gathered rooms at index i's generated size and store it for use below.
			Vector4 roomRect = entP.GetRoomRect(i, true);
			// x,y is one corner of the room and z,w the opposite corner. The y axis becomes world
			// z below.
			int width = (int)(roomRect.z - roomRect.x);
			int height = (int)(roomRect.w - roomRect.y);

			//determine the light distribution in any given axis(x and y currently).
			int numCols = width / minRows;
			// Width or height under 6 gives zero columns or rows, and this division throws. For
			// example, width 20 gives numCols 3 and colDist 6, so lights go at x+6, x+12 and x+18.
			int colDist = width/numCols;

			int numRows = height / minRows;
			int rowDist = height/numRows;

			const int ROOM_POINTS_CHECKED = 1;

			//Lights are placed at a fixed height and use a med point light for the lighting.
			Quaternion rotation = Quaternion.Euler(0,0, 0);

			int c = (int)roomRect.x + colDist;
			while(c < (int)roomRect.z) {
				int r = (int)roomRect.y + rowDist;

				while(r < (int)roomRect.w) {

					for(int u = 0; u < ROOM_POINTS_CHECKED; u++) {
						//placemnt for specific room points stored here.
						if(roomContainer[i,u]!= new Vector3(0,0,0)) {
							Transform roomLight = Instantiate (medPointLight, new Vector3(c, lightHeight, r), rotation) as Transform;
							Light lightCaster = roomLight.gameObject.GetComponent<Light>();
							lightCaster.color = roomColor;							
							roomLight.parent = roomLights;
						}
					}
					r += rowDist;
				}
				c += colDist;
			}
			roomContainerList.Add(roomLights);
		}
		// Parenting waits until after the loop so that each room clone copies the still-empty
		// container and none of the earlier rooms' lights.
		for(int i = 0; i < roomContainerList.Count; i++) {
			roomContainerList[i].parent = lightingContainer;
		}
	}
}

/*
 * Moves a building info panel over the hovered 3D building and fills in its name, floor count and
 * locked state, with sound cues for hover, selection and refusal. After a building is chosen for
 * attack, isZooming stays true and hover updates stop. Deactivating returns the panel to the
 * position recorded in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapScreenGUIController : MonoBehaviour {

	public Transform buildingInfoPanel;
	public Text buildingNameText;
	public Text buildingFloorsText;
	public Text lockedText;
	public string selectBuildingSoundID;
	public string onMouseOverSoundID;
	public string cannotClickSoundID;

	private Vector3 homePosition;
	private Camera cam;
	private AudioController audioCon;
	private bool isZooming;

	void Awake(){

		GameObject go = GameObject.Find("AudioControl");
		audioCon = go.GetComponent<AudioController>();
	}
		
	void Start () {

		homePosition = buildingInfoPanel.transform.position;
		GameObject go = GameObject.Find("Main Camera");
		cam = go.GetComponent<Camera>();
	}

	void Update () {
	
	}

	public void ActivateBuildingInfoPanel(Transform building){

		// move info panel above selected building

		if (!isZooming){
		
		Collider myCol = building.GetComponent<Collider>();

			// The panel is anchored at the building's position raised by the full height of its
			// collider bounds.
			float yPos = building.transform.position.y + myCol.bounds.size.y;

			Vector3 worldPos = new Vector3(building.transform.position.x, yPos, building.transform.position.z);
			Vector3 v = cam.WorldToViewportPoint(worldPos);

			// Viewport coordinates run from 0 to 1, so v = (0.5, 0.75) on a 1920x1080 screen
			// places the panel at (960, 810).
			Vector3 infoPanelPos = new Vector3(Screen.width * v.x, Screen.height * v.y, 0);
		
		buildingInfoPanel.transform.position = infoPanelPos;

		// update text
			BuildingInfo buildingInfo = building.GetComponent<BuildingInfo>();
			buildingNameText.text = buildingInfo.GetBuildingName();
			int floors = buildingInfo.GetNumberOfFloors();
			string floorWord = " Floors";
			if (floors == 1){
				floorWord = " Floor";
			}
			buildingFloorsText.text = floors.ToString() + floorWord;

			if (buildingInfo.GetIsActive() || buildingInfo.GetIsCompleted()){
				lockedText.text = string.Empty;
			}else {
				lockedText.text = "Locked";
			}

			audioCon.PlayOneShot2D(onMouseOverSoundID);
		}

	}

	public void DeactivateBuildingInfoPanel(){

		buildingInfoPanel.transform.position = homePosition;
	}

	public void SelectBuildingToAttack(){

		audioCon.PlayOneShot2D(selectBuildingSoundID);
		isZooming = true;

	}

	public void SelectInactiveBuilding(){

		audioCon.PlayOneShot2D(cannotClickSoundID);

	}





}

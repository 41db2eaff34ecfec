/*
 * Handles a button that carries either a room prefab (RoomAttributes) or an upgrade prefab
 * (RoomUpgradeAttributes). BuildRoom checks the prefab's costCreds against the bunker's creds. On
 * success it builds into the parent RoomPanelController's target room, charges the creds and
 * refreshes the GUI. UpgradeRoom prices the upgrade at the current tier of the slot chosen in
 * SimGUIControl, charges it and hands off to guiCon.UpgradeRoom. Both play a success or a failure
 * sound. Start finds scene objects by name, so it must run before any click.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomButton : MonoBehaviour {
	public Transform roomPrefab;

	private BunkerAttributes bunkerAttributes;
	private GameObject gameControl;

	private GameObject guiControl;
	private SimGUIControl guiCon;

	private AudioController audioCon;

	private bool isAlreadyBuilt;

	// Use this for initialization
	void Start () {
		gameControl = GameObject.Find("SimGameControl");
		bunkerAttributes = gameControl.GetComponent<BunkerAttributes>();

		guiControl = GameObject.Find("GUIControl");
		guiCon = guiControl.GetComponent<SimGUIControl>();

		GameObject audioControl = GameObject.Find("AudioControl");
		this.audioCon = audioControl.GetComponent<AudioController>();
		if(this.audioCon == null)
		{
			Debug.Log("No AudioControl Found in the scene");
		}
	}
		
	// Update is called once per frame
	void Update () {
	}

	public void SendUpgradeToBuild()
	{
		this.guiCon.SetUpgradeToBuild(this.transform);
	}

	public void BuildRoom() {
		bool hasCosts = true;

		RoomAttributes roomAttribs = roomPrefab.GetComponent<RoomAttributes>();

		// Equal creds are enough: 100 creds against a cost of 100 builds and leaves 0.
		if(bunkerAttributes.GetCreds() < roomAttribs.costCreds)
		{
			hasCosts = false;
		}

		// The parent must have a RoomPanelController; it is read even when creds fall short.
		RoomPanelController rmController = this.transform.parent.GetComponent<RoomPanelController>();
		Transform targetRoom = rmController.targetRoom;
		RoomAttributes targetRoomAttribs = targetRoom.GetComponent<RoomAttributes>();

		if(hasCosts)
		{
			// The room is built before the creds are charged; both use this button's prefab.
			targetRoomAttribs.BuildRoom(roomPrefab);
			bunkerAttributes.ChangeCreds(-roomAttribs.costCreds);

			rmController.OnDeselect();

			audioCon.PlayOneShot2D(roomAttribs.GetBuildRoomSoundID());
			guiCon.UpdateCharacterDisplay();

			guiCon.OnBuildRoom(roomAttribs);
		}
		else 
		{
			audioCon.PlayOneShot2D(roomAttribs.GetCannotBuildRoomSoundID());
		}
	}

	public void UpgradeRoom() {
		bool hasCosts = true;

		RoomUpgradeAttributes upgradeAttrib = roomPrefab.GetComponent<RoomUpgradeAttributes>();

		// A slot outside 1–3 leaves currentTier at 0, so the tier-0 price is charged.
		int slotNum = guiCon.GetUpgradeSlotNum ();
		int currentTier = 0;
		Transform selectedRoom = guiCon.GetSelectedRoom ();
		// GetComponentInParent also checks the selected transform itself, so the selection may be
		// the tile or a child of it.
		RoomAttributes parRoom = selectedRoom.GetComponentInParent<RoomAttributes> ();
		if (slotNum == 1) {
			currentTier = parRoom.GetUpgrade1Tier ();
		} else if (slotNum == 2) {
			currentTier = parRoom.GetUpgrade2Tier ();
		} else if (slotNum == 3) {
			currentTier = parRoom.GetUpgrade3Tier ();
		}
		if(bunkerAttributes.GetCreds() < upgradeAttrib.GetCostCreds(currentTier))
		{
			hasCosts = false;
		}

		RoomPanelController rmController = this.transform.parent.GetComponent<RoomPanelController>();

		if(hasCosts)
		{
			// The tier number is not changed here.
			bunkerAttributes.ChangeCreds(-upgradeAttrib.GetCostCreds(currentTier));

			guiCon.UpgradeRoom();

			rmController.OnDeselect();

			audioCon.PlayOneShot2D(upgradeAttrib.GetBuildUpgradeSoundID());
		}
		else
		{
			Debug.Log ("Not Enough Resources");
			audioCon.PlayOneShot2D(upgradeAttrib.GetCannotBuildUpgradeSoundID());
		}
	}

	public Transform GetRoomPrefab() {
		return this.roomPrefab;
	}

	public void SetRoomPrefab (Transform t) {
		roomPrefab = t;
	}

	public bool GetIsAlreadyBuilt() {
		return isAlreadyBuilt;
	}

	public void SetIsAlreadyBuilt(bool b) {
		isAlreadyBuilt = b;
	}

}

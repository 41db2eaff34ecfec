/*
 * Stores one room slot's data and the UI that shows it. The component sits both on room prefabs,
 * as source data, and on in-world tiles, as the built room. Awake caches each assigned upgrade
 * button's Image and Button and hides it. BuildRoom later copies a prefab's sprite, type,
 * descriptions and upgrades onto the tile and shows those buttons, so it relies on Awake having
 * run first. Each of the three upgrade slots pairs an upgrade Transform with a tier number, an
 * icon Image and a tier Text, each set through its own setter.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomAttributes : MonoBehaviour {

	public bool unlockedOnNewGame;
	public Transform weaponToAddToInventory;

	public enum RoomType {
		Empty,
		FiringRange,
		Communications,
		Logistics,
		Utilities,
		Quarters,
		Gym,
		Lab,
		Infirmary,
		Armory
	}
	public RoomType roomType;
	//The current room that has been built into this tile window
	public Transform currentRoom;

	public string description;
	public string metaDescription;
	public int costCreds;
	public int unlockCost;

	public string buildRoomSoundID;
	public string cannotBuildRoomSoundID;

	public Transform[] upgrades;

	public Image roomImage;
	public Image roomIcon;
	public Image lightsImage;

	public Image Up1Image;
	public Image Up2Image;
	public Image Up3Image;

	public Transform upgradeBtn1;
	public Transform upgradeBtn2;
	public Transform upgradeBtn3;

	public Text tierText1;
	public Text tierText2;
	public Text tierText3;

	public Transform upgrade1;
	public Transform upgrade2;
	public Transform upgrade3;
	/// <summary>
	/// Tiers start at 0 and change only through SetUpgradeNTier; BuildRoom and RoomUpgradeN leave
	/// them alone.
	/// </summary>
	private int upgrade1Tier;
	private int upgrade2Tier;
	private int upgrade3Tier;

	/// <summary>
	/// Cached in Awake only when the matching upgradeBtn is assigned. BuildRoom repeats the same
	/// null checks, so these caches are never read while unset.
	/// </summary>
	private Image upgradeBtn1Image;
	private Image upgradeBtn2Image;
	private Image upgradeBtn3Image;

	private Button upgradeBtn1Btn;
	private Button upgradeBtn2Btn;
	private Button upgradeBtn3Btn;

	[System.NonSerialized]
	public Transform Up1Prefab;
	[System.NonSerialized]
	private Transform Up2Prefab;

	// Use this for initialization
	void Awake () {
		// Each upgrade button starts both invisible and unclickable, and stays that way until a
		// room is built into this tile.
		if(upgradeBtn1 != null)
		{
			upgradeBtn1Image = upgradeBtn1.GetComponent<Image>();
			upgradeBtn1Image.enabled = false;
			upgradeBtn1Btn = upgradeBtn1.GetComponent<Button>();
			upgradeBtn1Btn.interactable = false;
			upgradeBtn1Btn.enabled = false;
		}
		if(upgradeBtn2 != null)
		{
			upgradeBtn2Image = upgradeBtn2.GetComponent<Image>();
			upgradeBtn2Image.enabled = false;
			upgradeBtn2Btn = upgradeBtn2.GetComponent<Button>();
			upgradeBtn2Btn.interactable = false;
			upgradeBtn2Btn.enabled = false;
		}
		if(upgradeBtn3 != null)
		{
			upgradeBtn3Image = upgradeBtn3.GetComponent<Image>();
			upgradeBtn3Image.enabled = false;
			upgradeBtn3Btn = upgradeBtn3.GetComponent<Button>();
			upgradeBtn3Btn.interactable = false;
			upgradeBtn3Btn.enabled = false;
		}
	}

	/// <summary>
	/// The room passed in must carry a RoomAttributes with a roomImage. Its sprite is written to
	/// this object's own Image, not to this tile's roomImage field. Cost, unlock and sound fields
	/// are not copied.
	/// </summary>
	public void BuildRoom(Transform room)
	{
		RoomAttributes roomAttrib = room.GetComponent<RoomAttributes>();

		Image roomImg = roomAttrib.roomImage;
		//game world instance
		Image myImg = transform.GetComponent<Image>();
		//clone that image to this instance
		myImg.sprite = roomImg.sprite;

		currentRoom = room;

		// A fresh array holds the same upgrade references, so later writes to this tile's slots do
		// not alter the prefab's array.
		upgrades = new Transform[roomAttrib.upgrades.Length];
		for (int i = 0; i < roomAttrib.upgrades.Length; i++) {
			upgrades[i] = roomAttrib.upgrades[i];
		}
		roomType = roomAttrib.roomType;
		description = roomAttrib.description;
		metaDescription = roomAttrib.metaDescription;

		if(lightsImage != null)
		{
			lightsImage.enabled = true;
		}

		// Uses the Image and Button cached in Awake; the matching null check guarantees the cache
		// was filled there.
		if(upgradeBtn1 != null)
		{
			upgradeBtn1Image.enabled = true;
			upgradeBtn1Btn.enabled = true;
			upgradeBtn1Btn.interactable = true;
		}
		if(upgradeBtn2 != null)
		{
			upgradeBtn2Image.enabled = true;
			upgradeBtn2Btn.enabled = true;
			upgradeBtn2Btn.interactable = true;
		}
		if(upgradeBtn3 != null)
		{
			upgradeBtn3Image.enabled = true;
			upgradeBtn3Btn.enabled = true;
			upgradeBtn3Btn.interactable = true;
		}

		// Once a room is placed, the tile's own Button stops taking clicks. A Button must exist on
		// this object.
		Button btn = this.gameObject.GetComponent<Button>();
		btn.enabled = false;
	}

	/// <summary>
	/// Stores the upgrade and shows its UpgradeImage in the slot icon. The slot's tier number is
	/// left unchanged.
	/// </summary>
	public void RoomUpgrade1(Transform upgrade) {
		RoomUpgradeAttributes roomUpAttrib = upgrade.GetComponent<RoomUpgradeAttributes>();

		upgrade1 = upgrade;
		Up1Image.enabled = true;
		Up1Image.sprite = roomUpAttrib.UpgradeImage;
	}
	public void RoomUpgrade2(Transform upgrade) {
		RoomUpgradeAttributes roomUpAttrib = upgrade.GetComponent<RoomUpgradeAttributes>();

		upgrade2 = upgrade;
		Up2Image.enabled = true;
		Up2Image.sprite = roomUpAttrib.UpgradeImage;
	}
	private void RoomUpgrade3(Transform upgrade) {
		RoomUpgradeAttributes roomUpAttrib = upgrade.GetComponent<RoomUpgradeAttributes>();

		upgrade3 = upgrade;
		Up3Image.enabled = true;
		Up3Image.sprite = roomUpAttrib.UpgradeImage;
	}

	public Transform GetRoom() {
		return currentRoom;
	}

	/// <summary>
	/// Routes straight to BuildRoom, so setting the room also refreshes the sprite, the upgrade
	/// list and the button visibility.
	/// </summary>
	public void SetCurrentRoom(Transform t) {
		BuildRoom (t);
	}

	public Transform GetUpgrade1() {
		return this.upgrade1;
	}

	public void SetUpgrade1(Transform t) {
		RoomUpgrade1 (t);
	}

	public Transform GetUpgrade2() {
		return upgrade2;
	}

	public void SetUpgrade2(Transform t) {
		RoomUpgrade2 (t);
	}

	public Transform GetUpgrade3() {
		return upgrade3;
	}

	public void SetUpgrade3(Transform t) {
		RoomUpgrade3 (t);
	}

	/// <summary>
	/// Does nothing when no Text is assigned to that slot.
	/// </summary>
	public void SetTierText1(string s) {
		if (tierText1 != null) {
			tierText1.text = s;
		}
	}

	public void SetTierText2(string s) {
		if (tierText2 != null) {
			tierText2.text = s;
		}
	}

	public void SetTierText3(string s) {
		if (tierText3 != null) {
			tierText3.text = s;
		}
	}

	public string GetBuildRoomSoundID() {
		return buildRoomSoundID;
	}

	public string GetCannotBuildRoomSoundID() {
		return cannotBuildRoomSoundID;
	}

	/// <summary>
	/// No range check happens here; readers compare the tier against
	/// RoomUpgradeAttributes.GetMaxTier.
	/// </summary>
	public void SetUpgrade1Tier(int i) {
		this.upgrade1Tier = i;
	}

	public int GetUpgrade1Tier() {
		return this.upgrade1Tier;
	}

	public void SetUpgrade2Tier(int i) {
		this.upgrade2Tier = i;
	}

	public int GetUpgrade2Tier() {
		return this.upgrade2Tier;
	}

	public void SetUpgrade3Tier(int i) {
		this.upgrade3Tier = i;
	}

	public int GetUpgrade3Tier() {
		return this.upgrade3Tier;
	}

	public string GetMetaDescription() {
		return metaDescription;
	}


}

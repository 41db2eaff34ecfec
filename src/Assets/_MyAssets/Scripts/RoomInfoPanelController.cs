/*
 * Shows a hover tooltip for room and upgrade buttons. The hover handlers record the button, the
 * slot and whether it is an upgrade, then start a timer. Update advances that timer and, once it
 * passes mouseOverWaitTime, calls OnActivate. OnActivate moves the panel onto the room and fills
 * the name, description and cost from RoomAttributes or RoomUpgradeAttributes. A left click while
 * shown, or OnMouseOverEnd, calls OnDeactivate, which clears the timer and parks the panel back at
 * its start position. A cost turns red when it exceeds the bunker's creds.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomInfoPanelController : MonoBehaviour {

	/// <summary>
	/// Seconds of continuous hover before the panel opens.
	/// </summary>
	public float mouseOverWaitTime = 0.8f;

	public Text nameText;
	public Text descriptionText;
	public Text costCredsText;

	public Image iconCreds;

	public Text clickToUpgradeText;

	public string onPopupSoundID;

	/// <summary>
	/// Captured in Start. The panel counts as hidden while it sits at this position.
	/// </summary>
	private Vector3 homePosition;
	private bool isMouseOver;
	private bool isActive;
	private float mouseOverTimer;
	private RectTransform rectTrans;
	private RectTransform roomRectTrans;

	private Transform currentButton;
	private BunkerAttributes bunkerAttribs;

	private AudioController audioCon;

	/// <summary>
	/// Upgrade slot, 1 to 3, whose tier and upgrade OnActivate reads. It is set by
	/// OnMouseOverUpgradeN.
	/// </summary>
	private int currentSlot = 1;
	private bool isUpgrade;

	// Use this for initialization
	void Start () {
		rectTrans = this.transform.GetComponent<RectTransform>();
		homePosition = rectTrans.position;

		// Needs scene objects named SimGameControl and AudioControl.
		GameObject gameControl = GameObject.Find ("SimGameControl");
		this.bunkerAttribs = gameControl.GetComponent<BunkerAttributes> ();

		GameObject audioControl = GameObject.Find ("AudioControl");
		this.audioCon = audioControl.GetComponent<AudioController>();
	}
	
	// Update is called once per frame
	void Update () {

		// The check runs before the timer grows, so the panel opens one Update after the threshold
		// is crossed. At about 60 fps (0.0167 s per frame), 0.8 s is passed after roughly 49
		// hovered frames.
		if(this.mouseOverTimer > this.mouseOverWaitTime && !this.isActive)
		{
			OnActivate();
		}
		// Only an open panel reacts to clicks, so a click during the wait leaves the timer
		// running.
		if(Input.GetMouseButtonDown(0) && this.isActive)
		{
			OnDeactivate();
		}

		// The timer keeps growing after activation; only OnDeactivate resets it.
		if(this.isMouseOver)
		{
			this.mouseOverTimer += Time.deltaTime;
		}
	}

	public void OnActivate()
	{
		this.isActive = true;

		this.clickToUpgradeText.text = string.Empty;

		Transform room;
		//if the room is not placed, pop info for the button, otherwise pop info for what is already placed in the room
		Transform roomPrefab;
		bool isBaseRoom = false;

		// When the parent has a RoomPanelController, the hovered button is a build choice: data
		// comes from its prefab and position from the panel's target room. Otherwise the hovered
		// transform is a placed room tile. That tile serves as both data and position, and its
		// costs are hidden.
		RoomPanelController rmController = this.currentButton.parent.GetComponent<RoomPanelController>();
		if(rmController != null)
		{
			room = rmController.targetRoom;

			RoomButton rmButton = this.currentButton.GetComponent<RoomButton>();
			roomPrefab = rmButton.GetRoomPrefab();

			//display the costs usually...
			EnableCosts();
		}
		else
		{
			room = this.currentButton;
			roomPrefab = room;
			//don't displays the costs
			DisableCosts();

			isBaseRoom = true;
		}

		if (roomPrefab != null) {

			//reset the panel position to be above the button
			RectTransform targetRoomRect = room.GetComponent<RectTransform>();
			this.rectTrans.position = targetRoomRect.position;

			RoomAttributes roomAttribs = roomPrefab.GetComponent<RoomAttributes>();

			if(roomAttribs != null && !isUpgrade)//stick with roomAttribs if not upgrades
			{
				this.nameText.text = roomAttribs.roomType.ToString();

				//test base room case
				if(isBaseRoom && roomAttribs.roomType.ToString() != "Quarters")
				{
					this.descriptionText.text = roomAttribs.metaDescription;
				}
				//test generic room case
				else
				{
					this.descriptionText.text = roomAttribs.description;
				}
				this.costCredsText.text = roomAttribs.costCreds.ToString();

				ColorTextForCosts(roomAttribs.costCreds);

				RoomButton rmButton = this.currentButton.GetComponent<RoomButton>();
				if(rmButton != null && rmButton.GetIsAlreadyBuilt())
				{
					AlreadyBuilt();

					DisableCosts();
				}
				//generic room case: money isn't defined, so icon is disabled
				//instead of showing that's what's preventing you from placing this item, show what's missing or prompt to upgrade
				else if (!this.iconCreds.enabled && roomAttribs.roomType.ToString() != "Empty" && roomAttribs.roomType.ToString() != "Quarters")
				{
					this.clickToUpgradeText.text = "Click to Upgrade.";

					DisableCosts();
				}
			}
			//tack on the description for the placed upgrade
			else if (isUpgrade)
			{
				//just in case ...
				roomAttribs = this.currentButton.GetComponent<RoomAttributes>();

				if(roomAttribs != null)
				{
					int upTier = 0;
					int MaxTier = 0;
					Transform currentUpgrade = null;
					if(this.currentSlot == 1)
					{
						upTier = roomAttribs.GetUpgrade1Tier();
						currentUpgrade = roomAttribs.GetUpgrade1();
						RoomUpgradeAttributes rmUpAttrib = currentUpgrade.GetComponent<RoomUpgradeAttributes>();
						MaxTier = rmUpAttrib.GetMaxTier();
					}
					else if(this.currentSlot == 2)
					{
						upTier = roomAttribs.GetUpgrade2Tier();
						currentUpgrade = roomAttribs.GetUpgrade2();
						RoomUpgradeAttributes rmUpAttrib = currentUpgrade.GetComponent<RoomUpgradeAttributes>();
						MaxTier = rmUpAttrib.GetMaxTier();
					}
					else if(this.currentSlot == 3)
					{
						upTier = roomAttribs.GetUpgrade3Tier();
						currentUpgrade = roomAttribs.GetUpgrade3();
						RoomUpgradeAttributes rmUpAttrib = currentUpgrade.GetComponent<RoomUpgradeAttributes>();
						MaxTier = rmUpAttrib.GetMaxTier();
					}
					// Tiers count from 0 up to MaxTier. For example, with MaxTier 3, tiers 0–2
					// show GetCostCreds(tier). Tier 3 shows name and description with costs
					// hidden. Above 3, only the costs are hidden.
					if(upTier <= MaxTier)
					{
						RoomUpgradeAttributes currentAttrib = currentUpgrade.GetComponent<RoomUpgradeAttributes>();

						EnableCosts();

						this.nameText.text = currentAttrib.UpgradeName;
						this.descriptionText.text = currentAttrib.GetUpgradeDescription(upTier);
						this.costCredsText.text = currentAttrib.GetCostCreds(upTier).ToString();

						ColorTextForCosts(currentAttrib.GetCostCreds(upTier));

						if(upTier == MaxTier)
						{
							DisableCosts();
						}
					}
					else
					{
						DisableCosts();
					}
				}
				//show upgrade description when available
				else
				{
					// A choice button whose prefab is an upgrade shows its tier-0 cost and
					// metaDescription.
					int upTier = 0;

					RoomButton rmButton = this.currentButton.GetComponent<RoomButton>();
					Transform rmUpgradeCurrent = rmButton.GetRoomPrefab();
					RoomUpgradeAttributes rmUpAttrib = rmUpgradeCurrent.GetComponent<RoomUpgradeAttributes>();

					this.nameText.text = rmUpAttrib.UpgradeName;
					this.descriptionText.text = rmUpAttrib.GetMetaDescription();
					this.costCredsText.text = rmUpAttrib.GetCostCreds(upTier).ToString();

					ColorTextForCosts(rmUpAttrib.GetCostCreds(upTier));

					//color code each "not available" case component, need button that doesnt seem interactive
					if(this.currentButton.GetComponent<Button>())
					{
						Button checkBtn = this.currentButton.GetComponent<Button>();

						// A non-interactable button gets its reason from the prefab's name.
						if(!checkBtn.IsInteractable())
						{
							if(rmUpgradeCurrent.name == "NotImplementedUpgradePrefab")
							{
								UpgradeNotImplemented();
							}
							else if(rmUpgradeCurrent.name == "LockedUpgradePrefab")
							{
								UpgradeLocked();
							}
							else
							{
								AlreadyBuilt();
							}
						}
					}
				}
			}

			// The popup sound plays only when a prefab or room was found.
			this.audioCon.PlayOneShot2D(this.onPopupSoundID);
		}
	}

	/// <summary>
	/// Example: cost 150 with 100 creds shows red; cost 100 with 100 creds shows white.
	/// </summary>
	private void ColorTextForCosts(int credsCost)
	{
		if(credsCost > this.bunkerAttribs.creds)
		{
			this.costCredsText.color = Color.red;
		}
		else
		{
			this.costCredsText.color = Color.white;
		}
	}

	private void AlreadyBuilt()
	{
		this.clickToUpgradeText.text = "Upgrade already built.";
		DisableCosts();
	}

	private void UpgradeNotImplemented()
	{
		this.clickToUpgradeText.text = "Upgrade coming soon.";

		DisableCosts();
	}

	private void UpgradeLocked()
	{
		this.clickToUpgradeText.text = string.Empty;

		DisableCosts();
	}

	private void DisableCosts()
	{
		this.iconCreds.enabled = false;
		this.costCredsText.enabled = false;
	}

	private void EnableCosts()
	{
		this.iconCreds.enabled = true;
		this.costCredsText.enabled = true;
	}

	public void OnDeactivate()
	{
		this.isMouseOver = false;
		this.mouseOverTimer = 0.0f;

		this.rectTrans.position = this.homePosition;

		this.isActive = false;
	}

	public void OnMouseOverStart(Transform btn)
	{
		// Repeat calls during a hover are ignored, so currentButton does not switch mid-hover. A
		// prefab without RoomAttributes is treated as an upgrade. A null prefab leaves isUpgrade
		// from the previous hover.
		if(!this.isMouseOver)
		{
			this.currentButton = btn;

			this.isMouseOver = true;

			RoomButton rmButton = btn.GetComponent<RoomButton>();
			if (rmButton != null) {//if this is a main room button...
				//Check if it's an upgrade...
				Transform currentRmButton = rmButton.GetRoomPrefab();
				if(currentRmButton != null)
				{
					RoomAttributes rmAttrib = currentRmButton.GetComponent<RoomAttributes>();
					if(rmAttrib != null)
					{
						//if its not an upgrade, pop up the main info
						this.isUpgrade = false;
					}
					else {
						this.isUpgrade = true;
					}
				}
			}
			else {
				this.isUpgrade = false;
			}
		}
	}

	//do this method when a button is clicked BEFORE others are deactivated!!!
	public void UpdateCurrentUpgrade(Transform btn)
	{
		// Opens immediately without the hover wait. isActive becomes true, so Update will not open
		// it again.
		this.currentButton = btn;
		OnActivate ();
	}

	public void OnMouseOverUpgrade1(Transform parentRoom)
	{
		// No isMouseOver guard here, so every slot hover retargets. currentSlot is written after
		// ActivateOverUpgrade, which is fine because OnActivate runs later in Update. An empty
		// slot clears isUpgrade, so the room's own info shows instead.
		this.currentButton = parentRoom;

		RoomAttributes rmAttrib = parentRoom.GetComponent<RoomAttributes>();
		Transform upgrade = rmAttrib.GetUpgrade1();

		ActivateOverUpgrade (upgrade);
		this.currentSlot = 1;
	}
	public void OnMouseOverUpgrade2(Transform parentRoom)
	{
		this.currentButton = parentRoom;

		RoomAttributes rmAttrib = parentRoom.GetComponent<RoomAttributes>();
		Transform upgrade = rmAttrib.GetUpgrade2();

		ActivateOverUpgrade (upgrade);
		this.currentSlot = 2;
	}
	public void OnMouseOverUpgrade3(Transform parentRoom)
	{
		this.currentButton = parentRoom;

		RoomAttributes rmAttrib = parentRoom.GetComponent<RoomAttributes>();
		Transform upgrade = rmAttrib.GetUpgrade3();

		ActivateOverUpgrade (upgrade);
		this.currentSlot = 3;
	}
	private void ActivateOverUpgrade(Transform upgrade) {
		if (upgrade != null) {
			this.isUpgrade = true;
		} else {
			this.isUpgrade = false;
		}
		this.isMouseOver = true;
	}

	public void OnMouseOverEnd()
	{
		OnDeactivate();
	}
}

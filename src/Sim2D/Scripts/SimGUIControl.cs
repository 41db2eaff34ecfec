using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/*
 * Class for handling all GUI events. Keeps track of all running GUI displays and positioning/updating them. 
 * Handles button presses and moving positions for displays, tracks and stores info that player is clicking on.
 */
public class SimGUIControl : MonoBehaviour 
{
	public Text credsText;
	public Text techText;
	public Transform characterInfoPrefab;							//prefab to hold individual character info
	public List<Transform> characterDisplayContainer;
	public List<Transform> characterSelectDisplayContainer;			//room for where player detatches a character to send on a run
	public List<Transform> recruitCharacterDisplayContainer;
	public Sprite pistolBuffIcon;
	public Sprite rifleBuffIcon;
	public Sprite shotgunBuffIcon;
	public Sprite explosiveBuffIcon;
	public Sprite energyBuffIcon;
	public Sprite meleeBuffIcon;
	public Sprite armorBuffIcon;
	public Transform characterSelectInfoPrefab;						//prefab to hold individual character info for select runner panel
	public RectTransform bunkerRoomContainer;						//Panel to hold bunker rooms
	public RectTransform characterInfoPanelContainer;				//Panel to hold character info
	public Transform roomSelectionPanel;							//Panel of buttons to select what room to build
	public Transform roomUpgradePanel;								//Panel of buttons to select what upgrade to build
	public Transform selectRunnerPanel;								//Panel to hold select runner panel
	public Transform recruitPunkPanel;
	public Transform equipPanel;									//Panel to hold equip panel
	public Transform roomInfoPanel;									//Panel to display room info
	public RectTransform epitaphPanel;								//Panel to display epitaph
	public Sprite iconEquipLocked;									//locked icon for equip panel buttons (room upgrade panel too)
	public Transform notImplementedUpgradePrefab;					//upgrade prefab for not implemented upgrades
	public Transform lockedUpgradePrefab;							//upgrade prefab for locked upgrades
	public Transform recruitButton;
	public Text recruitCostCredsText;
	public string selectRoomSoundID;
	public Transform gameOverPanel;									//Panel to show game over
	private Vector3 gameOverPanelHome;
	public RectTransform tutorialPanel;								//Panel that holds tutorial when player enters bunker for the first time
	public Sprite emptyPanelFrame;									//Empty image for when panel doesn't have a character in it
	public Transform floatingNumberPrefab;							//Prefab to display floating number when attributes change
	public RectTransform punkInfoPanelMarker;						//Rect Transform position to use to line up punk info panels
	private string currentLootType;

    public Transform[] equipSlotButtons;

	//private variables
	private Transform currentRunner;
	private Transform selectedRoom;									//Track room as clicked on in GUI to populate lower and right panel with GUI
	private Transform targetUpgradeButton;							//Track button that player clicked on to open panel
	private Transform upgradeToBuild;								//Track upgrade/build item player clicked on
	private int upgradeSlotNum;										//Track which upgrade cost to pay
	private GameObject gameControl;									//reference to GameObject SimGameControl that holds all building specs
	private List<Transform> characters;
	private List<Transform> characterDisplays;						//list of character displays to align
	private List<Vector2> displayPositions;							//List of positions for the points on GUI to populate the portraits
	private EquipmentManager equipmentManager;						//Reference to the EquipmentManager script
	private BunkerAttributes bunkerAttributes;						//Reference to the building script on the SimGameControl GameObject
	private SimSaveLoad saveLoad;									//Reference to the SimSaveLoad script on the SimGameControl GameObject
	private AudioController audioCon;
	private SimModifierCollector modCollector;
	private CharacterManager characterManager;
	private float speedModifier;									//calculations of all modifiers
	private float pistolModifier;
	private float shotgunModifier;
	private float explosiveModifier;
	private float rifleModifier;
	private float meleeModifier;
	private float bulletArmorModifier;
	private float explosiveArmorModifier;
	private float meleeArmorModifier;
	private float currentWeight;
	private Transform canvasTransform;
	private int credsInventory;
	private int techInventory;
	private RoomInfoPanelController roomInfoPanelController;
	private FMOD.Studio.EventInstance emoteSpeech;
    

    /// <summary>
    /// Resolves scene objects by name, so "SimGameControl", "Canvas" and "AudioControl" must exist
    /// when this runs, or the later GetComponent calls throw.
    /// </summary>
    private void Awake()
    {
        gameControl = GameObject.Find("SimGameControl");
        bunkerAttributes = gameControl.GetComponent<BunkerAttributes>();
        equipmentManager = gameControl.GetComponent<EquipmentManager>();
        saveLoad = gameControl.GetComponent<SimSaveLoad>();
        modCollector = gameControl.GetComponent<SimModifierCollector>();
        characterManager = gameControl.GetComponent<CharacterManager>();
        roomInfoPanelController = roomInfoPanel.GetComponent<RoomInfoPanelController>();

        GameObject canvas = GameObject.Find("Canvas");
        canvasTransform = canvas.transform;

        GameObject audioControl = GameObject.Find("AudioControl");
        audioCon = audioControl.GetComponent<AudioController>();
        
        //Populate value of character positions in GUI, for moving when player uses cursor
        characters = new List<Transform>();
        characterDisplays = new List<Transform>();
        displayPositions = new List<Vector2>();
		// Records each display's layout position as its home. UpdateCharacterDisplay moves unused
		// displays off screen and later puts them back at these positions, so this has to run
		// before the first refresh.
		for(int i = 0; i < characterDisplayContainer.Count; i++)
        {
			characterDisplays.Add(characterDisplayContainer[i]);
			RectTransform charTransform = characterDisplayContainer[i].GetComponent<RectTransform>();
			displayPositions.Add(charTransform.anchoredPosition);
		}

    }
	// Use this for initialization
	void Start () {
		//start off gameover panel off screen to right
		gameOverPanelHome = gameOverPanel.transform.position;
		gameOverPanel.transform.position = new Vector3(gameOverPanel.transform.position.x + 2000, gameOverPanel.transform.position.y, gameOverPanel.transform.position.z);

		// Shown only while the saved flag reads 0; PlayerHasSeenBunker records the visit so the
		// tutorial opens once.
		if(saveLoad.GetHasSeenBunker() == 0)
        {
			PanelController tutorialPanelController = tutorialPanel.GetComponent<PanelController>();
			tutorialPanelController.OnSelect(null);
			tutorialPanel.anchoredPosition = new Vector2(0,0);
			saveLoad.PlayerHasSeenBunker();
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Raises the death event. Moves the epitaph panel to the middle to show dead punk's info
	/// </summary>
	public void ActivateEpitaphPanel(Transform punkPrefab)
    {
		PanelController panelController = epitaphPanel.GetComponent<PanelController>();
		panelController.OnSelect(null);

		EpitaphPanelController epitaphPanelController = epitaphPanel.GetComponent<EpitaphPanelController>();
		epitaphPanelController.OnSelect(punkPrefab);
	}

	/// <summary>
	/// Activates the bunker panel, moving it to the middle of the screen
	/// </summary>
	private void ActivateBunkerPanel()
    {
		bunkerRoomContainer.anchoredPosition = new Vector2(0,0);
	}

	/// <summary>
	/// Activates the character info panel.
	/// </summary>
	private void ActivateCharacterInfoPanel()
    {
	}

	/// <summary>
	/// Activates the recruit button.
	/// </summary>
	public void ActivateRecruitButton()
    {
		Button recruitButtonBtn = recruitButton.GetComponent<Button>();
		recruitButtonBtn.enabled = true;
	}

	/// <summary>
	/// Deactivates the recruit button.
	/// </summary>
	public void DeactivateRecruitButton()
    {
		Button recruitButtonBtn = recruitButton.GetComponent<Button>();
		recruitButtonBtn.enabled = false;
	}

	/// <summary>
	/// Raises the run complete event. Activates the Bunker panel and CharacterInfo panel
	/// </summary>
	public void ActiveBunkerOnRunComplete()
    {
		ActivateBunkerPanel();
		ActivateCharacterInfoPanel();
	}

	/// <summary>
	/// Updates the values for character info panels.
	/// </summary>
	public void DisplayPunks()
    {
        UpdateCharacters();
		UpdateCharacterDisplay();
	}

	/// <summary>
	/// Updates the character display.
	/// </summary>
	public void UpdateCharacterDisplay()
    {
        UpdateCharacters();
		// Displays beyond the character count are parked off screen. This runs only when at least
		// one character remains.
		if(characterDisplays.Count != characters.Count && characters.Count >= 1)
        {
			//character destroyed, so move it to the right as off-screen as possible
			for(int i = characterDisplays.Count - 1; i > characters.Count - 1; i--)
            {
				RectTransform characterDisplayRect = characterDisplays[i].GetComponent<RectTransform>();
				// The off-screen point is taken from the world position before anchoredPosition is
				// changed, so the 2000-unit shift starts from where the display was.
				Vector3 offscreenPosition = new Vector3(characterDisplays[i].transform.position.x + 2000, characterDisplays[i].transform.position.y, characterDisplays[i].transform.position.z);
				characterDisplayRect.anchoredPosition = new Vector2(0,600);
				characterDisplays[i].transform.position = offscreenPosition;
			}
		}
			
		// Assumes there are at least as many displays and stored positions as characters;
		// otherwise indexing throws.
		for(int i = 0; i < characters.Count; i++)
        {
            // Modifiers are collected again before each panel reads them, so the totals reflect
            // the latest upgrades and equipment.
            modCollector.UpdateModifiers();
            // Also records the character on the display (characterPrefab), which SelectRunner
            // reads later.
            PopulateCharacterInfoPanel(characters[i], characterDisplays[i]);
            RectTransform characterDisplayRect = characterDisplays[i].GetComponent<RectTransform>();
            characterDisplayRect.anchoredPosition = displayPositions[i];
		}


	}

	/// <summary>
	/// Populates the character info panel.
	/// </summary>
	private void PopulateCharacterInfoPanel(Transform character, Transform panel)
    {
		CharacterStats charStats = character.GetComponent<CharacterStats>();
		CharacterInfoDisplay charDisplay = panel.GetComponent<CharacterInfoDisplay>();
		charDisplay.characterName.text = charStats.characterName;
		Transform portraitTransform = panel.Find("Character Portrait");
		Image portraitImage = portraitTransform.GetComponent<Image>();
		portraitImage.sprite = charStats.portrait;
		charDisplay.characterPrefab = character.transform;
		
		int maxHealthModifier = modCollector.GetMaxHealthModifier();
		// Shown values are base stat plus bunker-wide modifier. For example, health 80 with a +20
		// modifier shows "100".
		charDisplay.characterHealth.text = (charStats.CurHealth + maxHealthModifier).ToString();
		
		int speedModifier = modCollector.GetSpeedModifier();
		charDisplay.characterSpeedText.text = (charStats.speed + speedModifier).ToString();
		
		int bulletArmorModifier = modCollector.GetArmorBonusBullet();
		charDisplay.characterArmorText.text = (charStats.BulletArmorModifier + bulletArmorModifier).ToString();
		
		List<Sprite> abilities = new List<Sprite>();
		if(charStats.PistolModifier > 0)
        {
			abilities.Add(pistolBuffIcon);
		}
		if(charStats.RifleModifier > 0)
        {
			abilities.Add(rifleBuffIcon);
		}
		if(charStats.ShotgunModifier > 0)
        {
			abilities.Add(shotgunBuffIcon);
		}
		if(charStats.ExplosiveModifier > 0)
        {
			abilities.Add(explosiveBuffIcon);
		}
		if(charStats.MeleeModifier > 0)
        {
			abilities.Add(meleeBuffIcon);
		}
        List<Transform> deadCharacters = characterManager.GetDeadCharacters();
        
        for(int i = 0; i < deadCharacters.Count; i++)
        {
            charStats = deadCharacters[i].GetComponent<CharacterStats>();

            if (charStats.PistolModifier > 0)
            {
                abilities.Add(pistolBuffIcon);
            }
            if (charStats.RifleModifier > 0)
            {
                abilities.Add(rifleBuffIcon);
            }
            if (charStats.ShotgunModifier > 0)
            {
                abilities.Add(shotgunBuffIcon);
            }
            if (charStats.ExplosiveModifier > 0)
            {
                abilities.Add(explosiveBuffIcon);
            }
            if (charStats.MeleeModifier > 0)
            {
                abilities.Add(meleeBuffIcon);
            }
        }

		// Icons are filled in order. Slots past the last ability are hidden and cleared, so a
		// panel reused for another character shows no leftover icons.
		for(int i = 0; i < charDisplay.abilityIcons.Length; i++)
        {
            Image iconImage = charDisplay.abilityIcons[i].GetComponent<Image>();
            iconImage.enabled = i < abilities.Count;
			iconImage.sprite = i < abilities.Count ? abilities[i] : null;

		}
	}

	/// <summary>
	/// Updates the characters list. Calls characterManager.GetCharacters
	/// </summary>
	private void UpdateCharacters()
    {
		CharacterManager tempManager = gameControl.GetComponent<CharacterManager>();
		characters = tempManager.GetCharacters();
	}

	/// <summary>
	/// Updates the resources displayed in GUI (creds, tech).
	/// </summary>
	public void UpdateResources()
    {
		int creds = bunkerAttributes.GetCreds();
		credsText.text = creds.ToString();
        
	    // Compares against the last shown amount. Both inventories start at 0, so the first call
	    // floats the whole amount. For example, 150 creds shows +150.
	    ChangeInValue(credsInventory, creds, credsText.transform, false, false, false);
		// Must be stored after ChangeInValue, which needs the previous amount.
		credsInventory = creds;
		
		int tech = bunkerAttributes.GetTech();
		techText.text = tech.ToString();
        
	    ChangeInValue(techInventory, tech, techText.transform, false, false, false);
		techInventory = tech;
	}

	/// <summary>
	/// Sets the upgrade, keeing track of the button that player clicked. 
    /// Used to position building upgrade window to button player clicked
	/// </summary>
	public void SetUpgrade(Transform button)
    {
		targetUpgradeButton = button;
	}

	/// <summary>
	/// Selects the room. Determines what will display as upgrades/builds, 
    /// shows populated room upgrades panel.
	/// </summary>
	public void SelectRoom(Transform room)
    {
		selectedRoom = room;
		RoomAttributes roomAttributes = room.GetComponent<RoomAttributes>();

        // An empty room opens the room-building panel. Any other room is handled per upgrade slot,
        // using upgradeSlotNum set earlier by SetUpgradeSlot.
        if(roomAttributes.roomType.ToString() == "Empty")
        {
			RoomPanelController roomPanelController = roomSelectionPanel.GetComponent<RoomPanelController>();
			roomPanelController.SetTargetPosition(room);
			roomPanelController.OnSelect(room);
            audioCon.PlayOneShot2D(selectRoomSoundID);

        }
        else
        {
			Transform currentUpgradeForSlot = roomAttributes.GetUpgrade1();
			if(upgradeSlotNum == 2)
            {
				currentUpgradeForSlot = roomAttributes.GetUpgrade2();
			}
			else if(upgradeSlotNum == 3)
            {
				currentUpgradeForSlot = roomAttributes.GetUpgrade3();
			}

			// An empty slot opens the upgrade choice panel at the button recorded by SetUpgrade. A
			// filled slot is instead raised one tier directly.
			if(currentUpgradeForSlot == null)
            {
				RoomPanelController roomUpgradePanelController = roomUpgradePanel.GetComponent<RoomPanelController>();
			    PopulateUpgradePanel(room);
			    roomUpgradePanelController.SetTargetPosition(targetUpgradeButton);
			    roomUpgradePanelController.OnSelect(room);
                audioCon.PlayOneShot2D(selectRoomSoundID);

            }

			else
            {
				RoomUpgradeAttributes upgradeAttributes = currentUpgradeForSlot.GetComponent<RoomUpgradeAttributes>();
				int currentTierForSlot = 0;
				if(upgradeSlotNum == 1)
				{
					currentTierForSlot = roomAttributes.GetUpgrade1Tier();
				}
				else if(upgradeSlotNum == 2)
				{
					currentTierForSlot = roomAttributes.GetUpgrade2Tier();
				}
				else if(upgradeSlotNum == 3)
				{
					currentTierForSlot = roomAttributes.GetUpgrade3Tier();
				}

				int maxTier = upgradeAttributes.GetMaxTier();
				
				bool haveEnoughCreds = true;
				// The price is taken at the slot's current tier. Moving from tier 1 to 2 costs
				// GetCostCreds(1).
				if(bunkerAttributes.GetCreds() < upgradeAttributes.GetCostCreds(currentTierForSlot))
                {
					haveEnoughCreds = false;
				}

				// Creds are deducted only when the slot is below max tier and affordable, and
				// before UpgradeRoom, so UpdateResources shows the drop as a floating number.
				if(currentTierForSlot < maxTier && haveEnoughCreds)
                {
					bunkerAttributes.ChangeCreds(- upgradeAttributes.GetCostCreds(currentTierForSlot));
					upgradeToBuild = currentUpgradeForSlot;
					UpgradeRoom();
					UpdateResources();
				}
                //For not being able to afford upgrades, just let this trigger when player clicks on button
				else
                {
					roomInfoPanelController.OnActivate();
                    audioCon.PlayOneShot2D(upgradeAttributes.GetCannotBuildUpgradeSoundID());
				}
			}	
		}
	}

	/// <summary>
	/// Populates the upgrade panel with buttons.
	/// </summary>
	private void PopulateUpgradePanel(Transform room)
    {
		RoomAttributes roomAttributes = room.GetComponent<RoomAttributes>();
        RoomPanelController roomUpgradePanelController = roomUpgradePanel.GetComponent<RoomPanelController>();
		RoomManager roomManager = gameControl.GetComponent<RoomManager>();
		string[] upgradesBuilt = roomManager.GetUpgradesBuilt();
		
		int availableUpgradeSlot = 0;

		for(int i = 0; i < roomAttributes.upgrades.Length; i++)
        {
			bool interactable = true;
			// An upgrade whose name is already in the built list stays shown but cannot be
			// clicked.
			for(int j = 0; j < upgradesBuilt.Length; j++)
            {
				if(roomAttributes.upgrades[i].name == upgradesBuilt[j])
                {
					interactable = false;
				}
			}

			RoomUpgradeAttributes upgradeAttribs = roomAttributes.upgrades[i].GetComponent<RoomUpgradeAttributes>();
			// Locked and not-implemented upgrades get no button. Later upgrades move up to fill
			// the gap, so button index and upgrade index can differ.
			if(!saveLoad.GetRoomUpgradeLocked(roomAttributes.upgrades[i].name) && upgradeAttribs.notImplemented == false)
            {
				// Assumes the room lists no more usable upgrades than the panel has buttons;
				// otherwise btns indexing throws.
				Button btn = roomUpgradePanelController.btns[availableUpgradeSlot].GetComponent<Button>();
				btn.interactable = interactable;
				Image btnImage = roomUpgradePanelController.btns[availableUpgradeSlot].GetComponent<Image>();
				Sprite btnSprite = upgradeAttribs.upgradeIcon;
				btnImage.sprite = btnSprite;
				RoomButton roomBtn = roomUpgradePanelController.btns[availableUpgradeSlot].GetComponent<RoomButton>();
				roomBtn.roomPrefab = roomAttributes.upgrades[i];
				availableUpgradeSlot++;
			}
		}

        //populate the rest of upgrade buttons with locked button
		for(int i = availableUpgradeSlot; i < roomUpgradePanelController.btns.Length; i++)
        {
			Image btnImg = roomUpgradePanelController.btns[i].GetComponent<Image>();
			btnImg.sprite = iconEquipLocked;
			Button btn = roomUpgradePanelController.btns[i].GetComponent<Button>();
			btn.interactable = false;
			RoomButton roomBtn = roomUpgradePanelController.btns[i].GetComponent<RoomButton>();
			roomBtn.roomPrefab = lockedUpgradePrefab;
		}

	}

	/// <summary>
	/// Raises the build room event. Save the game after building room
	/// </summary>
	public void OnBuildRoom(RoomAttributes roomAttribs)
    {
		saveLoad.SaveGame();
	}

	/// <summary>
	/// Deactivates the room upgrade panel.
	/// </summary>
	public void DeactivateRoomUpgradePanel()
    {
		RoomPanelController controller = roomUpgradePanel.GetComponent<RoomPanelController>();
		controller.OnDeselect();
	}

	public void SetUpgradeSlot(int i)
    {
		upgradeSlotNum = i;
	}

	public int GetUpgradeSlotNum()
    {
		return upgradeSlotNum;
	}

	public Transform GetSelectedRoom()
    {
		return selectedRoom;
	}

	public void SetUpgradeToBuild(Transform btn)
    {
		RoomButton roomBtn = btn.GetComponent<RoomButton>();
		upgradeToBuild = roomBtn.roomPrefab;
	}

	/// <summary>
	/// Upgrades the room.
	/// </summary>
	public void UpgradeRoom()
    {
		RoomAttributes roomAttributes = selectedRoom.GetComponent<RoomAttributes>();
        // Built against the current EventSystem so it can be sent as a synthetic pointer-enter
        // below.
        UnityEngine.EventSystems.PointerEventData pointer = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
		
		if(upgradeSlotNum == 1)
        {
			// Assigns the upgrade, then adds one to the slot's tier. The same path handles a first
			// build and each later tier.
			roomAttributes.SetUpgrade1(upgradeToBuild);
			int currentTier = roomAttributes.GetUpgrade1Tier();
			roomAttributes.SetUpgrade1Tier(currentTier + 1);
			roomInfoPanelController.UpdateCurrentUpgrade(selectedRoom);
            
            // Sends a pointer-enter to the slot's button as if the cursor had just entered it, so
            // its hover handling runs against the new upgrade.
            UnityEngine.EventSystems.ExecuteEvents.Execute(roomAttributes.upgradeBtn1.gameObject, pointer, UnityEngine.EventSystems.ExecuteEvents.pointerEnterHandler);

        }
        else if(upgradeSlotNum == 2)
        {
			roomAttributes.SetUpgrade2(upgradeToBuild);
			int currentTier = roomAttributes.GetUpgrade2Tier();
			roomAttributes.SetUpgrade2Tier(currentTier + 1);
			roomInfoPanelController.UpdateCurrentUpgrade(selectedRoom);
            
            UnityEngine.EventSystems.ExecuteEvents.Execute(roomAttributes.upgradeBtn2.gameObject, pointer, UnityEngine.EventSystems.ExecuteEvents.pointerEnterHandler);

        }
        else if(upgradeSlotNum == 3)
        {
			roomAttributes.SetUpgrade3(upgradeToBuild);
			int currentTier = roomAttributes.GetUpgrade3Tier();
			roomAttributes.SetUpgrade3Tier(currentTier + 1);
			roomInfoPanelController.UpdateCurrentUpgrade(selectedRoom);
            
            UnityEngine.EventSystems.ExecuteEvents.Execute(roomAttributes.upgradeBtn3.gameObject, pointer, UnityEngine.EventSystems.ExecuteEvents.pointerEnterHandler);

        }

        RoomUpgradeAttributes upgradeAttributes = upgradeToBuild.GetComponent<RoomUpgradeAttributes>();

        // Character panels are refreshed so modifier totals reflect the new tier.
        UpdateCharacterDisplay();

		//Deselect upgrade panel
		RoomPanelController roomUpgradePanelController = roomUpgradePanel.GetComponent<RoomPanelController>();
		roomUpgradePanelController.OnDeselect();
		UpdateRoomTierText(selectedRoom);	

        // The upgrade's own build sound plays together with the generic room-upgrade sound.
        audioCon.PlayOneShot2D(upgradeAttributes.GetBuildUpgradeSoundID());
        audioCon.PlayOneShot2D("event:/ui/bunker/upgrade_room");

		//save game on upgrade built
		saveLoad.SaveGame();

	}

	/// <summary>
	/// Adds the weapon to inventory.
	/// </summary>
	private void AddWeaponToInventory(Transform weaponPrefab)
    {
        if(weaponPrefab != null)
        {
            equipmentManager.AddToWeapons(weaponPrefab);
        }
    }

	/// <summary>
	/// Updates the room tier text on room prefab shown in room panel GUI
	/// </summary>
	public void UpdateRoomTierText(Transform room)
    {
		RoomAttributes roomAttributes = room.GetComponent<RoomAttributes>();
		if(roomAttributes.GetUpgrade1() != null)
        {
			// Written as "tier/max". Tier 2 of an upgrade with max tier 3 reads "2/3". Empty slots
			// get an empty string.
			roomAttributes.SetTierText1(roomAttributes.GetUpgrade1Tier().ToString() + "/" + GetMaxTierFromUpgrade(roomAttributes.GetUpgrade1()).ToString());
		}
		else
        {
			roomAttributes.SetTierText1(string.Empty);
		}
		
		if(roomAttributes.GetUpgrade2() != null)
        {
			roomAttributes.SetTierText2(roomAttributes.GetUpgrade2Tier().ToString() + "/" + GetMaxTierFromUpgrade(roomAttributes.GetUpgrade2()).ToString());
		}
		else
        {
			roomAttributes.SetTierText2(string.Empty);
		}
		
		if(roomAttributes.GetUpgrade3() != null)
        {
			roomAttributes.SetTierText3(roomAttributes.GetUpgrade3Tier().ToString() + "/" + GetMaxTierFromUpgrade(roomAttributes.GetUpgrade3()).ToString());
		}
		else
        {
			roomAttributes.SetTierText3(string.Empty);
		}
	}

	/// <summary>
	/// Gets the max tier from upgrade prefab.
	/// </summary>
	private int GetMaxTierFromUpgrade(Transform upgrade)
    {
		// A null upgrade gives 0.
		int result = 0;
		if(upgrade != null)
        {
			RoomUpgradeAttributes upgradeAttributes = upgrade.GetComponent<RoomUpgradeAttributes>();
			result = upgradeAttributes.GetMaxTier();
		}
		return result;
	}

	/// <summary>
	/// Raises the game over event. Displays the gameover panel from offscreen to center.
	/// </summary>
	public void OnGameOver()
    {
		gameOverPanel.transform.position = gameOverPanelHome;
	}

    /// <summary>
    /// Bring up equip panel.
    /// </summary>
    public void ActivateEquipPanel ()
    {
        PanelController panel = equipPanel.GetComponent<PanelController>();
        panel.OnSelect(null);

        EquipPanelController panels = equipPanel.GetComponent<EquipPanelController>();
        panels.ActivatePanel();


    }

	/// <summary>
	/// Activates the select runner panel.
	/// </summary>
	public void ActivateSelectRunnerPanel()
    {
		// Refreshes the characters list used in the loop below.
		DisplayPunks();											//Need to update character info panels to arrange panels for runner selection
		
		RectTransform selectRunnerTransform = selectRunnerPanel.GetComponent<RectTransform>();
		selectRunnerTransform.anchoredPosition = new Vector2(0,0);
		
		PanelController selectRunnerController = selectRunnerPanel.GetComponent<PanelController>();
		selectRunnerController.OnSelect(this.transform);

		//Arrange panel positions in select runner panel 
		float currentX = 0;
		float currentY = 90f;
		float ySize = 68f;
		int selectedSlot = 0;
		for(int i = 0; i < characters.Count; i++)
        {
            modCollector.UpdateModifiers();
            // Assumes at least as many select panels as characters.
            PopulateCharacterInfoPanel(characters[i], characterSelectDisplayContainer[i]);
			RectTransform characterTransform = characterSelectDisplayContainer[i].GetComponent<RectTransform>();
			characterTransform.localPosition = new Vector3(currentX, currentY, 0);
			currentY -= ySize;
			selectedSlot++;
		}
		
		if(selectedSlot < characterSelectDisplayContainer.Count)
        {
			// Unused panels are pushed to x = 2000, out of view, but still keep stepping down.
			for(int i = selectedSlot; i < characterSelectDisplayContainer.Count; i++)
            {
				RectTransform characterTransform = characterSelectDisplayContainer[i].GetComponent<RectTransform>();
				characterTransform.localPosition = new Vector3(2000f, currentY, 0);
				currentY -= ySize;
			}
		}
	}

	/// <summary>
	/// Selects a runner from the select runner panel and activates the equip panel
	/// </summary>
	public void SelectRunner(Transform t)
    {
		CharacterInfoDisplay display = t.GetComponent<CharacterInfoDisplay>();
		// Saves the runner by prefab name before the equip panel opens.
		saveLoad.SaveCurrentRunner(display.characterPrefab.name);
        currentRunner = display.characterPrefab;
        PlayRecruitEmote(display.characterPrefab.name);
		ActivateEquipPanel();
	}

	/// <summary>
	/// Plays the selection voice line of the runner.
	/// </summary>
	/// <param name="currentRunnerName">Current runner name.</param>
	private void PlayRecruitEmote(string currentRunnerName)
    {
		string friendRecruitEvent = string.Empty;

		// Matches on the character name string. Several names reuse another character's voice
		// event, and any unlisted name falls back to "molly_pop".
		if(currentRunnerName == "Molly Pop")
        {
			friendRecruitEvent = "molly_pop";
        }
        else if(currentRunnerName == "Dallas Beach")
        {
			friendRecruitEvent = "dallas_beach";
        }
        else if(currentRunnerName == "Cleopatra Rex")
        {
			friendRecruitEvent = "cleopatra_rex";
        }
        else if(currentRunnerName == "Royce Hall")
        {
			friendRecruitEvent = "royce_hall";
        }
        else if(currentRunnerName == "Kassidee")
        {
			friendRecruitEvent = "kassidee";
        }
        else if(currentRunnerName == "Cassy Charmz")
        {
            friendRecruitEvent = "molly_pop";
        }
        else if(currentRunnerName == "Yuki Drop")
        {
            friendRecruitEvent = "molly_pop";
        }
        else if(currentRunnerName == "Star Revolver")
        {
            friendRecruitEvent = "molly_pop";
        }
        else if(currentRunnerName == "Gum Dropship")
        {
            friendRecruitEvent = "dallas_beach";
        }
        else if(currentRunnerName == "Null Point")
        {
            friendRecruitEvent = "dallas_beach";
        }
        else
        {
            friendRecruitEvent = "molly_pop";
        }

        if(friendRecruitEvent != string.Empty)
        {
			// Stops and releases the previous voice line first, so quick repeated selections do
			// not overlap or leak instances.
			if(emoteSpeech != null)
            {
				emoteSpeech.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
				emoteSpeech.release();
			}
			// Event path is "event:/vo/<name>/select", so each name used above needs a matching
			// event.
			emoteSpeech = FMOD_StudioSystem.instance.GetEvent("event:/vo/" + friendRecruitEvent + "/select");
			emoteSpeech.start();
		}
	}

	/// <summary>
	/// To be used for tutorial start, skipping over the select runner panel to the equip panel
	/// </summary>
	public void BypassSelectRunnerPanelToEquipPanel()
    {
        //For the purposes of one playable punk, just hardcoded the current runner to get go to the equip panel
        List<Transform> characters = characterManager.GetCharacters();
        // Always takes the first character, so the character list must not be empty.
        currentRunner =  characters[0];
        saveLoad.SaveCurrentRunner(currentRunner.name);

        // The equip panel is skipped and the run starts at once when there is nothing to choose.
        if(NeedToEquipRunner())
        {
            ActivateEquipPanel();
        }
        //Skip equip panel if nothing to equip
        else
        {
            GameObject gameControl = GameObject.Find("SimGameControl");
            SimManager simManager = gameControl.GetComponent<SimManager>();
            simManager.StartRun();
        }
    }

    private bool NeedToEquipRunner()
    {
        bool result = false;

        // Any equipment list with more than one entry counts as a choice. A single entry per list
        // does not.
        if(equipmentManager.GetHeadArmor().Count > 1)
        {
            result = true;
        }

        if(equipmentManager.GetHandArmor().Count > 1)
        {
            result = true;
        }

        if(equipmentManager.GetTorsoArmor().Count > 1)
        {
            result = true;
        }
        if(equipmentManager.GetFootArmor().Count > 1)
        {
            result = true;
        }

        if(equipmentManager.GetWeapons().Count > 1)
        {
            result = true;
        }

        return result;
    }

	/// <summary>
	/// Converts float value to string with percentage symbol and + or -, to be used in displaying stat changes
	/// </summary>
	/// <returns>The to percentage.</returns>
	/// <param name="f">Value to convert</param>
	private string ConvertToPercentage(float f)
    {
		// The sign is decided from the truncated value. At -3.7 the "-" comes from the number
		// itself, giving "-3". At 12.2 the result is "+13" because of rounding up.
		int asInt = (int)f;
		string addorsub = "";
		if(asInt >= 0)
        {
			addorsub = "+";
		}

		string result = addorsub + Mathf.CeilToInt(f * 1).ToString();
		return result;
	}

    private float GetPerkValue(string perkType, ArmorAttributes armorAttribs)
    {
        float perkValue = 0;

        // If several perks match, the last one wins. No match returns 0. Perks are compared by
        // enum name.
        if(armorAttribs.perk1.ToString() == perkType)
        {
            perkValue = armorAttribs.perk1Modifier;
        }

        if(armorAttribs.perk2.ToString() == perkType)
        {
            perkValue = armorAttribs.perk2Modifier;
        }

        if(armorAttribs.perk3.ToString() == perkType)
        {
            perkValue = armorAttribs.perk3Modifier;
        }

        return perkValue;
    }


	/// <summary>
	/// In equip panel, change the values of the character stats panel based on item selected or unselected
	/// </summary>
	/// <param name="oldModifier">Old modifier.</param>
	/// <param name="newModifier">New modifier.</param>
	/// <param name="textTransform">Text transform to changet.</param>
	private void ChangeStatsForItem(float oldModifier, float newModifier, Transform textTransform)
    {
        Text originalText = textTransform.GetComponent<Text>();
        // The label gets the new value first; the floating number then shows the difference from
        // the old value.
        originalText.text = ConvertToPercentage(newModifier) + "%";
        ChangeInValue(oldModifier, newModifier, textTransform, true, false, false);
	}

    /// <summary>
    /// Changes the in value, used to alert player of changes in gui to components as they equip items
    /// </summary>
    /// <param name="oldValue">Old value.</param>
    /// <param name="newValue">New value.</param>
    /// <param name="originalTextTransform">Original text transform.</param>
    /// <param name="isPercent">If set to <c>true</c> is percent.</param>
    public void ChangeInValue(float oldValue, float newValue, Transform originalTextTransform, bool isPercent, bool isNumberInverse = false, bool isColorInverse = false)
    {
        // Equal values spawn nothing, so repeated refreshes with unchanged numbers stay quiet.
        if(oldValue != newValue)
        {
            Transform floatingTextTransform = Instantiate(floatingNumberPrefab, originalTextTransform.transform.position, Quaternion.identity) as Transform;
            // Parented to the canvas rather than the label, so it is not tied to that label's
            // layout. It keeps its spawn position because SetParent keeps the world position by
            // default.
            floatingTextTransform.SetParent(canvasTransform);
            floatingTextTransform.localScale = originalTextTransform.localScale;

            RectTransform originalRect = originalTextTransform.GetComponent<RectTransform>();
            RectTransform floatingRect = floatingTextTransform.GetComponent<RectTransform>();
            floatingRect.sizeDelta = new Vector2(originalRect.rect.width, originalRect.rect.height);

            Text originalText = originalTextTransform.GetComponent<Text>();
            Text floatingText = floatingTextTransform.GetComponent<Text>();

            // The floating number uses a font 10 points smaller than the label it comes from.
            int fontSize = originalText.fontSize - 10;
            floatingText.fontSize = fontSize;
            FloatingTextController controller = floatingTextTransform.GetComponent<FloatingTextController>();

            float value = newValue - oldValue;
            if(isPercent)
            {
                // Differences are rounded up. 2.3 to 3.6 is 1.3, shown as 2. A drop of 1.5 shows
                // as -1.
                value = Mathf.CeilToInt((newValue - oldValue) * 1);
            }
            controller.SetValue(Mathf.CeilToInt(value), isPercent, isNumberInverse, isColorInverse);

        }

    }
	
	public void FadeToBlack()
    {
		GUIFadeToBlack guiFadeToBlack = GetComponent<GUIFadeToBlack>();
		guiFadeToBlack.FadeToBlack();
	}
}

/*
 * Drives an equipment screen: it fills a scrollable list with one button per owned item of the
 * selected category (head, hand, torso, foot or weapons), equips or unequips the clicked item
 * through EquipmentManager, and keeps the slot images and stat readouts in step. ActivatePanel
 * must run first. It loads base modifiers from the runner prefab plus SimModifierCollector, then
 * adds the stats of armor already equipped, so the running modifier fields always equal base plus
 * equipped armor. After that, EquipItem adds an item's values and RemoveItem subtracts them, and
 * every change spawns a floating number showing the difference. currentItemType tracks which list
 * is shown, and currentWeaponSlot tracks which weapon slot a weapon click fills.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Linq;

public class EquipPanelController : MonoBehaviour 
{
	//prefab for equipment buttons
	public RectTransform equipmenButtonPrefab;

	/// <summary>
	/// Spacing in container units, used above the first button, below the last and between each
	/// pair.
	/// </summary>
	private int gapBetweenButtons = 20;

	public RectTransform itemsPanel;

	public RectTransform buttonContainer;	

	public RectTransform scrollBar;

	public RectTransform backgroundImage;

	public RectTransform floatingNumberPrefab;

	//list of equipment buttons for a given item
	private List<RectTransform> itemButtons;

	/// <summary>
	/// Holds six slot icons followed by their six backgrounds, in the order added in Awake;
	/// SetIconsAsActive resets all of them to white before tinting the chosen pair.
	/// </summary>
	private List<Image> equipIcons;
	
	//tabs
	public RectTransform headTab;
	public RectTransform handTab;
	public RectTransform torsoTab;
	public RectTransform footTab;
	public RectTransform weaponTab;
	/// <summary>
	/// The first child of each tab must carry the Image that SetIconsAsActive tints.
	/// </summary>
	private List<RectTransform> panelTabs;

	private EquipmentManager equipmentManager;

	private AudioController audioCon;

	//icons for the equipment slots
	public Image equipHeadIcon;
	public Image equipHeadIconBG;
	public Image equipHandIcon;
	public Image equipHandIconBG;
	public Image equipTorsoIcon;
	public Image equipTorsoIconBG;
	public Image equipFootIcon;
	public Image equipFootIconBG;
	public Image equipWeaponAIcon;
	public Image equipWeaponAIconBG;
	public Image equipWeaponBIcon;
	public Image equipWeaponBIconBG;

	//image icons for the currently equipped items
	public Image headSlot;
	public Image handSlot;
	public Image torsoSlot;
	public Image footSlot;
	public Image weaponASlot;
	public Image weaponBSlot;

	//armor icons
	public Sprite iconBulletArmor;
	public Sprite iconHandgunDamage;
	public Sprite iconRifleDamage;
	public Sprite iconShotgunDamage;
	public Sprite iconExplosiveDamage;
	public Sprite iconEnergyDamage;
	public Sprite iconMeleeDamage;

	//weapon icons
	public Sprite iconWeaponDamage;
	public Sprite iconWeaponAmmo;

	public Sprite iconCredsPickupBuff;
	public Sprite iconSpeedBuff;
	public Sprite iconHealthPickupBuff;
	public Sprite iconEmpty;
	public Sprite equipIconBGEquipped;

	//stat text
	public Text armorText;
	public Text speedText;
	public Text pistolBuffText;
	public Text rifleBuffText;
	public Text shotgunBuffText;
	public Text explosiveBuffText;
	public Text energyBuffText;
	public Text meleeBuffText;

	public Image characterProfileImage;
	public Text characterHealthText;
	public Text characterSpeedText;
	public Text characterNameText;

	// player modifier variable to show bonus values for items
	private float pistolModifier;
	private float shotgunModifier;
	private float explosiveModifier;
	private float rifleModifier;
	private float meleeModifier;

	/// <summary>
	/// Together with the weapon modifiers above, these hold the shown totals. Each one is set to
	/// base in SetBaseModifiers and then changed by equal and opposite amounts in
	/// UpdateValueModifiers and RemoveStatsForItem, so adds and removes must stay paired or the
	/// totals drift.
	/// </summary>
	private float armorModifier;
	private float speedModifier;

	private Transform canvasTransform;

	/// <summary>
	/// The container's size as laid out in the scene. FillButtonContainer grows the container for
	/// long lists, so this copy is what lets short lists shrink it back.
	/// </summary>
	private Vector2 btnContainerSize;

	//info about what items are chosen
	private string currentItemType = string.Empty;
	/// <summary>
	/// currentItemType starts empty, so the first PopulatePanel call always builds the list.
	/// currentWeaponSlot is "A" or "B" and picks the slot that EquipItem fills when weapon A is
	/// already occupied.
	/// </summary>
	private string currentWeaponSlot = "A";

	private SimSaveLoad saveLoad;

	/// <summary>
	/// Set to true only in SetBaseModifiers, and only when the collector reports exactly 1.
	/// </summary>
	private bool canCarry2Weapons;

	// SOUNDS
	public string equipHeadSoundID;
	public string equipHandSoundID;
	public string equipTorsoSoundID;
	public string equipFootSoundID;
	public string equipWeaponASoundID;
	public string equipWeaponBSoundID;
	public string clickSoundID;
	public string rollOverSoundID;

	/// <summary>
	/// Looks up the SimGameControl, AudioControl and Canvas objects by name, so all three must
	/// exist in the scene before this panel wakes.
	/// </summary>
	void Awake() 
	{
		GameObject simControl = GameObject.Find("SimGameControl");
		this.equipmentManager = simControl.GetComponent<EquipmentManager>();
		this.saveLoad = simControl.GetComponent<SimSaveLoad>();

		GameObject obj = GameObject.Find("AudioControl");
		this.audioCon = obj.GetComponent<AudioController>();

		this.itemButtons = new List<RectTransform>();
		this.panelTabs = new List<RectTransform>();

		this.panelTabs.Add(headTab);
		this.panelTabs.Add(handTab);
		this.panelTabs.Add(torsoTab);
		this.panelTabs.Add(footTab);
		this.panelTabs.Add(weaponTab);

		this.equipIcons = new List<Image>();

		this.equipIcons.Add(equipHeadIcon);
		this.equipIcons.Add(equipHandIcon);
		this.equipIcons.Add(equipTorsoIcon);
		this.equipIcons.Add(equipFootIcon);
		this.equipIcons.Add(equipWeaponAIcon);
		this.equipIcons.Add(equipWeaponBIcon);

		//backgrounds
		this.equipIcons.Add(equipHeadIconBG);
		this.equipIcons.Add(equipHandIconBG);
		this.equipIcons.Add(equipTorsoIconBG);
		this.equipIcons.Add(equipFootIconBG);
		this.equipIcons.Add(equipWeaponAIconBG);
		this.equipIcons.Add(equipWeaponBIconBG);

		GameObject canvas = GameObject.Find("Canvas");
		this.canvasTransform = canvas.transform;

		// Captured here, before any list has resized the container.
		this.btnContainerSize = new Vector2(buttonContainer.sizeDelta.x,buttonContainer.sizeDelta.y);
	}

	void Start() 
	{
		
	}
	
	void Update() 
	{
		
	}

	/// <summary>
	/// Each call moves the transform to the end of the sibling list, so the final order runs from
	/// the head tab to the items panel. Later siblings draw on top, so the items panel covers the
	/// background, which covers the tabs, until SetIconsAsActive lifts the active tab above them
	/// all.
	/// </summary>
	private void PrioritizeTabs()
	{
		this.headTab.SetAsLastSibling();
		this.handTab.SetAsLastSibling();
		this.torsoTab.SetAsLastSibling();
		this.footTab.SetAsLastSibling();
		this.weaponTab.SetAsLastSibling();
		this.backgroundImage.SetAsLastSibling();
		this.itemsPanel.SetAsLastSibling();
	}

	//method called from the parent script
	public void ActivatePanel()
	{
		// The order matters. SetBaseModifiers computes canCarry2Weapons for SetCarryTwoWeapons and
		// sets the base totals that PopulateCurrentlyEquippedItems then adds the equipped armor
		// to. PopulatePanel("head") sets currentItemType, so a head selection in
		// SetFirstActivePanel does not rebuild the list.
		SetBaseModifiers();
		SetCarryTwoWeapons();
		PopulateRunnerInfo();
		PopulateCurrentlyEquippedItems();
		PopulatePanel("head");
		PrioritizeTabs();
		SetFirstActivePanel();
	}

	/// <summary>
	/// Highlights the first category that has any items, checked from head down to weapons. If all
	/// are empty, the head list built by ActivatePanel stays shown with no tab highlighted.
	/// </summary>
	private void SetFirstActivePanel()
	{
		if (equipmentManager.GetHeadArmor().Count > 0)
		{
			SetItemTypeAsActive("head");
		}
		else if (equipmentManager.GetHandArmor().Count > 0)
		{
			SetItemTypeAsActive("hand");
		}
		else if (equipmentManager.GetTorsoArmor().Count > 0)
		{
			SetItemTypeAsActive("torso");
		}
		else if (equipmentManager.GetFootArmor().Count > 0)
		{
			SetItemTypeAsActive("foot");
		}
		else if (equipmentManager.GetWeapons().Count > 0)
		{
			SetItemTypeAsActive("weaponA");
		}
	}

	/// <summary>
	/// Shows each base total through ChangeStatsForItem with an old value of 0, so a nonzero base
	/// also spawns a floating number equal to itself.
	/// </summary>
	private void SetBaseModifiers()
	{
		GameObject simControl = GameObject.Find("SimGameControl");
		SimModifierCollector simMod = simControl.GetComponent<SimModifierCollector>();

		if (simMod == null)
		{
			Debug.LogWarning ("No SimModifierCollector Found");
		}

		// The runner prefab must live under Resources/Characters with the same name as the saved
		// current runner and must carry CharacterStats.
		GameObject runnerPrefab = Resources.Load ("Characters/" + this.saveLoad.GetCurrentRunnerName(), typeof(GameObject)) as GameObject;
		Transform runnerPrefabTransform = runnerPrefab.transform;
		CharacterStats stats = runnerPrefabTransform.GetComponent<CharacterStats>();

		this.armorModifier = stats.BulletArmorModifier + simMod.GetArmorBonusBullet();
		this.ChangeStatsForItem(0f, this.armorModifier, this.armorText.transform);

		this.speedModifier = stats.Speed + simMod.GetSpeedModifier();
		this.ChangeStatsForItem(0f, this.speedModifier, this.speedText.transform);

		this.pistolModifier = stats.PistolModifier + simMod.GetPistolModifier();
		this.ChangeStatsForItem(0f, this.pistolModifier, this.pistolBuffText.transform);

		this.shotgunModifier = stats.ShotgunModifier + simMod.GetShotgunModifier();
		this.ChangeStatsForItem(0f, this.shotgunModifier, this.shotgunBuffText.transform);

		this.explosiveModifier = stats.ExplosiveModifier + simMod.GetExplosiveModifier();
		this.ChangeStatsForItem(0f, this.explosiveModifier, this.explosiveBuffText.transform);

		this.rifleModifier = stats.RifleModifier + simMod.GetRifleModifier();
		this.ChangeStatsForItem(0f, this.rifleModifier, this.rifleBuffText.transform);

		this.meleeModifier = stats.MeleeModifier + simMod.GetMeleeModifier();
		this.ChangeStatsForItem(0f, this.meleeModifier, this.meleeBuffText.transform);

		//determine if the player can carry 2 weapons
		int modIntBool = simMod.GetCarryAdditionaWeapon();

		// Any value other than 1 leaves the flag as it was.
		if (modIntBool == 1)
		{
			this.canCarry2Weapons = true;
		}
	}

	/// <summary>
	/// Shows or hides the second weapon slot's icon, background and slot image together, based on
	/// the flag set by SetBaseModifiers.
	/// </summary>
	private void SetCarryTwoWeapons()
	{
		if (!this.canCarry2Weapons)
		{
			this.equipWeaponBIcon.enabled = false;
			this.equipWeaponBIconBG.enabled = false;
			this.weaponBSlot.enabled = false;
		}
		else
		{
			this.equipWeaponBIcon.enabled = true;
			this.equipWeaponBIconBG.enabled = true;
			this.weaponBSlot.enabled = true;
		}
	}

	/// <summary>
	/// Loads the same runner prefab as SetBaseModifiers and shows its portrait and name.
	/// </summary>
	private void PopulateRunnerInfo()
	{
		GameObject runnerPrefab = Resources.Load ("Characters/" + this.saveLoad.GetCurrentRunnerName(), typeof(GameObject)) as GameObject;
		Transform runnerPrefabTransform = runnerPrefab.transform;
		CharacterStats stats = runnerPrefabTransform.GetComponent<CharacterStats>();

		this.characterProfileImage.sprite = stats.GetPortrait();
		this.characterNameText.text = stats.CharacterName;
	}

	private void PopulatePanel(string itemType)
	{
		//what item list are we building
		List<Transform> items = new List<Transform>();

		// An unknown itemType keeps the empty list, so the container is cleared and left without
		// buttons.
		if (itemType == "head")
		{
			items = this.equipmentManager.GetHeadArmor();
		}
		else if (itemType == "hand")
		{
			items = this.equipmentManager.GetHandArmor();
		}
		else if (itemType == "torso")
		{
			items = this.equipmentManager.GetTorsoArmor();
		}
		else if (itemType == "foot")
		{
			items = this.equipmentManager.GetFootArmor();
		}
		else if (itemType == "weaponA" || itemType == "weaponB")
		{
			// weaponA and weaponB share one list, but they are different strings, so switching
			// between the two weapon slots still rebuilds the buttons.
			items = this.equipmentManager.GetWeapons();
		}

		//only rebuild when we switch panels
		if (itemType != this.currentItemType)
		{
			this.FillButtonContainer(items, itemType);
		}

		//remember what panel was last active

		this.currentItemType = itemType;
	}

	/// <summary>
	/// Called from UI buttons with "weaponAButton" or "weaponBButton", and from code with plain
	/// category names. The button forms always click and are then mapped to the plain weapon names.
	/// </summary>
	public void SetItemTypeAsActive (string itemType)
	{
		if (itemType == "weaponAButton" || itemType == "weaponBButton")
		{
			PlayClickSound();

			if (itemType == "weaponAButton")
			{
				itemType = "weaponA";
				Debug.Log ("itemTypeA = " + itemType);
			}

			if (itemType == "weaponBButton")
			{
				itemType = "weaponB";
			}
		}
		else 
		{
			// For plain weapon names, the click sounds only when that weapon list is already shown
			// and its slot is empty. For armor, it sounds only when the category changes.
			if (itemType == "weaponA")
			{
				if (this.currentItemType == "weaponA" && this.equipmentManager.GetCurrentWeaponA() == null)
				{
					PlayClickSound();
				}

			}
			else if (itemType == "weaponB")
			{
				if (this.currentItemType == "weaponB" && this.equipmentManager.GetCurrentWeaponB() == null)
				{
					PlayClickSound();
				}

			}
			else
			{
				if (itemType != this.currentItemType)
				{
					PlayClickSound();
				}
			}
		}

		// PopulatePanel must run before the highlight code below, because it updates
		// currentItemType, which the highlight code does not read but later calls do.
		PopulatePanel(itemType);
		PrioritizeTabs();

		if (itemType == "head")
		{
			SetIconsAsActive(headTab, equipHeadIcon, headSlot, equipHeadIconBG);
		}
		else if (itemType == "hand")
		{
			SetIconsAsActive(handTab, equipHandIcon, handSlot, equipHandIconBG);
		}
		else if (itemType == "torso")
		{
			SetIconsAsActive(torsoTab, equipTorsoIcon, torsoSlot, equipTorsoIconBG);
		}
		else if (itemType == "foot")
		{
			SetIconsAsActive(footTab, equipFootIcon, footSlot, equipFootIconBG);
		}
		else if (itemType == "weaponA")
		{
			SetIconsAsActive(weaponTab, equipWeaponAIcon, weaponASlot, equipWeaponAIconBG);
			this.currentWeaponSlot = "A";
		}
		else if (itemType == "weaponB")
		{
			// When two weapons cannot be carried, a weaponB request only rebuilds the list:
			// nothing is highlighted and currentWeaponSlot keeps its old value.
			if (this.canCarry2Weapons)
			{
				//if WeaponA is empty and trying to open slot B then force the load of slot A
				if (this.equipmentManager.GetCurrentWeaponA() == null)
				{
					// In this case currentItemType is already "weaponB" while currentWeaponSlot is
					// "A", so the next weapon click equips into slot A.
					SetIconsAsActive(weaponTab, equipWeaponAIcon, weaponASlot, equipWeaponAIconBG);
					this.currentWeaponSlot = "A";

					PlayClickSound();
				}
				else
				{
					SetIconsAsActive(weaponTab, equipWeaponBIcon, weaponBSlot, equipWeaponBIconBG);
					this.currentWeaponSlot = "B";
				}
			}
		}
	}

	/// <summary>
	/// Clears every tab and slot tint first, so exactly one tab and one slot icon with its
	/// background end up cyan.
	/// </summary>
	private void SetIconsAsActive(RectTransform itemTab, Image itemIcon, Image itemSlot, Image itemSlotBG)
	{
		for (int i = 0; i < this.panelTabs.Count; i++)
		{
			Transform child = this.panelTabs[i].GetChild(0);
			Image tabIcon = child.GetComponent<Image>();
			tabIcon.color = Color.white;
		}

		for (int i = 0; i < this.equipIcons.Count; i++)
		{
			this.equipIcons[i].color = Color.white;
		}

		// Moving the tab last lifts it above the items panel that PrioritizeTabs just placed on
		// top.
		itemTab.SetAsLastSibling();
		Transform tabChild = itemTab.GetChild(0);
		Image tabColor = tabChild.GetComponent<Image>();
		tabColor.color = Color.cyan;

		itemIcon.color = Color.cyan;
		itemSlotBG.color = Color.cyan;
	}

	/// <summary>
	/// Destroy removes the buttons at the end of the frame. The list is replaced at once, so later
	/// calls never touch the doomed buttons.
	/// </summary>
	private void EmptyButtonContainer()
	{		
		for (int i = 0; i < this.itemButtons.Count; i++)
		{
			// Each entry was added by FillButtonContainer, which is the only place buttons are
			// created, so the list owns every button in the container.
			Destroy(this.itemButtons[i].gameObject);
		}
		
		this.itemButtons = new List<RectTransform>();
	}

	/// <summary>
	/// Rebuilds every button from items. Each button stores its item prefab in
	/// EquipPanelButtonAttributes and calls OnItemButtonClick with itself when clicked.
	/// </summary>
	private void FillButtonContainer(List<Transform> items, string itemType)
	{
		EmptyButtonContainer();
		
		// Needed height is n × (button height + gap) + 2 × gap. For example, 5 buttons of height
		// 80 with a gap of 20 need 5 × 100 + 40 = 540.
		float totalButtons = items.Count;
		
		//determine the total height off all the buttons
		int totalPanelHeight = (int)(totalButtons * (this.equipmenButtonPrefab.sizeDelta.y + this.gapBetweenButtons) + (this.gapBetweenButtons * 2));
		
		//get the scrollbar for later if needed
		Scrollbar scrollBarComp = this.scrollBar.GetComponent<Scrollbar>();

		//option 1 - fill without a scrollbar
		if (totalPanelHeight <= this.btnContainerSize.y)
		{
			// If the list fits, the container goes back to its scene size, scrolls to the top and
			// hides the scrollbar.
			this.buttonContainer.sizeDelta = this.btnContainerSize;
			this.buttonContainer.anchoredPosition = new Vector2(this.buttonContainer.anchoredPosition.x, 0);
			
			scrollBarComp.interactable = false;
			this.scrollBar.gameObject.SetActive(false);
		}
		//option 2 reset and use a scollbar
		else
		{
			// If the list does not fit, the container is stretched to the needed height, scrolled
			// to position 0 and given an active scrollbar.
			this.buttonContainer.anchoredPosition = new Vector2(this.buttonContainer.anchoredPosition.x, 0);
			this.buttonContainer.sizeDelta = new Vector2(this.btnContainerSize.x, totalPanelHeight);
			this.scrollBar.gameObject.SetActive(true);
			scrollBarComp.interactable = true;
			
			scrollBarComp.value = .5f;
			
			scrollBarComp.value = 1f;
		}

		// Positions are measured from the container's vertical middle. With a container height of
		// 600, a gap of 20 and a button height of 80, this gives 300 − 20 − 4 = 276, and the first
		// button centre is at 236.
		float yLocation = this.buttonContainer.sizeDelta.y/2 - this.gapBetweenButtons - 4;
		int btnSpawnY = (int)(yLocation - (this.equipmenButtonPrefab.sizeDelta.y / 2));

		if (totalPanelHeight > this.btnContainerSize.y)
		{
			// totalPanelHeight is an int, so this is integer division. For 8 buttons, the height
			// is 840, this gives 420, and the first centre is 420 − 40 − 20 = 360.
			float bothSides = totalPanelHeight / 2;
			btnSpawnY = (int)((bothSides - (this.equipmenButtonPrefab.sizeDelta.y / 2)) - this.gapBetweenButtons);
		}

		int btnSpawnX = 0;

		for (int i = 0; i < items.Count; i++)
		{
			RectTransform newBtn = Instantiate(this.equipmenButtonPrefab) as RectTransform;
			
			newBtn.SetParent(this.buttonContainer, false);
			
			newBtn.anchoredPosition = new Vector2(btnSpawnX, btnSpawnY);
			
			this.itemButtons.Add(newBtn);

			Button itemBtn = newBtn.GetComponent<Button>();
			// newBtn is declared inside the loop body, so each listener captures its own button,
			// not the last one made.
			itemBtn.onClick.AddListener(() => {OnItemButtonClick(newBtn);});

			// Each following button sits one button height plus one gap lower. From 236 that gives
			// 136, 36, −64 and so on.
			btnSpawnY = btnSpawnY - (int)(this.gapBetweenButtons + this.equipmenButtonPrefab.sizeDelta.y);
			
			// The button prefab needs children named NameText, IconImage, Value1Text, Value2Text,
			// Value1Image and Value2Image.
			Text nameText = newBtn.FindChild("NameText").GetComponent<Text>();
			Image iconImage = newBtn.FindChild("IconImage").GetComponent<Image>();
			
			EquipPanelButtonAttributes buttonAttr = newBtn.GetComponent<EquipPanelButtonAttributes>();
			buttonAttr.itemPrefab = items[i];
			
			// Every type other than the two weapon names is read as armor, so those prefabs must
			// carry ArmorAttributes.
			if (itemType != "weaponA" && itemType != "weaponB")
			{
				ArmorAttributes armorAttr = items[i].GetComponent<ArmorAttributes>();
				
				nameText.text = armorAttr.GetArmorName();
				iconImage.sprite = armorAttr.GetHUDIcon();
				
				SetButtonIconsItem(items[i], newBtn);
			}
			else
			{
				WeaponAttributes weaponAttr = items[i].GetComponent<WeaponAttributes>();
				
				nameText.text = weaponAttr.GetWeaponName();
				iconImage.sprite = weaponAttr.GetEquipIconImage();
				
				SetButtonIconsWeapon(items[i], newBtn);
			}
		}
	}
	
	/// <summary>
	/// Value1 shows damage and Value2 shows max ammo, each truncated to an int.
	/// </summary>
	private void SetButtonIconsWeapon(Transform prefab, RectTransform btn)
	{
		Text Value1 = btn.FindChild("Value1Text").GetComponent<Text>();
		Text Value2 = btn.FindChild("Value2Text").GetComponent<Text>();
		Image Value1Icon = btn.FindChild("Value1Image").GetComponent<Image>();
		Image Value2Icon = btn.FindChild("Value2Image").GetComponent<Image>();
		
		Value1Icon.sprite = this.iconWeaponDamage;
		Value2Icon.enabled = true;
		Value2Icon.sprite = this.iconWeaponAmmo;
		
		WeaponAttributes weaponAttrib = prefab.GetComponent<WeaponAttributes>();
		
		int weaponDmg = (int)weaponAttrib.damage;
		
		// Shotgun damage is shown per full shot. For example, damage 12.5 with shotCount 8 shows
		// 100, while the same damage on another weapon shows 12.
		if (weaponAttrib.GetDamageType() == "Shotgun")
		{
			weaponDmg = (int)(weaponAttrib.damage * weaponAttrib.shotCount);
		}
		
		Value1.text = weaponDmg.ToString();
		Value2.text = weaponAttrib.maxAmmo.ToString();
	}
	
	/// <summary>
	/// Writes up to two positive values on the button: ballistic protection first, then perks 1 to
	/// 3. The first value found goes to the Value1 pair and every later one goes to the Value2
	/// pair, so with three or more, the last one stays.
	/// </summary>
	private void SetButtonIconsItem(Transform prefab, RectTransform btn)
	{
		Text Value2 = btn.FindChild("Value2Text").GetComponent<Text>();
		Image Value2Icon = btn.FindChild("Value2Image").GetComponent<Image>();
		
		ArmorAttributes armorAttrib = prefab.GetComponent<ArmorAttributes>();
		// Counts how many values have been written so far. SetItemValues uses it to choose the
		// Value1 or Value2 pair.
		int filteredPerk = 0;		

		Value2Icon.enabled = true;

		if (armorAttrib.ballisticProtection > 0)
		{
			SetItemValues(filteredPerk, "ballisticProtection", (int)armorAttrib.ballisticProtection, btn);
			filteredPerk++;
		}
		
		if (armorAttrib.perk1Modifier > 0)
		{
			SetItemValues(filteredPerk, armorAttrib.perk1.ToString(), (int)armorAttrib.perk1Modifier, btn);
			filteredPerk++;
		}
		
		if (armorAttrib.perk2Modifier > 0)
		{
			SetItemValues(filteredPerk, armorAttrib.perk2.ToString(), (int)armorAttrib.perk2Modifier, btn);
			filteredPerk++;
		}
		
		if (armorAttrib.perk3Modifier > 0)
		{
			SetItemValues(filteredPerk, armorAttrib.perk3.ToString(), (int)armorAttrib.perk3Modifier, btn);
			filteredPerk++;
		}

		// With exactly one value, the unused second pair is hidden and blanked. With none, neither
		// pair is written and Value2Image stays enabled.
		if (filteredPerk == 1)
		{
			Value2Icon.enabled = false;
			Value2.text = string.Empty;
		}
	}
	
	/// <summary>
	/// valueIndex 0 writes the Value1 pair; any other index writes the Value2 pair. The text is
	/// always given a "+" prefix.
	/// </summary>
	private void SetItemValues(int valueIndex, string valueType, int value, RectTransform btn)
	{
		Text Value1 = btn.FindChild("Value1Text").GetComponent<Text>();
		Text Value2 = btn.FindChild("Value2Text").GetComponent<Text>();
		Image Value1Icon = btn.FindChild("Value1Image").GetComponent<Image>();
		Image Value2Icon = btn.FindChild("Value2Image").GetComponent<Image>();
		
		// The default icon covers "ballisticProtection" and any perk name not matched below. The
		// names compared are the perk enum names produced by ToString.
		Sprite buffIcon = this.iconBulletArmor;
		
		if (valueType == "Handgun") 
		{
			buffIcon = this.iconHandgunDamage;
		} 
		else if (valueType == "Rifle") 
		{
			buffIcon = this.iconRifleDamage;
		}
		else if (valueType == "Shotgun") 
		{
			buffIcon = this.iconShotgunDamage;
		}
		else if (valueType == "Explosive") 
		{
			buffIcon = this.iconExplosiveDamage;
		}
		else if (valueType == "Melee") 
		{
			buffIcon = this.iconMeleeDamage;
		}
		else if (valueType == "CredsPickup") 
		{
			buffIcon = this.iconCredsPickupBuff;
		}
		else if (valueType == "Speed") 
		{
			buffIcon = this.iconSpeedBuff;
		}
		else if (valueType == "HealthPickup") 
		{
			buffIcon = this.iconHealthPickupBuff;
		}
		
		// For example, ballistic protection 10 with a Rifle perk of 5 shows "+10" with the armor
		// icon, then "+5" with the rifle icon.
		if (valueIndex == 0)
		{
			Value1Icon.sprite = buffIcon;
			Value1.text = "+" + value.ToString();
		}
		else 
		{
			Value2Icon.sprite = buffIcon;
			Value2.text = "+" + value.ToString();
		}
	}
	
	/// <summary>
	/// Toggles the clicked item. If it is already equipped in its slot, it is removed; otherwise it
	/// is equipped.
	/// </summary>
	public void OnItemButtonClick(RectTransform btn)
	{
		EquipPanelButtonAttributes buttonAttr = btn.GetComponent<EquipPanelButtonAttributes>();
		Transform itemPrefab = buttonAttr.itemPrefab;
		bool IsEquipped = false;
		
		// Any armor matching one of the four equipped pieces is removed by its own body part,
		// whatever list is shown.
		if (itemPrefab == this.equipmentManager.GetCurrentHeadArmor() ||
		    itemPrefab == this.equipmentManager.GetCurrentHandArmor() ||
		    itemPrefab == this.equipmentManager.GetCurrentTorsoArmor() ||
		    itemPrefab == this.equipmentManager.GetCurrentFootArmor())
		{
			IsEquipped = true;
			
			ArmorAttributes armorAttr = itemPrefab.GetComponent<ArmorAttributes>();
			RemoveItem(armorAttr.GetArmorBodyPart());
		}
		else if (this.currentWeaponSlot == "A" && itemPrefab == this.equipmentManager.GetCurrentWeaponA())
		{
			// Weapons count as equipped only in the slot being edited. A weapon that sits in slot
			// B, clicked while slot A is active, is equipped into A as well.
			IsEquipped = true;
			RemoveItem("weaponA");
		}
		else if (this.currentWeaponSlot == "B" && itemPrefab == this.equipmentManager.GetCurrentWeaponB())
		{
			IsEquipped = true;
			RemoveItem("weaponB");
		}
		
		if (!IsEquipped)
		{
			EquipItem(itemPrefab);
		}
	}
	
	/// <summary>
	/// Armor names come in both lowercase (from this class) and capitalized (from
	/// GetArmorBodyPart), so both forms are matched.
	/// </summary>
	private void RemoveItem(string itemType)
	{
		// Each branch plays the remove sound if the slot held an item and a click otherwise, then
		// clears the slot image, the slot's stored prefab and the manager entry.
		if (itemType == "head" || itemType == "Head")
		{
			if (this.equipmentManager.GetCurrentHeadArmor() != null)
			{
				this.audioCon.PlayOneShot2D("event:/ui/bunker/equip_remove");
			}
			else
			{
				PlayClickSound();
			}

			// The stats must be subtracted before the manager slot is cleared, because the item is
			// read back from the manager.
			RemoveStatsForItem(this.equipmentManager.GetCurrentHeadArmor());
			this.headSlot.sprite = this.iconEmpty;
			this.headSlot.GetComponent<EquipSlotAttributes>().SetItemPrefab(null);
			this.equipmentManager.SetCurrentHeadArmor(null);
		}
		else if (itemType == "hand" || itemType == "Hand")
		{
			if (this.equipmentManager.GetCurrentHandArmor() != null)
			{
				this.audioCon.PlayOneShot2D("event:/ui/bunker/equip_remove");
			}
			else
			{
				PlayClickSound();
			}

			RemoveStatsForItem(this.equipmentManager.GetCurrentHandArmor());
			this.handSlot.sprite = this.iconEmpty;
			this.handSlot.GetComponent<EquipSlotAttributes>().SetItemPrefab(null);
			this.equipmentManager.SetCurrentHandArmor(null);
		}
		else if (itemType == "torso" || itemType == "Torso")
		{
			if (this.equipmentManager.GetCurrentTorsoArmor() != null)
			{
				this.audioCon.PlayOneShot2D("event:/ui/bunker/equip_remove");
			}
			else
			{
				PlayClickSound();
			}

			RemoveStatsForItem(this.equipmentManager.GetCurrentTorsoArmor());
			this.torsoSlot.sprite = this.iconEmpty;
			this.torsoSlot.GetComponent<EquipSlotAttributes>().SetItemPrefab(null);
			this.equipmentManager.SetCurrentTorsoArmor(null);
		}
		else if (itemType == "foot" || itemType == "Foot")
		{
			if (this.equipmentManager.GetCurrentFootArmor() != null)
			{
				this.audioCon.PlayOneShot2D("event:/ui/bunker/equip_remove");
			}
			else
			{
				PlayClickSound();
			}

			RemoveStatsForItem(this.equipmentManager.GetCurrentFootArmor());
			this.footSlot.sprite = this.iconEmpty;
			this.footSlot.GetComponent<EquipSlotAttributes>().SetItemPrefab(null);
			this.equipmentManager.SetCurrentFootArmor(null);
		}
		else if (itemType == "weaponA")
		{
			if (this.equipmentManager.GetCurrentWeaponA() != null)
			{
				this.audioCon.PlayOneShot2D("event:/ui/bunker/equip_remove");
			}
			else
			{
				PlayClickSound();
			}

			// Weapons carry no stat modifiers, so only the icon and the manager entry are cleared.
			this.weaponASlot.sprite = this.iconEmpty;
			this.weaponASlot.GetComponent<EquipSlotAttributes>().SetItemPrefab(null);
			this.equipmentManager.SetCurrentWeaponA(null);
			// Pointing currentWeaponSlot at the emptied slot makes the next weapon click fill it.
			this.currentWeaponSlot = "A";
		}
		else if (itemType == "weaponB")
		{
			if (this.equipmentManager.GetCurrentWeaponB() != null)
			{
				this.audioCon.PlayOneShot2D("event:/ui/bunker/equip_remove");
			}
			else
			{
				PlayClickSound();
			}

			this.weaponBSlot.sprite = this.iconEmpty;
			this.weaponBSlot.GetComponent<EquipSlotAttributes>().SetItemPrefab(null);
			this.equipmentManager.SetCurrentWeaponB(null);
			this.currentWeaponSlot = "B";
		}
	}

	/// <summary>
	/// The slot is chosen by a substring of the clicked object's name, tested in this order.
	/// </summary>
	public void OnItemIconClick(RectTransform btn)
	{
		// Armor is removed before its list is shown. SetItemTypeAsActive then only clicks if the
		// category changed.
		if (btn.name.Contains("Head"))
		{
			this.RemoveItem("head");
			SetItemTypeAsActive("head");
		}
		else if (btn.name.Contains("Hand"))
		{
			this.RemoveItem("hand");
			SetItemTypeAsActive("hand");
		}
		else if (btn.name.Contains("Torso"))
		{
			this.RemoveItem("torso");
			SetItemTypeAsActive("torso");
		}
		else if (btn.name.Contains("Foot"))
		{
			this.RemoveItem("foot");
			SetItemTypeAsActive("foot");
		}
		else if (btn.name.Contains("WeaponA"))
		{
			// Weapons are shown first and removed after. For slot B, SetItemTypeAsActive may set
			// currentWeaponSlot to "A" when A is empty, and RemoveItem("weaponB") then sets it
			// back to "B".
			SetItemTypeAsActive("weaponA");
			this.currentWeaponSlot = "A";
			this.RemoveItem("weaponA");
		}
		else if (btn.name.Contains("WeaponB"))
		{
			SetItemTypeAsActive("weaponB");
			this.RemoveItem("weaponB");
		}
	}

	/// <summary>
	/// Armor replaces whatever is in its body slot. Weapons go to slot A when A is empty or being
	/// edited, and to slot B otherwise.
	/// </summary>
	private void EquipItem(Transform itemPrefab)
	{
		if (itemPrefab.GetComponent<ArmorAttributes>())
		{
			ArmorAttributes armorAttr = itemPrefab.GetComponent<ArmorAttributes>();
			
			if (armorAttr.GetArmorBodyPart() == "Head")
			{
				// Removing the old piece first subtracts its stats, so UpdateValueModifiers below
				// adds only the new piece's values.
				if (this.equipmentManager.GetCurrentHeadArmor() != null)
				{
					RemoveItem("head");
				}
				
				this.equipmentManager.SetCurrentHeadArmor(itemPrefab);
				SetItemsOnEquip(this.headSlot, this.equipHeadSoundID, itemPrefab);
			}
			
			if (armorAttr.GetArmorBodyPart() == "Hand")
			{
				if (this.equipmentManager.GetCurrentHandArmor() != null)
				{
					RemoveItem("hand");
				}
				
				this.equipmentManager.SetCurrentHandArmor(itemPrefab);
				SetItemsOnEquip(this.handSlot, this.equipHandSoundID, itemPrefab);
			}
			
			if (armorAttr.GetArmorBodyPart() == "Torso")
			{
				if (this.equipmentManager.GetCurrentTorsoArmor() != null)
				{
					RemoveItem("torso");
				}
				
				this.equipmentManager.SetCurrentTorsoArmor(itemPrefab);
				SetItemsOnEquip(this.torsoSlot, this.equipTorsoSoundID, itemPrefab);
			}
			
			if (armorAttr.GetArmorBodyPart() == "Foot")
			{
				if (this.equipmentManager.GetCurrentFootArmor() != null)
				{
					RemoveItem("foot");
				}
				
				this.equipmentManager.SetCurrentFootArmor(itemPrefab);
				SetItemsOnEquip(this.footSlot, this.equipFootSoundID, itemPrefab);
			}

			// This runs once per armor equip, after the manager and slot image are updated.
			UpdateValueModifiers(itemPrefab);
		}
		else if (this.equipmentManager.GetCurrentWeaponA() == null || this.currentWeaponSlot == "A")
		{
			// For example, with slot A full and currentWeaponSlot "B", the weapon goes to B; with
			// A empty, it goes to A whatever the slot setting.
			this.equipmentManager.SetCurrentWeaponA(itemPrefab);
			SetItemsOnEquip(this.weaponASlot, this.equipWeaponASoundID, itemPrefab);
		}
		else
		{
			this.equipmentManager.SetCurrentWeaponB(itemPrefab);
			SetItemsOnEquip(this.weaponBSlot, this.equipWeaponBSoundID, itemPrefab);
		}
	}

	/// <summary>
	/// Armor shows its HUD icon, and anything else is read as a weapon and shows its equip icon.
	/// The prefab is then stored on the slot and the sound for that slot is played.
	/// </summary>
	private void SetItemsOnEquip(Image slotImg, string equipSoundID, Transform itemPrefab)
	{
		ArmorAttributes armorAttr = itemPrefab.GetComponent<ArmorAttributes>();
		
		if (armorAttr != null)
		{
			slotImg.sprite = armorAttr.GetHUDIcon();
		}
		else
		{
			WeaponAttributes weaponAttr = itemPrefab.GetComponent<WeaponAttributes>();
			slotImg.sprite = weaponAttr.GetEquipIconImage();
		}

		slotImg.GetComponent<EquipSlotAttributes>().SetItemPrefab(itemPrefab);
		this.audioCon.PlayOneShot2D(equipSoundID);
	}

	/// <summary>
	/// Adds the armor's ballistic protection and its perk values to the running totals. Each stat
	/// whose total changes gets a floating number. The prefab must carry ArmorAttributes.
	/// </summary>
	private void UpdateValueModifiers(Transform itemPrefab)
	{
		ArmorAttributes armorProp = itemPrefab.GetComponent<ArmorAttributes>();
		
		//apply the values of the item to the total modifiers
		float oldValue = this.armorModifier;
		this.armorModifier += armorProp.ballisticProtection;
		this.ChangeStatsForItem(oldValue, this.armorModifier, this.armorText.transform);
		
		oldValue = this.speedModifier;
		this.speedModifier += GetPerkValue("Speed", armorProp);
		this.ChangeStatsForItem(oldValue, this.speedModifier, this.speedText.transform);
		
		oldValue = this.pistolModifier;
		this.pistolModifier += GetPerkValue("Handgun", armorProp);
		this.ChangeStatsForItem(oldValue, this.pistolModifier, this.pistolBuffText.transform);
		
		oldValue = this.rifleModifier;
		this.rifleModifier += GetPerkValue("Rifle", armorProp);
		this.ChangeStatsForItem(oldValue, this.rifleModifier, this.rifleBuffText.transform);
		
		oldValue = this.explosiveModifier;
		this.explosiveModifier += GetPerkValue("Explosive", armorProp);
		this.ChangeStatsForItem(oldValue, this.explosiveModifier, this.explosiveBuffText.transform);
		
		oldValue = this.shotgunModifier;
		this.shotgunModifier += GetPerkValue("Shotgun", armorProp);
		this.ChangeStatsForItem(oldValue, this.shotgunModifier, this.shotgunBuffText.transform);
		
		oldValue = this.meleeModifier;
		this.meleeModifier += GetPerkValue("Melee", armorProp);
		this.ChangeStatsForItem(oldValue, this.meleeModifier, this.meleeBuffText.transform);
	}

	/// <summary>
	/// Rebuilds the slot images from the manager. It also adds each equipped armor piece on top of
	/// the base totals, so it must follow SetBaseModifiers. Weapons only get their icons.
	/// </summary>
	private void PopulateCurrentlyEquippedItems()
	{
		// A null slot is left with whatever sprite it already shows.
		if (this.equipmentManager.GetCurrentHeadArmor() != null)
		{
			Transform itemPrefab = this.equipmentManager.GetCurrentHeadArmor();
			UpdateValueModifiers(itemPrefab);
			
			ArmorAttributes armorAttr = itemPrefab.GetComponent<ArmorAttributes>();
			this.headSlot.sprite = armorAttr.GetHUDIcon();
			this.headSlot.GetComponent<EquipSlotAttributes>().SetItemPrefab(itemPrefab);
		}
		
		if (this.equipmentManager.GetCurrentHandArmor() != null)
		{
			Transform itemPrefab = this.equipmentManager.GetCurrentHandArmor();
			UpdateValueModifiers(itemPrefab);
			
			ArmorAttributes armorAttr = itemPrefab.GetComponent<ArmorAttributes>();
			this.handSlot.sprite = armorAttr.GetHUDIcon();
			this.handSlot.GetComponent<EquipSlotAttributes>().SetItemPrefab(itemPrefab);
		}
		
		if (this.equipmentManager.GetCurrentTorsoArmor() != null)
		{
			Transform itemPrefab = this.equipmentManager.GetCurrentTorsoArmor();
			UpdateValueModifiers(itemPrefab);
			
			ArmorAttributes armorAttr = itemPrefab.GetComponent<ArmorAttributes>();
			this.torsoSlot.sprite = armorAttr.GetHUDIcon();
			this.torsoSlot.GetComponent<EquipSlotAttributes>().SetItemPrefab(itemPrefab);
		}
		
		if (this.equipmentManager.GetCurrentFootArmor() != null)
		{
			Transform itemPrefab = this.equipmentManager.GetCurrentFootArmor();
			UpdateValueModifiers(itemPrefab);
			
			ArmorAttributes armorAttr = itemPrefab.GetComponent<ArmorAttributes>();
			this.footSlot.sprite = armorAttr.GetHUDIcon();
			this.footSlot.GetComponent<EquipSlotAttributes>().SetItemPrefab(itemPrefab);
		}
		
		if (this.equipmentManager.GetCurrentWeaponA() != null)
		{
			Transform itemPrefab= this.equipmentManager.GetCurrentWeaponA();
			
			WeaponAttributes weaponAttr = itemPrefab.GetComponent<WeaponAttributes>();
			this.weaponASlot.sprite = weaponAttr.GetEquipIconImage();
			this.weaponASlot.GetComponent<EquipSlotAttributes>().SetItemPrefab(itemPrefab);
		}
		
		if (this.equipmentManager.GetCurrentWeaponB() != null)
		{
			Transform itemPrefab= this.equipmentManager.GetCurrentWeaponB();
			
			WeaponAttributes weaponAttr = itemPrefab.GetComponent<WeaponAttributes>();
			this.weaponBSlot.sprite = weaponAttr.GetEquipIconImage();
			this.weaponBSlot.GetComponent<EquipSlotAttributes>().SetItemPrefab(itemPrefab);
		}
	}
	
	/// <summary>
	/// Mirror of UpdateValueModifiers. A null or non-armor transform changes nothing.
	/// </summary>
	private void RemoveStatsForItem(Transform t)
	{
		if (t != null)
		{
			ArmorAttributes armorProp = t.GetComponent<ArmorAttributes>();
			
			if (armorProp != null)
			{
				//apply the values of the item to the total modifiers
				float oldValue = this.armorModifier;
				this.armorModifier -= armorProp.ballisticProtection;
				this.ChangeStatsForItem(oldValue, this.armorModifier, this.armorText.transform);
				
				oldValue = this.speedModifier;
				this.speedModifier -= GetPerkValue("Speed", armorProp);
				this.ChangeStatsForItem(oldValue, this.speedModifier, this.speedText.transform);

				oldValue = this.pistolModifier;
				this.pistolModifier -= GetPerkValue("Handgun", armorProp);
				this.ChangeStatsForItem(oldValue, this.pistolModifier, this.pistolBuffText.transform);
				
				oldValue = this.rifleModifier;
				this.rifleModifier -= GetPerkValue("Rifle", armorProp);
				this.ChangeStatsForItem(oldValue, this.rifleModifier, this.rifleBuffText.transform);
				
				oldValue = this.explosiveModifier;
				this.explosiveModifier -= GetPerkValue("Explosive", armorProp);
				this.ChangeStatsForItem(oldValue, this.explosiveModifier, this.explosiveBuffText.transform);
				
				oldValue = this.shotgunModifier;
				this.shotgunModifier -= GetPerkValue("Shotgun", armorProp);
				this.ChangeStatsForItem(oldValue, this.shotgunModifier, this.shotgunBuffText.transform);
				
				oldValue = this.meleeModifier;
				this.meleeModifier -= GetPerkValue("Melee", armorProp);
				this.ChangeStatsForItem(oldValue, this.meleeModifier, this.meleeBuffText.transform);
			}
		}
	}
	
	/// <summary>
	/// Returns the modifier of the last perk among 1 to 3 whose name matches, or 0. Values are not
	/// summed: for example, perk1 Speed 5 with perk3 Speed 3 returns 3.
	/// </summary>
	private float GetPerkValue(string perkType, ArmorAttributes armorAttribs)
	{
		float value = 0;
		
		// The perk enum's ToString name must match the strings passed by callers, such as "Speed"
		// and "Handgun".
		if (armorAttribs.perk1.ToString() == perkType)
		{
			value = armorAttribs.perk1Modifier;
		}
		
		if (armorAttribs.perk2.ToString() == perkType)
		{
			value = armorAttribs.perk2Modifier;
		}
		
		if (armorAttribs.perk3.ToString() == perkType)
		{
			value = armorAttribs.perk3Modifier;
		}
		
		return value;		
	}

	/// <summary>
	/// Speed and armor are shown as truncated integers. Every other stat is shown as a percentage,
	/// and the floating number is flagged to match.
	/// </summary>
	private void ChangeStatsForItem(float oldModifier, float newModifier, Transform textTransform)
	{
		//stats text
		Text stats = textTransform.GetComponent<Text>();
		// The check compares transforms, so any text other than the speed and armor fields counts
		// as a percentage stat.
		if (textTransform != this.speedText.transform && textTransform != this.armorText.transform)
		{
			stats.text = ConvertToPercentage(newModifier);
			this.ChangeInValue(oldModifier, newModifier, textTransform, true);
		}
		else
		{
			stats.text = ((int)newModifier).ToString();
			this.ChangeInValue(oldModifier, newModifier, textTransform, false);
		}
	}
	
	/// <summary>
	/// Does nothing when the value is unchanged. Otherwise it spawns a floating number at the
	/// text's world position, parents it to the canvas, matches the text's scale and size, and sets
	/// its font 10 points smaller.
	/// </summary>
	public void ChangeInValue(float oldValue, float newValue, Transform originalTextTransform, bool isPercent, bool isNumberInverse = false, bool isColorInverse = false)
	{	
		if (oldValue != newValue)
		{
			// floatingNumberPrefab must carry Text and FloatingTextController.
			Transform floatingNumber = Instantiate (this.floatingNumberPrefab, originalTextTransform.transform.position, Quaternion.identity) as Transform;
			floatingNumber.SetParent(this.canvasTransform);
			floatingNumber.localScale = originalTextTransform.localScale;
			
			RectTransform rect = originalTextTransform.GetComponent<RectTransform>();
			RectTransform fNrect = floatingNumber.GetComponent<RectTransform>();
			fNrect.sizeDelta = new Vector2(rect.rect.width, rect.rect.height);
			
			Text originalText = originalTextTransform.GetComponent<Text>();
			Text numberText = floatingNumber.GetComponent<Text>();
			int fontSize = originalText.fontSize - 10;
			numberText.fontSize = fontSize;
			
			FloatingTextController fTC = floatingNumber.GetComponent<FloatingTextController>();
			
			// The shown change is rounded up. For example, from 10 to 12.5 it shows 3, and from
			// 12.5 to 10 it shows −2.
			float diffValue = newValue - oldValue;
			
			if (isPercent)
			{
				diffValue = Mathf.CeilToInt((newValue - oldValue) * 1);
			}
			
			fTC.SetValue(Mathf.CeilToInt(diffValue), isPercent, isNumberInverse, isColorInverse);
		}
	}

	/// <summary>
	/// The sign comes from the truncated value and the digits from the ceiling. For example, 12.3
	/// gives "+13%", −1.5 gives "-1%", and −0.5 gives "+0%".
	/// </summary>
	private string ConvertToPercentage(float f)
	{
		// Truncation toward zero means values between −1 and 0 keep the "+" sign.
		int num = (int)f;
		
		string sign = "+";
		
		if (num < 0)
		{
			sign = "-";
		}
		
		string value = sign + Mathf.Abs(Mathf.CeilToInt((f * 1))).ToString() + "%";
		
		return value;
	}

	/// <summary>
	/// Plays the roll-over sound; it is public so UI pointer events can call it.
	/// </summary>
	public void OnRollOver()
	{
		this.audioCon.PlayOneShot2D(this.rollOverSoundID);
	}

	/// <summary>
	/// Shared by tab switches, slot clears and weapon button presses.
	/// </summary>
	private void PlayClickSound()
	{
		this.audioCon.PlayOneShot2D(this.clickSoundID);
	}
}

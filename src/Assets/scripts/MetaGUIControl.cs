/*
 * Drives the meta-store screen's tabbed panels and store buttons. Panels are ordered by sibling
 * index, so the last sibling draws on top; SetPanelAsActive restacks them, raises the chosen panel
 * and the info panel, then refreshes and animates its buttons. Button state comes from each
 * StoreButton: SetMetaStoreButton applies saved purchase state per prefab, PurchaseButton marks
 * one bought and recomputes whether every bunker and punks item is owned, and RefreshPanelButtons
 * shows bought buttons, opens their dependents and panels, and hides locked ones. Every sound cue
 * goes through the AudioController found in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class MetaGUIControl : MonoBehaviour {



	// These are the panels that will be activated and deactivated on the Grid
	public RectTransform bunkerPanel;
	public RectTransform punksPanel;
	public RectTransform weaponsPanel;
	public RectTransform armorPanel;

	public RectTransform infoPanel;
	public RectTransform tutorialPanel;

	public Text techInventoryText;

	public Sprite unknownIcon;

	public string soundIDPurchase;
	public string soundIDRollOver;
	public string soundIDCannotPurchase;

	private AudioController audioCon;

	/// <summary>
	/// Panel last shown by Start or SetPanelAsActive; RefreshButtons refreshes only this one.
	/// </summary>
	private RectTransform currentPanel;

	void Awake(){
		// Needs a scene object named AudioControl carrying an AudioController; if it is absent,
		// Find returns null and the GetComponent call throws.
		GameObject ao = GameObject.Find("AudioControl");
		audioCon = ao.GetComponent<AudioController>();
		
	}
	// Use this for initialization
	void Start () {

		PrioritizePanels();
		bunkerPanel.SetAsLastSibling();
		currentPanel = bunkerPanel;
		// Runs before the pop animation; on a first visit it brings the tutorial panel into view.
		CheckForTutorialPanel();
		PopAllButtons(bunkerPanel);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetPanelAsActive(RectTransform panel){
		// Restacking first restores the fixed order; the chosen panel and then the info panel are
		// moved last, so the info panel draws above whichever panel is active.
		PrioritizePanels();
		panel.SetAsLastSibling();
		infoPanel.SetAsLastSibling();
		currentPanel = panel;
		RefreshPanelButtons(panel);
		PopAllButtons(panel);
		audioCon.PlayOneShot2D(soundIDRollOver);
	}

	/// <summary>
	/// Each call moves its panel to the end, so afterwards the order from back to front is armor,
	/// weapons, punks, bunker.
	/// </summary>
	private void PrioritizePanels(){
		armorPanel.SetAsLastSibling();
		weaponsPanel.SetAsLastSibling();
		punksPanel.SetAsLastSibling();
		bunkerPanel.SetAsLastSibling();
	}

	/// <summary>
	/// Only the four lowercase names are handled; any other string does nothing.
	/// </summary>
	public void LockTab(string s){

		if(s=="bunker"){
			DeactivateButton(GetTab(bunkerPanel));
		}
		else if(s=="punks"){
			DeactivateButton(GetTab(punksPanel));
		}
		else if(s=="weapons"){
			DeactivateButton(GetTab(weaponsPanel));
		}
		else if(s=="armor"){
			DeactivateButton(GetTab(armorPanel));
		}

	}

	private RectTransform GetTab(RectTransform panel){
		// Looks only for a direct child named TabButton; if it is missing, container is null and
		// the next line throws.
		Transform container = panel.FindChild("TabButton");
		RectTransform rt = container.GetComponent<RectTransform>();
		return rt;
	}

	/// <summary>
	/// The button stays in the hierarchy but is made unclickable, its background image is hidden,
	/// and the first Text found on it or its children is hidden.
	/// </summary>
	private void DeactivateButton(RectTransform rt){
		Button thisBtn = rt.GetComponent<Button>();
		thisBtn.interactable =false;
		thisBtn.image.enabled=false;
		if(rt.GetComponentInChildren<Text>()){
			Text thisText = rt.GetComponentInChildren<Text>();
			thisText.enabled=false;
		}
	}

	private void ActivateButton(RectTransform btnRect){
		Button thisBtn = btnRect.GetComponent<Button>();
		thisBtn.interactable=true;
		thisBtn.image.enabled=true;;
		if(btnRect.GetComponentInChildren<Text>()){
			Text thisText = btnRect.GetComponentInChildren<Text>();
			thisText.enabled=true;
		}
	}

	/// <summary>
	/// Also hides the optional child image named ImgConnection when present.
	/// </summary>
	private void DeactivateImage(RectTransform rt){
		Image img = rt.GetComponent<Image>();
		img.enabled=false;
		if(rt.FindChild("ImgConnection")){
			Image imgCon = rt.FindChild("ImgConnection").GetComponent<Image>();
			imgCon.enabled =false;
		}
	}

	private void ActivateImage(RectTransform rt){
		Image img = rt.GetComponent<Image>();
		img.enabled=true;
		if(rt.FindChild("ImgConnection")){
			Image imgCon = rt.FindChild("ImgConnection").GetComponent<Image>();
			imgCon.enabled =true;
		}
	}

	/// <summary>
	/// Applies saved purchase state for one prefab to every StoreButton under the chosen panel that
	/// unlocks that prefab or has no prefab. Only bunker and punks are supported; any other type
	/// logs a warning and falls back to the bunker panel.
	/// </summary>
	public void SetMetaStoreButton(Transform objectPrefab, bool isPurchased, string panelType){

		RectTransform panelToSearch=bunkerPanel;

		if(panelType=="bunker"){
			panelToSearch = bunkerPanel;
		}
		else if(panelType=="punks"){
			panelToSearch = punksPanel;
		}
		else{
			Debug.LogWarning("Panel type "+panelType+" is not supported by SetMetaStoreButton.");
		}
		RectTransform[] rta = panelToSearch.GetComponentsInChildren<RectTransform>();
		for(int x=0; x<rta.Length; x++){
			if(rta[x].GetComponent<StoreButton>()){

				StoreButton thisStoreButton = rta[x].GetComponent<StoreButton>();
				
				if(objectPrefab == thisStoreButton.unlockPrefab||thisStoreButton.unlockPrefab==null){
					bool isButtonPurchased = isPurchased;
					// Buttons with no unlock prefab match every call and always count as
					// purchased, so each call runs PurchaseButton on them.
					if(thisStoreButton.unlockPrefab==null){
						isButtonPurchased = true;//this is the Character portrait, and will become active on purchase of the punk
					}
					// Three outcomes: an unbought new-game button is opened, any other unbought
					// button is disabled and blocks hover, and a bought one is marked purchased.
					if(thisStoreButton.isUnlockedOnNewGame&&!isButtonPurchased){
						UnlockButton(rta[x]);
					}
					else if(!isButtonPurchased){
						Button thisBtn = rta[x].GetComponent<Button>();
						thisBtn.enabled = false;
						thisBtn.interactable=false;
						thisStoreButton.canBeMousedOver=false;
					}
					else{
						PurchaseButton(rta[x]);
					}
				}
				
			}
		}
	}

	/// <summary>
	/// Marks the button unlocked and bought, then recounts unbought buttons on the bunker and punks
	/// panels to update the save's everything-unlocked flag.
	/// </summary>
	public void PurchaseButton(RectTransform btnRect){

		StoreButton thisStoreButton = btnRect.GetComponent<StoreButton>();

		thisStoreButton.SetIsLocked(false);
		thisStoreButton.SetIsPurchased(true);
		SetEverythingPurchased();

	}
	
	public void UnlockButton(RectTransform btnRect){
		StoreButton thisStoreButton = btnRect.GetComponent<StoreButton>();
		// Acts only on a button that is still locked and unbought, so once it has run, later calls
		// change nothing.
		if(thisStoreButton.GetIsLocked()&&!thisStoreButton.GetIsPurchased()){
			thisStoreButton.SetIsLocked(false);
			thisStoreButton.canBeMousedOver =true;
			//activate
			Button thisBtn = btnRect.GetComponent<Button>();
			thisBtn.enabled=true;
			//unlock text
			if(btnRect.GetComponentInChildren<Text>()){
				Text thisText = btnRect.GetComponentInChildren<Text>();
				// Keeps the text's hue and raises its alpha to opaque.
				thisText.color = new Color(thisText.color.r,thisText.color.g,thisText.color.b,255);
			}
		}
	}

	/// <summary>
	/// Reopens a panel's tab, found at ButtonContainer/TabButton under the panel, and makes its
	/// label visible and opaque.
	/// </summary>
	private void UnlockPanel(RectTransform panel){
		RectTransform btnContainerRect = panel.FindChild("ButtonContainer").GetComponent<RectTransform>();
		Button btn = btnContainerRect.FindChild("TabButton").GetComponent<Button>();
		btn.interactable=true;
		btn.image.enabled=true;
		Text txt = btn.GetComponentInChildren<Text>();
		txt.enabled=true;
		Color foreColor = new Color(txt.color.r,txt.color.g,txt.color.b,255);
		txt.color =foreColor;


	}

	public void RefreshButtons(){
		RefreshPanelButtons(currentPanel);
		
	}
	
	private void PopulateButton(RectTransform btnRect){
		//get store button object
		StoreButton thisStoreButton = btnRect.GetComponent<StoreButton>();
		// Bought buttons are left untouched. An unbought one becomes hoverable and visible, and
		// takes its icon from the prefab: room icon, upgrade icon or character portrait, checked
		// in that order; weapon and armor prefabs keep unknownIcon.
		if(!thisStoreButton.GetIsPurchased()){
			thisStoreButton.canBeMousedOver=true;
			ActivateImage(btnRect);
			ActivateButton(btnRect);
			//get relevant stats and portait etc
			
			Sprite spt= unknownIcon;
			Transform prefab = thisStoreButton.GetUnlockPrefab();
			
			if(prefab.GetComponent<RoomAttributes>()){
				RoomAttributes rs = prefab.GetComponent<RoomAttributes>();
				Image roomIcon = rs.roomIcon;
				spt= roomIcon.sprite;
			}
			else if(prefab.GetComponent<RoomUpgradeAttributes>()){
				RoomUpgradeAttributes ra = prefab.GetComponent<RoomUpgradeAttributes>();
				spt = ra.upgradeIcon;
			}
			else if(prefab.GetComponent<CharacterStats>()){
				CharacterStats cs = prefab.GetComponent<CharacterStats>();
				spt = cs.portrait;
			}
			else if(prefab.GetComponent<WeaponAttributes>()){
				
			}
			else if(prefab.GetComponent<ArmorAttributes>()){
				
			}
			
			//set the icon
			Image img = btnRect.GetComponent<Image>();
			img.sprite = spt;
			if(btnRect.GetComponent<RectTransSizeFX>()){
				RectTransSizeFX btnsFX = btnRect.GetComponent<RectTransSizeFX>();
				btnsFX.PopUpAndDown();
			}
		}
	}

	private void RefreshPanelButtons(RectTransform panel){
		RectTransform[] rta = panel.GetComponentsInChildren<RectTransform>();
		
		for(int x=0; x<rta.Length; x++){
			if(rta[x].GetComponent<StoreButton>()){
				StoreButton thisStoreButton = rta[x].GetComponent<StoreButton>();

				if(thisStoreButton.GetIsPurchased()){
					// PopulateButton changes nothing on a bought button. The button is then kept
					// visible but unclickable, and its dependent buttons are populated and
					// unlocked, and its linked panel is reopened.
					PopulateButton(rta[x]);
					Button btn =rta[x].GetComponent<Button>();
					btn.enabled =true;
					btn.interactable=false;
					thisStoreButton.canBeMousedOver=true;
					for(int y=0; y<thisStoreButton.dependantUnlocks.Length; y++){
						PopulateButton(thisStoreButton.dependantUnlocks[y]);
						UnlockButton(thisStoreButton.dependantUnlocks[y]);
					}
					if(thisStoreButton.panelToUnlock!=null){
						UnlockPanel(thisStoreButton.panelToUnlock);
					}
				}

				// Runs after the purchase step. A dependent hidden here earlier in the loop is
				// shown again when its parent's PopulateButton runs later in the same loop.
				if(thisStoreButton.GetIsLocked()){
					DeactivateButton(rta[x]);
					DeactivateImage(rta[x]);
				}
			}
		}
	}

	/// <summary>
	/// GetComponentsInChildren includes the panel itself, so the panel pops too if it has a
	/// RectTransSizeFX.
	/// </summary>
	private void PopAllButtons(RectTransform panel){
		RectTransform[] rta = panel.GetComponentsInChildren<RectTransform>();
		for(int x=0; x<rta.Length; x++){
			if(rta[x].GetComponent<RectTransSizeFX>()){
				RectTransSizeFX rtsFX = rta[x].GetComponent<RectTransSizeFX>();
				rtsFX.PopUpAndDown();
			}
		}
	}

	private void CheckForTutorialPanel(){
		SimSaveLoad saveLoad = gameObject.GetComponent<SimSaveLoad>();
		Debug.Log("HasBeenToWastelandMerchants = "+saveLoad.GetHasBeenToMetaStore());

		// A saved value of 0 means the store has not been visited. The tutorial is opened, moved
		// to anchored position (0,0), and the visit is recorded so later loads skip it.
		if(saveLoad.GetHasBeenToMetaStore()==0){
			PanelController PanCon = tutorialPanel.GetComponent<PanelController>();
			PanCon.OnSelect(null);
			tutorialPanel.anchoredPosition = new Vector2(0,0);
			saveLoad.SetHasBeenToMetaStore();

		}

	}

	private void SetEverythingPurchased(){

		// Only the bunker and punks panels are counted; the flag is true only when neither has an
		// unbought StoreButton.
		int remainingPurchases = 0;
		remainingPurchases +=GetPurchasesRemainingOnPanel(bunkerPanel);
		remainingPurchases +=GetPurchasesRemainingOnPanel(punksPanel);
	
		SimSaveLoad saveLoad = gameObject.GetComponent<SimSaveLoad>();
		if(remainingPurchases==0){
			saveLoad.SetEverythingIsUnlocked(true);
		}
		else{
			saveLoad.SetEverythingIsUnlocked(false);
		}
	}

	private int GetPurchasesRemainingOnPanel(RectTransform panel){
		int count = 0;
		RectTransform[] rta = panel.GetComponentsInChildren<RectTransform>();
		for(int x=0; x<rta.Length; x++){
			if(rta[x].GetComponent<StoreButton>()){
				StoreButton storeBtn = rta[x].GetComponent<StoreButton>();
				if(!storeBtn.GetIsPurchased()){
					count++;
				}
			}
		}
		return count;
	}

	public void CannotBuyItem(){
		audioCon.PlayOneShot2D(soundIDCannotPurchase);
	}

	public void SetTechInventoryText(string s){
		techInventoryText.text = s;
	}

	public void PlayRollOverSound(){
		audioCon.PlayOneShot2D(soundIDRollOver);
	}
	
	public void PlayPurchaseSound(){
		audioCon.PlayOneShot2D(soundIDPurchase);
	}
	
}

/*
 * Runs the bunker map panel. It loads each bunker's saved lock and completion state into its
 * CorpBunkerAttributes, redraws button colours and status icons whenever the panel opens, and
 * shows a floating info panel while a bunker is hovered. A click on a playable bunker is handed to
 * SimSaveLoad, and then the equip panel or the runner-selection panel opens. The position in
 * corporateBunkers is the bunker's save index, both when loading state and when starting a run.
 * isActive decides whether Escape closes the map; it is cleared when a child panel takes over and
 * can be set back through SetIsActive.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapPanelController : MonoBehaviour {

	public Transform[] corporateBunkers;
	public Color completedColor;
	public Color lockedColor;
	public Color completedIconColor;
	public Color lockedIconColor;
	public Color neutralTextColor;
	public RectTransform bunkerStatusIconPrefab;
	public RectTransform mapInfoPanel;
	public Text mapInfoPanelNameText;
	public Text mapInfoPanelDescriptionText;
	public Text mapInfoPanelFloor1Text;
	public Text mapInfoPanelFloor2Text;
	public Text mapInfoPanelFloor3Text;
	public Text mapInfoPanelFloor4Text;
	public Text mapInfoPanelFloor5Text;
	public Text mapInfoPanelFloor6Text;
	public RectTransform mapInfoBunkerImages;
	public Sprite bunkerIconMedical;
	public Sprite bunkerIconOffice;
	public Sprite bunkerIconResearch;
	public Sprite bunkerIconSecurity;
	public Sprite iconBunkerCompleted;
	public Sprite iconBunkerLocked;
	public string mapAmbienceID;
	public string bunkerSimAmbienceID;
	public string mapRollOverID;
	public string mapStartRunID;
	public string mapClickID;
	public string mapCannotClickID;
	public RectTransform equipPanel;

	private AudioController audioCon;
	private MusicController_FMOD musicCon;
	private RectTransform rectTrans;
	private Vector2 homePos;
	private bool cheatsEnabled;
	private SimSaveLoad saveLoad;
	private bool isActive;

	void Awake(){
		
		GameObject audioControl = GameObject.Find("AudioControl");
		audioCon = audioControl.GetComponent<AudioController>();
		musicCon = audioControl.GetComponent<MusicController_FMOD>();
	}
	
	void Start () {

		rectTrans = GetComponent<RectTransform>();
		// Captured once so OnDeselect can return the panel to its original place after OnSelect
		// moves it to the origin.
		homePos = rectTrans.anchoredPosition;

		GameObject simGameControl = GameObject.Find("SimGameControl");
		SimManager simManager = simGameControl.GetComponent<SimManager>();

		if (simManager.simCheatsEnabled){
			cheatsEnabled = true;
		}

		// SetLockedBunkers reads saveLoad, so it relies on this Start having run first.
		saveLoad = simGameControl.GetComponent<SimSaveLoad>();
	}

	public void DeactivateMapPanel(){

		gameObject.SetActive(false);
	}

	void Update () {

		// Escape only closes the map while it owns input; after SetBunkerToRun hands off to a
		// child panel, isActive is false and Escape is left alone.
		if (gameObject.activeSelf && Input.GetKeyDown(KeyCode.Escape) && isActive){
			OnDeselect();
		}

		// Only clears isLocked in memory: nothing is saved, and the buttons keep their look until
		// the next RefreshBunkers.
		if (Input.GetKeyDown(KeyCode.H) && cheatsEnabled){
			UnlockAllBunkers();
		}
	}

	public void SetLockedBunkers(){

		for (int i = 0; i < corporateBunkers.Length; i++){

			CorpBunkerAttributes cba = corporateBunkers[i].GetComponent<CorpBunkerAttributes>();
			cba.isLocked = saveLoad.GetMapBunkerIsLocked(i);
			cba.isCompleted = saveLoad.GetMapBunkerIsCompleted(i);
		}
	}

	public void OnSelect(){

		// So we don't overlap other panels...take them out of view and return them later
		gameObject.SetActive(true);
		// Placed at the origin while open; homePos restores its place in OnDeselect.
		rectTrans.anchoredPosition = new Vector2(0f, 0f);



		RefreshBunkers();

		musicCon.ChangeAmbience(mapAmbienceID);
		isActive = true;
	}

	public void OnDeselect(){

		// Return panel positions after they've been out of view
		gameObject.SetActive(false);
		rectTrans.anchoredPosition = homePos;

		musicCon.PlayDefaultAmbience();
		isActive = false;
	}

	private void RefreshBunkers(){

		GameObject cg = GameObject.Find("Canvas");
		Canvas canvas = cg.GetComponent<Canvas>();
		float scaleFactor = canvas.scaleFactor;


		for (int i = 0; i < corporateBunkers.Length; i++){

			CorpBunkerAttributes cba = corporateBunkers[i].GetComponent<CorpBunkerAttributes>();
			// Runs before the state is read, so whatever it changes is shown in this refresh.
			cba.CheckForUnlock();

			Button btn = corporateBunkers[i].GetComponent<Button>();
			// Unity names instances after the prefab plus "(Clone)". That suffix identifies the
			// previous refresh's status icons so they are removed instead of stacking up.
			foreach (Transform icon in btn.transform)
				if (icon.name == bunkerStatusIconPrefab.name + "(Clone)") Destroy(icon.gameObject); //the last refresh's status

			// The completed branch leaves interactable as it was; SetBunkerToRun still refuses
			// completed bunkers with the "cannot click" sound.
			if (cba.isLocked){
                btn.interactable = false;
				SetBunkerStatus(btn, "locked", scaleFactor);

				btn.image.color = lockedColor;
			}else if (cba.isCompleted){
				btn.image.color = completedColor;
				SetBunkerStatus(btn, "completed", scaleFactor);
            }else{
                btn.interactable = true;
                btn.image.color = Color.white;
            }
		}
	}

    private void SetBunkerStatus(Button btn, string status, float scaleFactor){

		RectTransform rect = Instantiate(bunkerStatusIconPrefab) as RectTransform;
		RectTransform btnRect = btn.GetComponent<RectTransform>();
		rect.SetParent(btnRect);
		rect.localPosition = new Vector2(0, 0);
		// Icon size is the button's sizeDelta times the canvas scale factor, so a 64x64 button at
		// scale 1.5 gets a 96x96 icon. A status other than "locked" or "completed" keeps the
		// prefab's sprite and colour.
		rect.sizeDelta = new Vector2(btnRect.sizeDelta.x * scaleFactor, btnRect.sizeDelta.y * scaleFactor);


		Image img = rect.GetComponent<Image>();

        if (status == "locked"){

			img.sprite = iconBunkerLocked;
			img.color = lockedIconColor;

		}else if (status == "completed"){

			img.sprite = iconBunkerCompleted;
			img.color = completedIconColor;

		}
	}

	private void UnlockAllBunkers(){

		for (int i = 0; i < corporateBunkers.Length; i++){

			CorpBunkerAttributes cba = corporateBunkers[i].GetComponent<CorpBunkerAttributes>();
			cba.isLocked = false;
		}
	}

	public void OnMouseOverBunker(RectTransform bunkerButton){

		CorpBunkerAttributes cba = bunkerButton.GetComponent<CorpBunkerAttributes>();

		// Only unlocked bunkers pop up, but the rollover sound and the info panel appear for every
		// bunker.
		if (!cba.isLocked){
			RectTransSizeFX stf = bunkerButton.GetComponent<RectTransSizeFX>();
			stf.PopUp();
		}

		audioCon.PlayOneShot2D(mapRollOverID);

		ActivateMapInfoPanel(bunkerButton);
	}

	public void OnMouseExitBunker(RectTransform bunkerButton){

		RectTransSizeFX stf = bunkerButton.GetComponent<RectTransSizeFX>();
		stf.PopDown();

		DeactivateMapInfoPanel();
	}

	private void ActivateMapInfoPanel(RectTransform bunkerButton){

		// Position infoPanel to bunkerButton
		PanelController pc = mapInfoPanel.GetComponent<PanelController>();
		pc.OnSelect(null);

		// The info panel sits 90 units above the button's anchored position.
		mapInfoPanel.anchoredPosition = new Vector2(bunkerButton.anchoredPosition.x, bunkerButton.anchoredPosition.y + 90f);

		// Set infoPanel color/text for locked/complete

		CorpBunkerAttributes cba = bunkerButton.GetComponent<CorpBunkerAttributes>();
		mapInfoPanelNameText.text = cba.bunkerName;

		if (cba.isLocked){
			mapInfoPanelDescriptionText.text = "Locked";
			mapInfoPanelDescriptionText.color = lockedIconColor;
		}else if (cba.isCompleted){
			mapInfoPanelDescriptionText.text = "Completed";
			mapInfoPanelDescriptionText.color = completedIconColor;
		}else{
			mapInfoPanelDescriptionText.text = "Click to Raid";
			mapInfoPanelDescriptionText.color = neutralTextColor;
		}

		// Set text and images
		for (int i = 0; i < cba.floors.Length; i++){

			if (cba.floors[i] == null){

				SetMapInfoBunkerImage(i+1, string.Empty);
				SetMapInfoPanelText(i+1, string.Empty);
			}else{

				SetMapInfoBunkerImage(i+1, cba.floors[i].name);
				SetMapInfoPanelText(i+1, cba.floors[i].name);
			}
		}

	}

	private void SetMapInfoPanelText(int index, string bunkerType){

		// Indices other than 2 to 6 fall through to the first floor's text.
		Text targetText = mapInfoPanelFloor1Text;

		if (index == 2){
			targetText = mapInfoPanelFloor2Text;
		}else if (index == 3){
			targetText = mapInfoPanelFloor3Text;
		}else if (index == 4){
			targetText = mapInfoPanelFloor4Text;
		}else if (index == 5){
			targetText = mapInfoPanelFloor5Text;
		}else if (index == 6){
			targetText = mapInfoPanelFloor6Text;
		}

		// Set text for bunker type
		if (bunkerType == "Level_Medical"){
			targetText.text = "Medical";

		}else if (bunkerType == "Level_Offices"){
			targetText.text = "Logistics";

		}else if (bunkerType == "Level_Research"){
			targetText.text = "R & D";

		}else if (bunkerType == "Level_Security"){
			targetText.text = "Security";

		}else if (bunkerType == string.Empty){
			targetText.text = string.Empty;
		}
	}

	private void SetMapInfoBunkerImage(int index, string bunkerType){

		Transform targetIcon = mapInfoBunkerImages.GetChild(index);
		Image targetIconImg = targetIcon.GetComponent<Image>();
		targetIconImg.enabled = true;

		// Set images for bunker type
		if (bunkerType == "Level_Medical"){
			targetIconImg.sprite = bunkerIconMedical;

		}else if (bunkerType == "Level_Offices"){
			targetIconImg.sprite = bunkerIconOffice;

		}else if (bunkerType == "Level_Research"){
			targetIconImg.sprite = bunkerIconResearch;

		}else if (bunkerType == "Level_Security"){
			targetIconImg.sprite = bunkerIconSecurity;

		}else if (bunkerType == string.Empty){
			targetIconImg.enabled = false;	
		}
	}

	private void DeactivateMapInfoPanel(){

		PanelController pc = mapInfoPanel.GetComponent<PanelController>();
		pc.OnDeselect();
	}

	public void SetBunkerToRun(Transform t){

        CorpBunkerAttributes cba = t.GetComponent<CorpBunkerAttributes>();

		// Completed and locked bunkers only play the denial sound, so the else branch always runs
		// for an unlocked, unfinished bunker.
		if (cba.isCompleted || cba.isLocked){

			audioCon.PlayOneShot2D(mapCannotClickID);

		}else if (!cba.isLocked){

			int currentSpawnIndex = 0;

			// Finds the bunker's save index by reference. If no entry matches, the index stays 0.
			for (int i = 0; i < corporateBunkers.Length; i++){

				if (corporateBunkers[i].transform == t){
					currentSpawnIndex = i;
				}
			}

			GameObject simGameControl = GameObject.Find("SimGameControl");
			SimSaveLoad ssl = simGameControl.GetComponent<SimSaveLoad>();
			ssl.SetBunkerToRun(t, currentSpawnIndex);

			// If there is only 1 runner active, skip Select Runner panel
			CharacterManager cm = simGameControl.GetComponent<CharacterManager>();
			GameObject guiControl = GameObject.Find("GUIControl");
			SimGUIControl sgc = guiControl.GetComponent<SimGUIControl>();

			PanelController selectRunnerPc;

			// With exactly one runner, the select step is skipped and the equip panel's controller
			// takes the child-panel role.
			if (cm.GetCurrentCharacterCount() == 1){
				
				sgc.BypassSelectRunnerPanelToEquipPanel();
				selectRunnerPc = equipPanel.GetComponent<PanelController>();
				audioCon.PlayOneShot2D(mapClickID);

			}else{
				sgc.ActivateSelectRunnerPanel();
				// GameObject.Find only returns active objects, so ActivateSelectRunnerPanel has to
				// run before this lookup.
				GameObject selectRunnerPanel = GameObject.Find("SelectRunnerPanel");
				selectRunnerPc = selectRunnerPanel.GetComponent<PanelController>();
				audioCon.PlayOneShot2D(mapClickID);
			}

			// Passes this map panel's transform to the opened panel's controller and marks that
			// controller active, then clears isActive so Escape here no longer closes the map.
			selectRunnerPc.SetChildPanel(transform);
			selectRunnerPc.SetIsActive(true);
			isActive = false;
		}
	}

	public void SetIsActive(bool b){

		isActive = b;
	}
}

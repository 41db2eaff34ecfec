/*
 * Drives the meta-store screen where merchants are unlocked with tech. Awake caches the inventory
 * on this object and SimSaveLoad on "GameControl". Start then hides the tutorial on later visits,
 * or records the first visit, shows the tech total and enables or disables each merchant button by
 * its saved lock state. StorePanelManager calls RefreshLockedMerchants again after a merchant
 * purchase. StartNewGame saves the next scene, resets preferences and loads "RecruitPunks" one
 * second later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GUIControlWastelandMerch : MonoBehaviour {

	public bool cheatsEnabled = false;
	public Text techInventoryText;
	/// <summary>
	/// Each button's GameObject name is the key used to look up its lock state in SimSaveLoad.
	/// </summary>
	public RectTransform[] merchantButtons;
	public RectTransform tutorialPanel;

	private MetaStoreInventory inventory;
	private SimSaveLoad saveLoad;


	void Awake() {
		inventory = GetComponent ("MetaStoreInventory") as MetaStoreInventory;
		GameObject gameControl = GameObject.Find ("GameControl");
		saveLoad = gameControl.GetComponent ("SimSaveLoad") as SimSaveLoad;
	}


	// Use this for initialization
	void Start () {
		// reset the tutorial panel if necessary
		if (saveLoad.GetHasBeenToMetaStore () == 1) {
			// On a return visit, deselecting the panel closes the tutorial; on the first visit it
			// stays open and the visit is saved.
			PanelController pc = tutorialPanel.GetComponent("PanelController") as PanelController;
			pc.OnDeselect();
		} else {
			saveLoad.SetHasBeenToMetaStore();
		}

		InitiateTechInventoryText ();
		RefreshLockedMerchants ();
	}
	
	// Update is called once per frame
	void Update () {
		// Debug only: pressing R resets saved meta-store items, but the buttons keep their look
		// until the next refresh.
		if (cheatsEnabled) {
			if (Input.GetKeyDown(KeyCode.R)) {
				GameObject gameControl = GameObject.Find("GameControl");
				SimSaveLoad saveLoad = gameControl.GetComponent ("SimSaveLoad") as SimSaveLoad;
				saveLoad.ResetMetaStoreItems();
			}
		}
	}

	public void RefreshLockedMerchants() {
		for (int i = 0; i < merchantButtons.Length; i++) {
			// A locked merchant gets both its image and its button disabled, so it is neither
			// visible nor clickable.
			if (saveLoad.GetItemLocked (merchantButtons [i].name) == true) {
				DeactivateMerchant (merchantButtons [i]);
			} else {
				ActivateMerchant( merchantButtons [i]);
			}
		}
	}

	void ActivateMerchant(RectTransform merchantRect) {
		Image merchantImage = merchantRect.GetComponent ("Image") as Image;
		merchantImage.enabled = true;
		Button merchantButton = merchantRect.GetComponent ("Button") as Button;
		merchantButton.interactable = true;
		merchantButton.enabled = true;
	}

	void DeactivateMerchant(RectTransform merchantRect) {
		Image merchantImage = merchantRect.GetComponent ("Image") as Image;
		merchantImage.enabled = false;
		Button merchantButton = merchantRect.GetComponent ("Button") as Button;
		merchantButton.interactable = false;
		merchantButton.enabled = false;
	}

	public void InitiateTechInventoryText () {
		int inventoryValue = inventory.techInventory;
		SetTechInventoryText(inventoryValue.ToString());
	}

	public void SetTechInventoryText (string s) {
		techInventoryText.text = s;
	}

	public bool GetCheatsEnabled() {
		return cheatsEnabled;
	}

	public void StartNewGame() {
		// This uses the SimSaveLoad and SaveGameManager on this object, not the cached GameControl
		// one.
		GetComponent<SimSaveLoad>().SetActiveScene ("RecruitPunks");
		GetComponent<SaveGameManager>().NewGamePrefs();
		StartCoroutine (StartNewGameProcess ());
	}

	IEnumerator StartNewGameProcess() {
		// A one-second delay lets the saves above finish and any feedback play before the scene
		// changes.
		yield return new WaitForSeconds (1f);
		Application.LoadLevel ("RecruitPunks");
	}

}

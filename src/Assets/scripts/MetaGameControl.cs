/*
 * Handles meta-store purchases and leaving the store. PurchaseItem reads the cost from whichever
 * attribute component the button's prefab carries. If the tech inventory covers it, the button is
 * marked bought, the GUI is refreshed, the cost is deducted, the unlock is saved and the purchase
 * sound plays; otherwise the cannot-buy sound plays. MetaGUIControl, SimSaveLoad and
 * MetaStoreInventory must sit on the same GameObject.
 */
using UnityEngine;

public class MetaGameControl : MonoBehaviour {

	public bool cheatsEnabled;

	private MetaGUIControl guiCon;
	private SimSaveLoad saveLoad;
	private MetaStoreInventory storeInventory;

	void Awake(){

		guiCon =gameObject.GetComponent<MetaGUIControl>();
		saveLoad = gameObject.GetComponent<SimSaveLoad>();
		storeInventory = gameObject.GetComponent<MetaStoreInventory>();
	}
	// Use this for initialization
	void Start () {

		saveLoad.LoadMetaStore();

	}
	
	// Update is called once per frame
	void Update () {
		// With cheats on, R resets the saved store items, reloads them and refreshes the active
		// panel.
		if(cheatsEnabled&&Input.GetKeyDown(KeyCode.R)){
			saveLoad.ResetMetaStoreItems();
			saveLoad.LoadMetaStore();
			guiCon.RefreshButtons();
		}
	}

	public void PurchaseItem(RectTransform button){
		
		StoreButton sb = button.GetComponent<StoreButton>();
		Transform prefab = sb.GetUnlockPrefab();

		bool hasMoney=false;
		int cost =0;

		// Weapon and armor prefabs set no cost and leave hasMoney false, so they always take the
		// cannot-buy branch.
		if(prefab.GetComponent<RoomAttributes>()){
			
			RoomAttributes ra = prefab.GetComponent<RoomAttributes>();

			if(ra.unlockCost<=storeInventory.techInventory){
				hasMoney =true;
				cost = ra.unlockCost;

				if(prefab.GetComponent<MetaModifiers>()){
					MetaModifiers mm = prefab.GetComponent<MetaModifiers>();
					// The population bonus is applied as soon as funds are confirmed, before the
					// purchase itself is committed below.
					if(mm.increasesStartingPopulationBy1){
						IncreaseBunkerStartingPopulation(1);
					}
				}
			}

		}
		else if(prefab.GetComponent<RoomUpgradeAttributes>()){

			RoomUpgradeAttributes rua = prefab.GetComponent<RoomUpgradeAttributes>();
			if(rua.unlockCost<=storeInventory.techInventory){
				hasMoney =true;
				cost = rua.unlockCost;
				if(prefab.GetComponent<MetaModifiers>()){
					MetaModifiers mm = prefab.GetComponent<MetaModifiers>();
					if(mm.increasesStartingPopulationBy1){
						IncreaseBunkerStartingPopulation(1);
					}
				}
			}
		}
		else if(prefab.GetComponent<CharacterStats>()){

			CharacterStats cs = prefab.GetComponent<CharacterStats>();
			if(cs.UnlockCost<=storeInventory.techInventory){
				hasMoney =true;
				cost = cs.UnlockCost;
			}
		}
		else if(prefab.GetComponent<WeaponAttributes>()){

		}
		else if(prefab.GetComponent<ArmorAttributes>()){

		}

		if(hasMoney){

			// The button is marked bought before the cost is deducted, and ChangeTechInventory
			// also saves the new total.
			PurchaseButton(button);
			storeInventory.ChangeTechInventory (-cost);
			saveLoad.UnlockMetaItem(prefab.gameObject);
			guiCon.PlayPurchaseSound();
		}
		else{
			CannotBuy();
		}
	
	}

	private void PurchaseButton(RectTransform button){		
		guiCon.PurchaseButton(button);
		guiCon.RefreshButtons();
	}

	private void CannotBuy(){
		guiCon.CannotBuyItem();
	}

	/// <summary>
	/// Stores RecruitPunks as the active scene, resets new-game prefs through SaveGameManager, then
	/// loads that scene.
	/// </summary>
	public void OnDoneButton(){
		SimSaveLoad thisSaveLoad = gameObject.GetComponent<SimSaveLoad>();
		thisSaveLoad.SetActiveScene ("RecruitPunks");
		SaveGameManager saveMan = gameObject.GetComponent<SaveGameManager>();
		saveMan.NewGamePrefs();
		Application.LoadLevel("RecruitPunks");
	}

	private void IncreaseBunkerStartingPopulation(int i){
		int x = saveLoad.GetBunkerStartingPopulation();
		saveLoad.SetBunkerStartingPopulation(x+i);
	}
}

/*
 * Holds the player's tech currency, loads it through SimSaveLoad in Awake, and mirrors each change
 * into GUIControlWastelandMerch's tech text.
 */
using UnityEngine;

public class MetaStoreInventory : MonoBehaviour {


	private GUIControlWastelandMerch guiCon;
	private SimSaveLoad saveLoad;

	public int techInventory{get; set;}

	// Use this for initialization
	void Awake () {

		guiCon = gameObject.GetComponent<GUIControlWastelandMerch>();
		saveLoad = gameObject.GetComponent<SimSaveLoad>();
		saveLoad.LoadTechInventory();

	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// With cheats on, H adds 1000 tech.
		if(Input.GetKeyDown(KeyCode.H)&&guiCon.GetCheatsEnabled()){
			ChangeTechInventory(1000);
		}

	}

	public void SetTechInventory(int i){
		techInventory = i;
		guiCon.SetTechInventoryText(i.ToString());
	}

	/// <summary>
	/// Unlike SetTechInventory, every change is saved at once; negative amounts spend.
	/// </summary>
	public void ChangeTechInventory(int i){
		techInventory +=i;

		guiCon.SetTechInventoryText(techInventory.ToString());

		saveLoad.SaveTechInvetory();
	}

	
}

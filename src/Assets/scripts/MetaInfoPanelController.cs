/*
 * Fills the store's info panel while the pointer is over a store button and clears it on exit.
 * OnMouseOverButton shows the name, description and price from the prefab's attribute component,
 * plus max health for characters. It colors the price red when the price exceeds the tech
 * inventory, and pops the button up. OnMouseExitButton blanks every field and pops the last
 * hovered button back down. An object named GUIControl must carry both MetaGUIControl and
 * MetaStoreInventory.
 */
using UnityEngine;
using UnityEngine.UI;

public class MetaInfoPanelController : MonoBehaviour {

	

	public Text nameText;
	public Text descriptionText;
	public Text priceText;
	public Image costIcon;

	public Text healthText;
	public Image healthIcon;

	public Image priceFrameBG;

	private RectTransform currentBtn;//We need this to be able to scale back down when we exit
	private MetaGUIControl guiCon;
	private MetaStoreInventory metaInventory;

	void Awake(){
		GameObject go= GameObject.Find("GUIControl");
		guiCon = go.GetComponent<MetaGUIControl>();
		metaInventory = go.GetComponent<MetaStoreInventory>();
	}

	// Use this for initialization
	void Start () {
		// Clears the panel at start; currentBtn is still null here, so no button is touched.
		OnMouseExitButton();

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnMouseOverButton(RectTransform btn){
		// Stored even when no details are shown, so the exit handler can still shrink this button.
		currentBtn = btn;
		StoreButton sb = btn.GetComponent<StoreButton>();
		Transform prefab = sb.GetUnlockPrefab();
		// A button with no prefab, or one not yet hoverable, shows no details but still pops up
		// and plays the rollover sound.
		if(prefab!=null&&sb.canBeMousedOver){

			string name = string.Empty;
			string description = string.Empty;
			int price=0;
			string health = string.Empty;

		
			
			if(prefab.GetComponent<RoomAttributes>()){
				
				RoomAttributes ra = prefab.GetComponent<RoomAttributes>();
				name =prefab.name;
				description =ra.metaDescription;
				price = ra.unlockCost;
			}
			else if(prefab.GetComponent<RoomUpgradeAttributes>()){

				RoomUpgradeAttributes rua = prefab.GetComponent<RoomUpgradeAttributes>();
				name= rua.UpgradeName;
				description = rua.metaUpgradeDescription;
				price = rua.unlockCost;
			}
			else if(prefab.GetComponent<CharacterStats>()){

				CharacterStats cs = prefab.GetComponent<CharacterStats>();
				name = cs.characterName;
				price = cs.UnlockCost;
				description= cs.metaDescription;
				health = cs.maxHealth.ToString();
				healthIcon.enabled=true;
			}
			else if(prefab.GetComponent<WeaponAttributes>()){
				
			}
			else if(prefab.GetComponent<ArmorAttributes>()){
				
			}

			nameText.text = name;
			descriptionText.text = description;
			ColorTextForCosts(price);
			priceText.text =price.ToString();
			healthText.text= health;
			costIcon.enabled = true;
			priceFrameBG.enabled=true;

		}

		if(btn.gameObject.GetComponent<RectTransSizeFX>()){
			RectTransSizeFX rtsFX = btn.gameObject.GetComponent<RectTransSizeFX>();
			rtsFX.PopUp();
			guiCon.PlayRollOverSound();
		}

	}
	
	public void OnMouseExitButton(){
		nameText.text = string.Empty;
		descriptionText.text = string.Empty;
		priceText.text = string.Empty;
		healthText.text= string.Empty;
		costIcon.enabled = false;
		healthIcon.enabled=false;
		priceFrameBG.enabled=false;

		if(currentBtn!=null){
		if(currentBtn.gameObject.GetComponent<RectTransSizeFX>()){
			RectTransSizeFX rtsFX = currentBtn.gameObject.GetComponent<RectTransSizeFX>();
			rtsFX.PopDown();
			}
		}
	}

	/// <summary>
	/// A cost equal to the inventory counts as affordable, matching PurchaseItem's check; for
	/// example, a cost of 100 with 100 tech shows white.
	/// </summary>
	private void ColorTextForCosts(int cost){
		if(cost>metaInventory.techInventory){
			priceText.color = Color.red;
		}
		else{
			priceText.color = Color.white;
		}
	}

}

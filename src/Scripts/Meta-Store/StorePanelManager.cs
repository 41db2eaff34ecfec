/*
 * Runs the shop panel for one merchant at a time. ActivateStorePanel stores the clicked merchant,
 * and PopulateStorePanel fills three slots with that merchant's still-locked items. Empty slots
 * show "Sold Out". Each button's MerchantButtonAttributes carries the shown item, so PurchaseItem
 * and the hover handlers read from it. A purchase spends tech, unlocks the item in SimSaveLoad,
 * then repopulates the slots. All quote and description text is typed out one letter at a time by
 * a coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class StorePanelManager : MonoBehaviour {

	public Text merchantNameText;
	public Text itemDescriptionText;
	public Text itemNameText;
	public Text item1LabelText;
	public Text item1PriceText;
	public Button item1Button;
	public Text item2LabelText;
	public Text item2PriceText;
	public Button item2Button;
	public Text item3LabelText;
	public Text item3PriceText;
	public Button item3Button;
	public Image merchantProfileImage;
	public Sprite soldOutSprite;

	// audio IDs
	public string cannotBuySoundID;
	/// <summary>
	/// These are IDs passed to AudioController.PlayOneShot2D for each UI event.
	/// </summary>
	public string buySoundID;
	public string clickSoundID;
	public string mouseOverSoundID;
	public string typeWriterSoundID;

	/// <summary>
	/// This is the merchant set by the last ActivateStorePanel; later repopulation and small talk
	/// read it.
	/// </summary>
	WastelandMerchantAttributes merchantAttribs;
	MetaStoreInventory inventory;
	SimSaveLoad saveLoad;
	AudioController audioCon;

	/// <summary>
	/// Seconds between typed letters; spaces get no pause.
	/// </summary>
	float letterPause = 0.03f;


	/// <summary>
	/// Objects named "GameControl" and "AudioControl" must exist in the scene, or these lookups
	/// fail.
	/// </summary>
	void Awake() {
		GameObject gameControl = GameObject.Find ("GameControl");
		saveLoad = gameControl.GetComponent ("SimSaveLoad") as SimSaveLoad;
		inventory = gameControl.GetComponent ("MetaStoreInventory") as MetaStoreInventory;
		GameObject audioObject = GameObject.Find ("AudioControl");
		audioCon = audioObject.GetComponent ("AudioController") as AudioController;
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void ActivateStorePanel(Transform merchantObject) {
		audioCon.PlayOneShot2D(clickSoundID);
		merchantAttribs = merchantObject.GetComponent ("WastelandMerchantAttributes") as WastelandMerchantAttributes;
		PopulateStorePanel ();
	}

	void PopulateStorePanel() {
		// Cursor j walks itemsForSale once across all three slots, so no item can fill two slots.
		int j = 0;

		for (int i = 0; i < 3; i++) {

			GameObject item = null;
			// Each slot takes the next entry that is locked, so not yet bought. Null entries count
			// as locked but leave item null, so they are skipped. With [A unlocked, B locked, C
			// locked], slot 1 gets B, slot 2 gets C, and slot 3 finds nothing and shows Sold Out.
			for(int k = 0; k < merchantAttribs.itemsForSale.Length; k++) {
				if(j >= merchantAttribs.itemsForSale.Length) {
					break;
				}
				if(GetItemLocked(merchantAttribs.itemsForSale[j])) {
					item = merchantAttribs.itemsForSale[j];
				}
				j++;
				if(item != null) {
					break;
				}
			}
			
			if(i == 0) {
				PopulateSlot(item, item1PriceText, item1Button, item1LabelText);
			} else if(i == 1) {
				PopulateSlot (item, item2PriceText, item2Button, item2LabelText);
			}else if(i == 2) {
				PopulateSlot (item, item3PriceText, item3Button, item3LabelText);
			}

		}

		merchantNameText.text = merchantAttribs.merchantName;
		merchantProfileImage.sprite = merchantAttribs.merchantSprite;
		// Stopping running coroutines first keeps an earlier typewriter from mixing its letters
		// into the new greeting.
		StopAllCoroutines ();
		StartCoroutine( StartQuoteText( GetMerchantQuote(merchantAttribs.greetings) ));
	}

	/// <summary>
	/// Returns true for a missing prefab, so a null entry is treated as not for sale by the
	/// caller's null check.
	/// </summary>
	bool GetItemLocked(GameObject itemPrefab) {
		bool locked = false;
		if (itemPrefab != null) {
			locked = saveLoad.GetItemLocked(itemPrefab.name);
		} else {
			locked = true;
		}
		return locked;
	}

	void PopulateSlot( GameObject itemPrefab, Text priceText, Button storeButton, Text labelText ) {

		// set variables
		Sprite picture = null;
		int price = 0;
		string name = string.Empty;
		string description = string.Empty;
		string label = string.Empty;

		// check to see that item prefab gets passed to this function
		if (itemPrefab == null) {
			// A null prefab means no locked item was left for this slot.
			picture = soldOutSprite;
			name = "Sold Out";
			description = "Bunker Punks is still in Early Access. More inventory is coming soon.";
			price = 0;
		} else if (itemPrefab.GetComponent ("RoomUpgradeAttributes") != null) {
			RoomUpgradeAttributes rua = itemPrefab.GetComponent("RoomUpgradeAttributes") as RoomUpgradeAttributes;
			picture = rua.upgradeIcon;
			price = rua.unlockCost;
			name = rua.UpgradeName;
			description = rua.GetMetaDescription();
			label = "Bunker";
		} else if (itemPrefab.GetComponent ("RoomAttributes") != null) {
			RoomAttributes ra = itemPrefab.GetComponent("RoomAttributes") as RoomAttributes;
			picture = ra.roomIcon.sprite;
			price = ra.unlockCost;
			name = ra.name;
			description = ra.metaDescription;
			label = "Bunker";
		} else if (itemPrefab.GetComponent ("CharacterStats") != null) {
			CharacterStats cs = itemPrefab.GetComponent("CharacterStats") as CharacterStats;
			picture = cs.GetPortrait();
			price = cs.UnlockCost;
			name = cs.CharacterName;
			description = cs.GetMetaDescription();
			label = "Punk";
		} else if (itemPrefab.GetComponent ("WastelandMerchantAttributes") != null) {
			WastelandMerchantAttributes wma = itemPrefab.GetComponent("WastelandMerchantAttributes") as WastelandMerchantAttributes;
			picture = wma.merchantSprite;
			price = wma.unlockCost;
			name = wma.merchantName;
			description = wma.merchantDescription;
			label = "Merchant";
		} else if (itemPrefab.GetComponent ("WeaponAttributes") != null) {
			WeaponAttributes wa = itemPrefab.GetComponent("WeaponAttributes") as WeaponAttributes;
			picture = wa.GetStoreImage();
			price = wa.unlockCost;
			name = wa.GetWeaponName();
			description = wa.GetWeaponDescription();
			label = "Weapon";
		} else if (itemPrefab.GetComponent ("ArmorAttributes") != null) {
			ArmorAttributes aa = itemPrefab.GetComponent("ArmorAttributes") as ArmorAttributes;
			picture = aa.GetStoreIcon();
			price = aa.unlockCost;
			name = aa.GetArmorName();
			description = aa.GetDescription();
			label = "Armor";
		}


		// set the button sprite
		Image buttonImage = storeButton.GetComponent ("Image") as Image;
		// A null picture leaves the button image empty.
		buttonImage.sprite = picture;

		// set the price text
		priceText.text = price.ToString(); 

		// clear out the description and name text fields
		itemDescriptionText.text = string.Empty;
		// Name and description are cleared; they are filled again only on mouse-over.
		itemNameText.text = string.Empty;

		// set the label text
		labelText.text = label;

		// turn the text red if you don't now have the tech needed
		if (price > inventory.techInventory) {
			// With price 50 and 30 tech, the price shows red; with 30 tech and price 30 it stays
			// white.
			priceText.color = Color.red;
		} else {
			priceText.color = Color.white;
		}

		// Pass the item description and price through the button so the tooltips can get at it.
		

		MerchantButtonAttributes mba = storeButton.GetComponent("MerchantButtonAttributes") as MerchantButtonAttributes;
		// The purchase and hover handlers read the item from here, not from the slot's index.
		mba.ItemName = name;
		mba.ItemDescription = description;
		mba.ItemLabel = label;
		mba.Price = price;
		mba.ItemPrefab = itemPrefab;
	}

	public void PurchaseItem(Transform t)  {
		MerchantButtonAttributes mba = t.GetComponent ("MerchantButtonAttributes") as MerchantButtonAttributes;
		// The price is worked out again from the prefab, in the same component order as
		// PopulateSlot, not taken from mba.Price.
		GameObject itemPrefab = mba.ItemPrefab;

		// set the variables

		int price = 0;
		
		// check to see that item prefab gets passed to this function
		if (itemPrefab == null) {
		} else if (itemPrefab.GetComponent ("RoomUpgradeAttributes") != null) {
			RoomUpgradeAttributes rua = itemPrefab.GetComponent("RoomUpgradeAttributes") as RoomUpgradeAttributes;
			price = rua.unlockCost;
		} else if (itemPrefab.GetComponent ("RoomAttributes") != null) {
			RoomAttributes ra = itemPrefab.GetComponent("RoomAttributes") as RoomAttributes;
			price = ra.unlockCost;
		} else if (itemPrefab.GetComponent ("CharacterStats") != null) {
			CharacterStats cs = itemPrefab.GetComponent("CharacterStats") as CharacterStats;
			price = cs.UnlockCost;
		} else if (itemPrefab.GetComponent ("WastelandMerchantAttributes") != null) {
			WastelandMerchantAttributes wma = itemPrefab.GetComponent("WastelandMerchantAttributes") as WastelandMerchantAttributes;
			price = wma.unlockCost;
		} else if (itemPrefab.GetComponent ("WeaponAttributes") != null) {
			WeaponAttributes wa = itemPrefab.GetComponent("WeaponAttributes") as WeaponAttributes;
			price = wa.unlockCost;
		} else if (itemPrefab.GetComponent ("ArmorAttributes") != null) {
			ArmorAttributes aa = itemPrefab.GetComponent("ArmorAttributes") as ArmorAttributes;
			price = aa.unlockCost;
		}

		// A Sold Out slot has a null prefab and price 0, so it falls through to the cannot-buy
		// sound.
		if (price <= inventory.techInventory && itemPrefab != null) {

			//update the inventory;
			inventory.ChangeTechInventory(-price);

			// update the save load so the item is unlocked
			saveLoad.UnlockMetaItem(itemPrefab);

			// play sound
			audioCon.PlayOneShot2D(buySoundID);

			// repopulate story panel
			PopulateStorePanel();

			// if the thing that was unlocked is a merchant, then refresh the locked merchants:
			if(itemPrefab.GetComponent("WastelandMerchantAttributes") != null) {
				// Unlocking a merchant must re-enable its button on the merchant screen, which is
				// handled by GUIControlWastelandMerch.
				GameObject gameControl = GameObject.Find("GameControl");
				GUIControlWastelandMerch guicon = gameControl.GetComponent("GUIControlWastelandMerch") as GUIControlWastelandMerch;
				guicon.RefreshLockedMerchants();
			} else if(itemPrefab.GetComponent("MetaModifiers") != null) {
				MetaModifiers mm = itemPrefab.GetComponent("MetaModifiers") as MetaModifiers;
				if(mm.increasesStartingPopulationBy1 == true) {
					IncreaseBunkerStartingPopulation(1);
				}
			}

		} else {
			// play cant purchase sound
			audioCon.PlayOneShot2D(cannotBuySoundID);
		}
	}

	/// <summary>
	/// Adds i to the saved starting population; each call raises it once.
	/// </summary>
	void IncreaseBunkerStartingPopulation(int i) {
		int currentStartingPopulation = saveLoad.GetBunkerStartingPopulation();
		saveLoad.SetBunkerStartingPopulation(currentStartingPopulation + i);
	}

	public void OnMouseOver(RectTransform btn) {
		audioCon.PlayOneShot2D(mouseOverSoundID);
		MerchantButtonAttributes mba = btn.GetComponent ("MerchantButtonAttributes") as MerchantButtonAttributes;
		// Hovering replaces whatever text is being typed with this item's description.
		StopAllCoroutines ();
		StartCoroutine (StartQuoteText (mba.ItemDescription));
		itemNameText.text = mba.ItemName;
	}

	public void OnMouseExit() {
		audioCon.PlayOneShot2D(mouseOverSoundID);
		StopAllCoroutines ();
		// Leaving a button types a random small-talk line from the current merchant.
		StartCoroutine (StartQuoteText (GetMerchantQuote(merchantAttribs.smallTalk)));
		itemNameText.text = string.Empty;
	}

	string GetMerchantQuote(string[] quotes) {
		// Random.Range with ints excludes the upper bound, so i is in 0..Length-1, and the array
		// needs at least one entry.
		int i = Random.Range (0, quotes.Length);
		return quotes [i];
	}

	IEnumerator StartQuoteText(string s) {
		// The text is cleared first, and each yielded letter is appended to it.
		itemDescriptionText.text = string.Empty;
		foreach(char letter in s.ToCharArray())
		{
			float pauseTime = letterPause;
			if(letter.ToString() == " ") {
				pauseTime = 0;
			}
			itemDescriptionText.text += letter;
			// The typing sound plays for every character, spaces included.
			audioCon.PlayOneShot2D(typeWriterSoundID);
			yield return new WaitForSeconds(pauseTime);
		}
	}
}

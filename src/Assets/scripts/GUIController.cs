/*
 * Takes plain values from other scripts and writes them straight into Text, Image and sprite
 * fields; it keeps no game state of its own. Every notification goes through AddEvent, which tells
 * each line already in the log about the new one before it parents a fresh EventText under the
 * log. Start hides the item-info and post-game popups, and later calls show them again.
 */
using UnityEngine;
using UnityEngine.UI;

// On "GUIControl" in the gameplay scene: the HUD. It writes what it is given into its Text and Image objects, and puts
// notifications in the event log as EventText lines.
public class GUIController : MonoBehaviour {

	public Text healthText;
	public Text maxHealthText;
	public Text armorText;
	public Text maxArmorText;
	public Text curAmmoText;
	public Text curAmmoMaxText;
	public Text altAmmoText;
	public Text altAmmoMaxText;
	public Text weaponNameText;
	public PackedSprite curWeaponIcon;
	public PackedSprite altWeaponIcon;
	public Image weaponIcon;
	public Text currBuffText;
	public Text altBuffText;
	public Text credsText;
	public Text techText;
	public Text comboCounterText;
	public Text pickupNameText;
	public Text pickupDescriptionText;
	public Text pickupSubText;
	public RectTransform itemInfoPopup;
	public Text currentItemText;
	public Text newItemText;
	public RectTransform postGamePopup;
	public RectTransform eventLog;
	public RectTransform eventTextPrefab;

	void Start () {
		// Both popups start hidden whatever the scene left them as.
		itemInfoPopup.gameObject.SetActive(false);
		postGamePopup.gameObject.SetActive(false);
	}

	//A new line in the event log; the lines before it move up
	private void AddEvent(string s, string type = "neutral") {
		// Each existing line hears about the new one before the new line exists, so the new line
		// never gets its own OnNewEvent.
		foreach (EventText previous in eventLog.GetComponentsInChildren<EventText>()) {
			previous.OnNewEvent();
		}
		RectTransform line = Instantiate(eventTextPrefab) as RectTransform;
		// Passing false keeps the prefab's local position and scale under the log, instead of its
		// world placement.
		line.SetParent(eventLog, false);
		line.GetComponent<EventText>().SetEventText(s, type);
	}

	public void UpdateHealth(int i) { healthText.text = i.ToString(); }
	public void UpdateMaxHealth(string s) { maxHealthText.text = s; }
	/// <summary>
	/// 5 gives "+5 Health" as neutral, -3 gives "-3 Health" as an alert, and 0 gives "0 Health" as
	/// neutral.
	/// </summary>
	public void SpawnHealthChangeText(int i) { AddEvent((i > 0 ? "+" : "") + i + " Health", i < 0 ? "alert" : "neutral"); }
	public void OnHealEvent(int i) { AddEvent("Combo heal +" + i); }
	/// <summary>
	/// These private updaters have no caller inside this class. SendMessage finds methods by name
	/// whatever their access, so renaming one breaks any message that names it.
	/// </summary>
	void UpdateArmor(string s) { armorText.text = s; }
	void UpdateMaxArmor(string s) { maxArmorText.text = s; }

	void UpdateCurAmmo(string s) { curAmmoText.text = s; }
	void UpdateCurAmmoMax(string s) { curAmmoMaxText.text = s; }
	void UpdateCurAmmoAnim(string s) { curWeaponIcon.PlayAnim(s); }
	void UpdateAltAmmo(string s) { altAmmoText.text = s; }
	void UpdateAltAmmoMax(string s) { altAmmoMaxText.text = s; }
	/// <summary>
	/// The alternate weapon icon is hidden while its animation name is "none", and shown for any
	/// other name.
	/// </summary>
	void UpdateAltAmmoAnim(string s) { altWeaponIcon.PlayAnim(s); altWeaponIcon.Hide(s == "none"); }
	void NoAmmo() { NoAmmoNotification(); }
	public void NoAmmoNotification() { AddEvent("Out of ammo", "alert"); }
	public void LowAmmoNotification() { AddEvent("Low ammo", "alert"); }
	//The weapon in hand is empty and the other is not
	public void ChangeWeaponNotification() { AddEvent("Out of ammo: switch weapons", "alert"); }

	public void UpdateCurrentWeapon(Transform weaponPrefab, int currAmmo) {
		WeaponAttributes weapon = weaponPrefab.GetComponent<WeaponAttributes>();
		weaponNameText.text = weapon.GetWeaponName();
		weaponIcon.sprite = weapon.GetIconImage();
		curAmmoText.text = currAmmo.ToString();
	}

	public void SetWeaponBuffValues(int currMod, int altMod) {
		// Both values get a plus sign and a percent sign, so 3 and 0 show as "+3%" and "+0%".
		currBuffText.text = "+" + currMod + "%";
		altBuffText.text = "+" + altMod + "%";
	}

	/// <summary>
	/// A combo of 1 or less clears the text; 4 shows "x4".
	/// </summary>
	public void UpdateComboCounterText(int i) { comboCounterText.text = i > 1 ? "x" + i : string.Empty; }
	public void SetCredsText(int i) { credsText.text = i.ToString(); }
	public void SetTechText(int i) { techText.text = i.ToString(); }

	void SetPickupName(string s) { pickupNameText.text = s; }
	public void SetPickupDescription(string s) { pickupDescriptionText.text = s; }
	void PickupDisplay(string s) { AddEvent(s); }
	public void PickupSubDisplay(string s) { pickupSubText.text = s; }

	//The item under the player's feet beside the one it would replace
	public void ActivateItemInfoPopup(Transform current, Transform candidatePrefab, int ammo) {
		itemInfoPopup.gameObject.SetActive(true);
		currentItemText.text = ItemName(current);
		// Ammo above zero is added in brackets, so 12 gives "Name (12)"; with 0 the name stands
		// alone.
		newItemText.text = ItemName(candidatePrefab) + (ammo > 0 ? " (" + ammo + ")" : string.Empty);
	}

	/// <summary>
	/// A missing item reads "Empty". A weapon gives its weapon name, and anything else is read as
	/// armour.
	/// </summary>
	private string ItemName(Transform item) {
		if (item == null) {
			return "Empty";
		}
		if (item.GetComponent<WeaponAttributes>()) {
			return item.GetComponent<WeaponAttributes>().GetWeaponName();
		}
		return item.GetComponent<ArmorAttributes>().GetArmorName();
	}

	public void DeactivateItemInfoPopup() { itemInfoPopup.gameObject.SetActive(false); }
	public void OnEnterInteractionRange() { AddEvent("Press E to use"); }
	public void UnlockExit() { AddEvent("The exit is unlocked"); }
	public void ElevatorLocked() { AddEvent("The elevator is locked", "alert"); }

	public void OnPostGamePopup() {
		postGamePopup.gameObject.SetActive(true);
		// Frees and shows the cursor so the popup's buttons can be clicked; PauseGame's Update
		// hides it again only on an unpause.
		Screen.lockCursor = false;
		Screen.showCursor = true;
	}
}

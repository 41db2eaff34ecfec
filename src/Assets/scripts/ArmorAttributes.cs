/*
 * Holds one armour piece's stats and its HUD and store icons. Other scripts read it through the
 * getters below or straight from the public fields.
 */
using UnityEngine;

// The armour counterpart of WeaponAttributes: on armour prefabs, worn on one body part.
public class ArmorAttributes : MonoBehaviour {

	public enum ArmorBodyPart
	{
		Head,
		Hand,
		Torso,
		Foot
	}
	public ArmorBodyPart armorBodyPart;

	public enum Perk
	{
		None,
		Speed,
		Handgun,
		Rifle,
		Shotgun,
		Explosive,
		Melee,
		CredsPickup,
		HealthPickup
	}

	public string armorName;
	public string description;
	public int unlockCost = 200;
	public bool isUnlockedOnNewGame = true;
	public int weight = 1;
	public float ballisticProtection;
	public Perk perk1;
	public float perk1Modifier;
	public Perk perk2;
	public float perk2Modifier;
	public Perk perk3;
	public float perk3Modifier;
	public Sprite hudIconImage; // icons
	public Sprite storeIcon; // icons

	/// <summary>
	/// Returns the enum member's name, such as "Torso". ArmorManager and EquipmentManager sort
	/// pieces by comparing against these exact strings, so renaming a member breaks that sorting.
	/// </summary>
	public string GetArmorBodyPart() {
		return armorBodyPart.ToString();
	}
	public string GetArmorName() {
		return armorName;
	}
	public string GetDescription() {
		return description;
	}
	public int GetWeight() {
		return weight;
	}
	public Sprite GetHUDIcon() {
		return hudIconImage;
	}
	public Sprite GetStoreIcon() {
		return storeIcon;
	}
}

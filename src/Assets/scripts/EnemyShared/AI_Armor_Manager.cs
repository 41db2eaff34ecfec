using UnityEngine;

// On enemies: how much of each kind of damage their armour stops, as a fraction (0: none, 1: all).
public class AI_Armor_Manager : MonoBehaviour {

	public float bulletProtection;
	public float explosiveProtection;
	public float meleeProtection;
	public float energyProtection;

	public float GetProtection(string damageType) {
		switch (damageType) {
		case "Handgun": case "Rifle": case "AutomaticRifle": case "Shotgun": case "Ballistic":
			return bulletProtection;
		case "Explosive": case "Explosion": case "Fire":
			return explosiveProtection;
		case "Melee":
			return meleeProtection;
		case "Beam": case "Electric":
			return energyProtection;
		}
		return 0;
	}
}

/*
 * Holds inspector data for one upgrade: display text, its category, and up to three attribute
 * changes.
 */
using UnityEngine;

public class Upgrade : MonoBehaviour {

	/// <summary>
	/// UpgradeManager sends each enum name as a message to the Player object; "_none" marks an
	/// unused slot.
	/// </summary>
	public enum AttributeChanged { _none, ChangeDamageModifierRifle, ChangeDamageModifierPistol, ChangeDamageModifierShotgun, ChangeDamageModifierExplosive, 
		ChangeMaxHealth, ChangeCurHealth, ChangeMaxArmor, ChangeCurArmor, ChangeSpeedModifier, MaxEverything }

	public enum UpgradeType { Upgrade = 0, Perk = 1, Mod = 2, Ability = 3 }

	public string uName;
	public string spriteName;
	public string description;
	public bool isOneShot;

	public UpgradeType upgradeType = UpgradeType.Upgrade;

	/// <summary>
	/// Each aC_n is paired with its changeN_effect value, which is sent as the message argument.
	/// </summary>
	public AttributeChanged aC_1;
	public float change1_effect;

	public AttributeChanged aC_2;
	public float change2_effect;

	public AttributeChanged aC_3;
	public float change3_effect;

	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Fills the upgrade menu's stat labels once on Start from values saved in PlayerPrefs. It shows
 * each weapon icon by loading the weapon prefab from Resources, instantiating it and playing its
 * WeaponAttributes animation name on the sprite.
 */
using UnityEngine;

public class UpgradeMenuPlayerStatsControl : MonoBehaviour {

	public SpriteText healthText;
	public SpriteText armorText;
	public SpriteText ammoCurrText;
	public SpriteText ammoAltText;
	public SpriteText buffSpeed;
	public SpriteText buffPistol;
	public SpriteText buffAssaultRifle;
	public SpriteText buffShotgun;
	public SpriteText buffRocketLauncher;
	public PackedSprite ammoCurrIcon;
	public PackedSprite ammoAltIcon;

	// Use this for initialization
	void Start () {
		SetStats();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void SetStats()
	{
		// Stored as floats and truncated for display, so 99.7 shows as 99; a missing key reads as
		// 0.
		int health = (int)PlayerPrefs.GetFloat("currentHealth");
		int maxHealth = (int)PlayerPrefs.GetFloat("maxHealth");
		healthText.Text = health + "/" + maxHealth;

		int arm = (int)PlayerPrefs.GetFloat("currentArmor");
		int maxArm = (int)PlayerPrefs.GetFloat("maxArmor");
		armorText.Text = arm + "/" + maxArm;

		// The current weapon must resolve to a prefab with WeaponAttributes under
		// Resources/Weapons; the alternate weapon below is skipped if none is found.
		GameObject tempWeapon = Resources.Load("Weapons/" + PlayerPrefs.GetString("currWeapon")) as GameObject;
		GameObject GO = Instantiate(tempWeapon, Vector3.zero , Quaternion.identity) as GameObject;
		WeaponAttributes WA = GO.GetComponent<WeaponAttributes>();

		ammoCurrIcon.PlayAnim(WA.animationName);

		tempWeapon = Resources.Load("Weapons/" + PlayerPrefs.GetString("altWeapon")) as GameObject;
		if (tempWeapon != null) {
		GO = Instantiate(tempWeapon, Vector3.zero , Quaternion.identity) as GameObject;
		WA = GO.GetComponent<WeaponAttributes>();

		ammoAltIcon.PlayAnim(WA.animationName);
		}

		int ammoCurr = (int)PlayerPrefs.GetFloat("ammoCurrent");
		ammoCurrText.Text = ammoCurr.ToString();
		int ammoAlt = (int)PlayerPrefs.GetFloat("ammoAlt");
		ammoAltText.Text = ammoAlt.ToString();

		// Modifiers keep their float form, for example " x 1.5".
		buffSpeed.Text = " x " + PlayerPrefs.GetFloat("SpeedModifier");
		buffPistol.Text = " x " + PlayerPrefs.GetFloat("DamageModifierPistol");
		buffAssaultRifle.Text = " x " + PlayerPrefs.GetFloat("DamageModifierAuto");
		buffShotgun.Text = " x " + PlayerPrefs.GetFloat("DamageModifierShotgun");
		buffRocketLauncher.Text = " x " + PlayerPrefs.GetFloat("DamageModifierRocket");
	}

}

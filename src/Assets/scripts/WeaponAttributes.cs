/*
 * Holds the settings for one weapon, edited on its prefab: fire mode, shot type, damage category,
 * damage and range figures, ammo counts, unlock and store data, sprites, effect prefabs, camera
 * shake, animation names and sound event names. It has no behaviour of its own, since Start and
 * Update are empty. Its getters return the fields unchanged, except GetDamageType, which turns the
 * enum into its name.
 */
using UnityEngine;

public class WeaponAttributes : MonoBehaviour {

	public enum ShotAction
	{
	  Single,
	  Automatic,
	  Burst
	}
	public ShotAction shotAction;
	public enum ShotType
	{
		Raycast,
		Projectile,
		Spread,
		Beam,
		Melee
	}
	public ShotType shotType;
	/// <summary>
	/// Reported as text through GetDamageType; the Ballistic name matches the default damage string
	/// of projectiles.
	/// </summary>
	public enum DamageType
	{
		Handgun,
		Rifle,
		AutomaticRifle,
		Shotgun,
		Explosive,
		Fire,
		Beam,
		Melee,
		Electric,
		Ballistic
	}
	public DamageType damageType;
	public string thisPrefabName;
	/// <summary>
	/// Default price of 200, used together with isUnlockedOnNewGame for store and unlock data.
	/// </summary>
	public int unlockCost = 200;
	public string wName;
	public string description;
	public bool isUnlockedOnNewGame = true;
	public int weight = 1;
	public int equipScreenRank;
	public Sprite hudIconImage; // icons
	public Sprite equipIconImage; // icons
	public Sprite storeIcon; // icons
	public Sprite reticleSprite;
	/// <summary>
	/// maxChargeDamage sits beside hasChargeAttack, and minDamage with minDamageRange pairs with
	/// maxDamageRange to describe damage over distance.
	/// </summary>
	public float damage = 1.0f;
	public float maxChargeDamage = 1.0f;
	public float knockBack = 0.5f;
	public float cooldown = 0.3f;
	// Shots
	public int shotCount=1;
	public float delayBeforeFire = 0.0f;
	public float meleeImpactDelay = 0.0f;
	public Vector3 shotSpawnPoint;
	public float maxRange = 1000f;
	public float maxDamageRange = 1000f;
	public Transform projectilePrefab;
	public bool hasChargeAttack;
	public float AoE = 0.0f;
	public float stun = 0.0f;
	/// <summary>
	/// currAmmo and maxAmmo are only exposed through the getters below; this class does not change
	/// them.
	/// </summary>
	public int currAmmo;
	public int maxAmmo;
	public int pickupAmmo;
	// Tracer
	public float tracerFrequency = 1.0f; // 0 - 1.0
	public float spread = 0f;
	public float minDamage =0f;
	public float minDamageRange = 0f;
	// Reference
	public Transform pickupPrefab;
	public Transform shotImpactFX;
	public Transform tracer;
	// Animations
	public float camShakeX;
	public float camShakeY = 1.0f; // keep under 15
	public float camShakeLength = 0.2f; // keep under 0.5f 
	public string animationName = "pistol";
	public string animationSpriteSheet = "weaponSprite1";
	public float timeBetweenLoop = 0.5f;
	public bool shootSoundLoops;
	// Audio
	public string shootSound = string.Empty;
	public string switchSound = string.Empty;
	public string outOfAmmoSound = string.Empty;
	/// <summary>
	/// These surface sound names follow the same wood, ceramic, thin steel, thick steel and meat
	/// split as the projectile's impact sounds.
	/// </summary>
	public string soundHitWood = string.Empty;
	public string soundHitCeramic = string.Empty;
	public string soundHitThinSteel = string.Empty;
	public string soundHitThickSteel = string.Empty;
	public string soundHitMeat = string.Empty;

	void Start () {
	}

	void Update () { 
	}
	
	public int GetCurrentAmmo() {
		return currAmmo;
	}
	
	public int GetMaxAmmo() {
		return maxAmmo;
	}
	
	public Sprite GetIconImage() {
		return hudIconImage;
	}
	
	public Sprite GetEquipIconImage() {
		return equipIconImage;
	}
	
	public Sprite GetStoreImage() {
		return storeIcon;
	}
	
	public string GetWeaponName() {
		return wName;
	}
	
	public string GetWeaponDescription() {
		return description;
	}
	
	public int GetWeight() {
		return weight;
	}
	
	public int GetEquipScreenRank() {
		return equipScreenRank;
	}
	
	public string GetDamageType() {
		// Returns the member name, so DamageType.AutomaticRifle gives "AutomaticRifle".
		return damageType.ToString();
	}
	
	public bool GetIsUnLockedOnNewGame() {
		return isUnlockedOnNewGame;
	}
}

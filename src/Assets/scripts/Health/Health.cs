/*
 * Holds the hit points of the player or an enemy, with the wiring chosen by tag. Hit applies
 * damage, spending Armor first when present. It then plays a hit sound, which for enemies depends
 * on the damage type set beforehand through SetDamageType. ChangeCurHealth clamps health to the
 * maximum and broadcasts OnDeath once health falls below 1. For the player, it also refreshes the
 * HUD and triggers voice emotes. Start does nothing, so Initialize must be called from outside; it
 * reads the cheat flag and pushes the first HUD values.
 */
using UnityEngine;

public class Health : MonoBehaviour {

#region Class Variables

	private GameObject GUIControl;
	private GUIController			guiCon;
	private PlayerAudioController	playerAudioControl;
	private Armor					armor;
	/// <summary>
	/// Read once in Initialize from GameControl; enables the h and Y debug keys for the player.
	/// </summary>
	private bool					cheatsActive;
	private AI_AudioController		audioControl;
	private CharacterVoiceController voiceCon;

	public float	maxHealth = 1.0f;
	public float	currentHealth = 1.0f;

	public string 	soundHit = string.Empty;
	public string 	soundHitBulletLarge = string.Empty;
	public string 	soundHitBulletSmall = string.Empty;
	public string 	soundHitMeleeLarge = string.Empty;
	public string 	soundHitMeleeSmall = string.Empty;
	public string 	soundHitExplosionLarge = string.Empty;
	public string	soundHitExplosionSmall = string.Empty;

	/// <summary>
	/// Cleared by OnDeath, which the broadcast in ChangeCurHealth delivers; after that, health no
	/// longer changes.
	/// </summary>
	private bool isAlive = true;
	private string	currentDamageType = string.Empty;

//pickups
	public int	pickupHealthModifier { get; set; }

#endregion Class Variables

void Awake(){
	// Player objects use GUIControl, PlayerAudioController and CharacterVoiceController, while
	// other objects use AI_AudioController for their hit sounds.
	if(tag == "Player"){
		GUIControl = GameObject.Find("GUIControl");
		guiCon = GUIControl.GetComponent<GUIController>();
		if(GUIControl == null){
			Debug.LogError("GUIControl cannot be found");
		}
		playerAudioControl = GetComponent<PlayerAudioController>();
		voiceCon = GetComponent<CharacterVoiceController>();
	} else {
		audioControl = gameObject.GetComponent<AI_AudioController>();
	}
	armor = gameObject.GetComponent<Armor>();
}

void Start () {
}

public void Initialize(){
	GameObject gameControl = GameObject.Find("GameControl");
	if(gameControl != null){
		CheatsActive cheatCon = gameControl.GetComponent<CheatsActive>();
		cheatsActive = cheatCon.GetCheatsActive();
	}
	UpdateGUI();
	if(tag == "Player"){
		voiceCon.CheckHealthOnInitialize((int)currentHealth, (int)maxHealth);
	}
}

void Update () {
	if(cheatsActive && tag == "Player"){
		if(Input.GetKeyDown("h")){
			MaxEverything(1.0f);
		}
		if(Input.GetKeyDown(KeyCode.Y)){
			currentHealth = 16.0f;
		}
	}
}

//receiving damage
public void Hit(float dam){
	bool takeDamage = true;
	if(tag == "Player"){
		PlayerCheatController playerCheatCon = gameObject.GetComponent<PlayerCheatController>();
		if(playerCheatCon.isGodMode){
			takeDamage = false;
		}
	} else {
		GameObject target = GameObject.FindGameObjectWithTag("Player");
		// Each hit on a non-player is reported to the player object through HitEnemy;
		// RequireReceiver logs an error if nothing there handles it.
		target.SendMessage("HitEnemy", SendMessageOptions.RequireReceiver);
	}

	if(takeDamage){
		float damageAfterArmor = 0.0f;
		if(armor != null && armor.currentArmor > 0.0f){
			// Armor absorbs damage first. With armor 10 and damage 15 the result is -5, so armor
			// drops by 10 and health by 5. With armor 20 and damage 15 the result is 5, so armor
			// drops by 15 and health is untouched.
			damageAfterArmor = armor.currentArmor - dam;
			armor.SendMessage("ChangeCurArmor", -Mathf.Min(dam, armor.currentArmor));
			if(damageAfterArmor < 0.0f){
				ChangeCurHealth(damageAfterArmor);
			}
			// Converts the result into the amount that got through (5 and 0 in the examples
			// above), which sets the emote.
			damageAfterArmor = Mathf.Max(-damageAfterArmor, 0.0f);
		} else {
			if(tag == "Player"){
				// Only the unarmored player path truncates damage to a whole number; for example,
				// 7.8 becomes 7.
				dam = (int)dam;
			}
			ChangeCurHealth(-dam);
			damageAfterArmor = dam;
		}
		//play damaged emote
		if(tag == "Player"){
		EmoteOnHit(damageAfterArmor);
		}
	}

	//set sound for hit
	string soundHit = this.soundHit;
	// Only objects tagged Enemy pick a sound by damage type; all others use soundHit as set.
	if(tag == "Enemy"){
		soundHit = SetSoundHit();
	}
	if(soundHit != string.Empty){
		if(tag == "Player"){
			playerAudioControl.PlayOneShot(soundHit);
		} else {
			audioControl.PlayOneShot(soundHit);
		}
	}
}

private void EmoteOnHit(float d){
	// The thresholds use health after the hit. With maxHealth 100, health under 10 plays the
	// low-health emote. Otherwise, damage under about 6.67 plays the low emote, under 12.5 the
	// medium one, and anything more the hard one.
	if(currentHealth < maxHealth/10.0f){
		voiceCon.HitLowHealthEmote();
	} else if(d < maxHealth/15.0f){
		voiceCon.HitLowEmote();
	} else if(d < maxHealth/8.0f){
		voiceCon.HitMediumEmote();
	} else {
		voiceCon.HitHardEmote();
	}
	voiceCon.OnUpdateHealth((int)currentHealth, (int)maxHealth);
}

private string SetSoundHit(){
	string soundHit = this.soundHit;
	AI_Armor_Manager armorManager = GetComponent<AI_Armor_Manager>();
	if(armorManager != null){
		float protection = armorManager.GetProtection(currentDamageType);
		if(currentDamageType == "Handgun" || currentDamageType == "Rifle" || currentDamageType == "AutomaticRifle" || currentDamageType == "Shotgun"){
			// Any positive protection selects the small variant and zero selects the large one. An
			// empty variant or negative protection keeps the default soundHit.
			if(protection > 0f && soundHitBulletSmall != string.Empty){
				soundHit = soundHitBulletSmall;
			} else if(protection == 0f && soundHitBulletLarge != string.Empty){
				soundHit = soundHitBulletLarge;
			}
		} else if(currentDamageType == "Explosion" || currentDamageType == "Explosive"){
			if(protection > 0f && soundHitExplosionSmall != string.Empty){
				soundHit = soundHitExplosionSmall;
			} else if(protection == 0f && soundHitExplosionLarge != string.Empty){
				soundHit = soundHitExplosionLarge;
			}
		} else if(currentDamageType == "Melee"){
			if(protection > 0f && soundHitMeleeSmall != string.Empty){
				soundHit = soundHitMeleeSmall;
			} else if(protection == 0f && soundHitMeleeLarge != string.Empty){
				soundHit = soundHitMeleeLarge;
			}
		}
	}
	return soundHit;
}

//gaining or losing health
public void ChangeCurHealth(float n){
	if(isAlive){
		currentHealth += n;
		if(currentHealth > maxHealth){
			currentHealth = maxHealth;
		}
		if(currentHealth < 1.0f){
			// The broadcast reaches this object's own OnDeath, which clears isAlive, so later
			// calls skip this block and OnDeath is sent only once.
			BroadcastMessage("OnDeath", SendMessageOptions.RequireReceiver);
			currentHealth = 0.0f;
		}
	}

	//update hud
	if(tag == "Player" && n != 0.0f){
		UpdateGUI();//update text display
		// No popup appears while health sits at the maximum, so a heal that fills the bar shows
		// none.
		if(isAlive && (currentHealth != maxHealth)){//pop up animation
			guiCon.SpawnHealthChangeText((int)n);
		}
		//player emotes
		if(n > 0.0f){
		//healing
			if(n > 5.0f && n < 9.0f){//mid healing
				voiceCon.HealMediumEmote();
			} else if(n >= 10.0f){//high healing
				voiceCon.HealHighEmote();
			}
		}//damage emote is handled in Hit function
	}
}

void OnDeath(){
	isAlive = false;
	if(tag == "Player"){
		voiceCon.DeathEmote();
	}
}

public void UpdateGUI(){
	if(tag == "Player"){
		int currentHealthInt = (int)currentHealth;//currentHealth is float
		int maxHealthInt = (int)maxHealth;//maxHealth is float
		guiCon.UpdateHealth(currentHealthInt);
		guiCon.UpdateMaxHealth(maxHealthInt.ToString());
	}
}

//max health getting or setting
public void SetMaxHealth (float f){
	maxHealth = f;
}

public float GetMaxHealth(){
	return maxHealth;
}

public void SetCurrentHealth(float f){
	currentHealth = f;
	if(currentHealth > maxHealth){
		currentHealth = maxHealth;
	}
}

private void ChangeMaxHealth(float f){
	maxHealth = maxHealth + f;
	// A zero change re-applies the clamp against the new maximum, and the death check.
	ChangeCurHealth(0);
}
//-----------------

private void MaxEverything(float f){
	currentHealth = maxHealth;
	UpdateGUI();
}

//damage
public void SetDamageType(string damageType){
	currentDamageType = damageType;
}

//public functions
public int GetCurrentHealth(){
	// Truncates, so 0.9 reports as 0.
	return (int)currentHealth;
}

public void ChangeHealthPickupModifier(int i){
	pickupHealthModifier = pickupHealthModifier + i;
}
//-----------------
}

using UnityEngine;

/*
 * On "GameControl": keeps the run in progress on PlayerPrefs, as SimSaveLoad.SetBunkerToRun and MapSaveLoad.SetBuildingToAttack
 * began it: the building, its floor count, the current floor (0-based) and that floor's level type.
 */
public class SaveGameManager : MonoBehaviour
{
	//A new game: the map is laid out anew, and the bunker scene starts a new bunker
	public void NewGamePrefs()
	{
		PlayerPrefs.SetInt("IsNewGameMap", 1);
		PlayerPrefs.SetInt("IsNewGame", 1);
		PlayerPrefs.SetInt("isCurrentlyRunning", 0);
		PlayerPrefs.Save();
	}

	//The floor is left through its exit: the next floor is the current one
	public void LevelComplete()
	{
		SetCurrentBuildingCurrentFloor(GetCurrentBuildingCurrentFloor() + 1);
	}

	//The last floor is cleared: the map (or the city map, whose buildings have a row) shows the building completed, and the run is over
	public void SetCurrentBuildingAsComplete()
	{
		int index = PlayerPrefs.GetInt("currentBuildingSpawnIndex");
		if (PlayerPrefs.HasKey("currentBuildingSpawnRow"))
		{
			PlayerPrefs.SetInt("StatusRow" + PlayerPrefs.GetInt("currentBuildingSpawnRow") + "Index" + index, 3);
		}
		else
		{
			PlayerPrefs.SetString("MapBunkersCompleted", PlayerPrefs.GetString("MapBunkersCompleted", ",") + index + ",");
		}
		PlayerPrefs.SetInt("isCurrentlyRunning", 0);
		PlayerPrefs.Save();
	}

	public int GetCurrentBuildingTotalFloors()
	{
		return PlayerPrefs.GetInt("currentBuildingTotalFloors");
	}

	public int GetCurrentBuildingCurrentFloor()
	{
		return PlayerPrefs.GetInt("currentBuildingCurrentFloor");
	}

	public void SetCurrentBuildingCurrentFloor(int i)
	{
		PlayerPrefs.SetInt("currentBuildingCurrentFloor", i);
		PlayerPrefs.Save();
	}

	//The LevelTypes prefab name of the current floor, such as "Level_Offices"; empty when no bunker was chosen
	public string GetCurrentBuildingCurrentFloorType()
	{
		return PlayerPrefs.GetString("currentBuildingFloorType" + GetCurrentBuildingCurrentFloor());
	}

	//Between floors the player keeps their health, armour, weapons, ammo and modifiers; the bunker gets the loot
	public void SavePrefs()
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		Health health = player.GetComponent<Health>();
		PlayerPrefs.SetFloat("currentHealth", health.currentHealth);
		PlayerPrefs.SetFloat("maxHealth", health.maxHealth);
		Armor armor = player.GetComponent<Armor>();
		if (armor != null)
		{
			PlayerPrefs.SetFloat("currentArmor", armor.currentArmor);
			PlayerPrefs.SetFloat("maxArmor", armor.maxArmor);
		}
		WeaponManager weapons = player.GetComponent<WeaponManager>();
		//by the prefab's name: a weapon a cheat gave is a copy
		PlayerPrefs.SetString("currWeapon", weapons.currWeaponPrefab.name.Replace("(Clone)", string.Empty));
		PlayerPrefs.SetFloat("ammoCurrent", weapons.GetCurrWeaponAmmo());
		PlayerPrefs.SetString("altWeapon", weapons.GetHasAltWeapon() ? weapons.altWeaponPrefab.name.Replace("(Clone)", string.Empty) : string.Empty);
		PlayerPrefs.SetFloat("ammoAlt", weapons.GetAltWeaponAmmo());
		PlayerPrefs.SetFloat("DamageModifierPistol", weapons.pistolDamageModifier);
		PlayerPrefs.SetFloat("DamageModifierAuto", weapons.rifleDamageModifier);
		PlayerPrefs.SetFloat("DamageModifierShotgun", weapons.shotgunDamageModifier);
		PlayerPrefs.SetFloat("DamageModifierRocket", weapons.explosiveDamageModifier);
		PlayerPrefs.SetFloat("SpeedModifier", player.GetComponent<FPSWalkerEnhanced>().GetSpeedModifier());
		//the floor's loot reaches the bunker
		PlayerInventory inventory = player.GetComponent<PlayerInventory>();
		PlayerPrefs.SetInt("Creds", PlayerPrefs.GetInt("Creds") + inventory.credsInventory);
		PlayerPrefs.SetInt("Tech", PlayerPrefs.GetInt("Tech") + inventory.techInventory);
		PlayerPrefs.Save();
	}

	//What was kept is put back on the player of the new floor; what was not kept stays as the player starts
	public void LoadPrefs()
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		Health health = player.GetComponent<Health>();
		if (PlayerPrefs.HasKey("maxHealth"))
		{
			health.SetMaxHealth(PlayerPrefs.GetFloat("maxHealth"));
			health.SetCurrentHealth(PlayerPrefs.GetFloat("currentHealth"));
		}
		Armor armor = player.GetComponent<Armor>();
		if (armor != null && PlayerPrefs.HasKey("maxArmor"))
		{
			armor.maxArmor = PlayerPrefs.GetFloat("maxArmor");
			armor.currentArmor = PlayerPrefs.GetFloat("currentArmor");
			//the HUD shows it
			armor.SendMessage("ChangeCurArmor", 0f, SendMessageOptions.RequireReceiver);
		}
		WeaponManager weapons = player.GetComponent<WeaponManager>();
		if (PlayerPrefs.HasKey("currWeapon"))
		{
			weapons.SetCurrWeapon(PlayerPrefs.GetString("currWeapon"));
			weapons.SetAltWeapon(PlayerPrefs.GetString("altWeapon"));
		}
		if (PlayerPrefs.HasKey("ammoCurrent"))
		{
			weapons.SetCurrAmmo((int)PlayerPrefs.GetFloat("ammoCurrent"));
			weapons.SetAltAmmo((int)PlayerPrefs.GetFloat("ammoAlt"));
		}
		weapons.SetDamageModifierPistol(PlayerPrefs.GetFloat("DamageModifierPistol"));
		weapons.SetDamageModifierRifle(PlayerPrefs.GetFloat("DamageModifierAuto"));
		weapons.SetDamageModifierShotgun(PlayerPrefs.GetFloat("DamageModifierShotgun"));
		weapons.SetDamageModifierExplosive(PlayerPrefs.GetFloat("DamageModifierRocket"));
		player.GetComponent<FPSWalkerEnhanced>().ChangeSpeedModifier(PlayerPrefs.GetFloat("SpeedModifier"));
		player.GetComponent<ComboManager>().SetHealOnComboMultiplier(PlayerPrefs.GetInt("ComboKillHeal"));
	}
}

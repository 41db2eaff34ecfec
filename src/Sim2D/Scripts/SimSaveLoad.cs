/*
 * Every value lives in PlayerPrefs under fixed keys that other scripts, such as SaveGameManager
 * and ArmorManager, also read. Awake and Start do bunker work only when a RoomManager shares the
 * object. Awake wipes the last game's map and punks when IsNewGame is set or missing. Start then
 * either generates a fresh bunker and clears that flag, or restores the saved tiles through
 * LoadGame, and then counts the rooms on offer. SaveGame and LoadGame match tiles by index, so the
 * order of roomManager.rooms must stay the same between saves. Lists are stored as strings joined
 * with |, except the completed-bunker list, which uses commas.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * Keeps the game between scenes and starts, on PlayerPrefs: the bunker (the room on each tile, its upgrades and their tiers,
 * creds and tech), the world map's completed bunkers, the bunker chosen for the run with its floors, and what the meta store
 * has unlocked. In the bunker scene it lays out a new game's bunker, or puts back the saved one.
 */
public class SimSaveLoad : MonoBehaviour
{
	/// <summary>
	/// This is null in scenes without a RoomManager, such as the store and merchants screens built
	/// in MetaScenes. Awake and Start check it before any bunker work.
	/// </summary>
	private RoomManager roomManager;
	private BunkerAttributes bunkerAttributes;

	private void Awake()
	{
		roomManager = GetComponent<RoomManager>();
		bunkerAttributes = GetComponent<BunkerAttributes>();

		//a new game gets a seed of its own for the map, and the last game's map is forgotten
		if (roomManager != null && PlayerPrefs.GetInt("IsNewGame", 1) == 1)
		{
			PlayerPrefs.SetInt("GameSeed", Random.Range(1, 999999));
			PlayerPrefs.SetInt("TotalGamesPlayed", GetTotalGamesPlayed() + 1);
			PlayerPrefs.DeleteKey("MapBunkersCompleted");
			PlayerPrefs.DeleteKey("Roster");
			PlayerPrefs.DeleteKey("DeadPunks");
			PlayerPrefs.DeleteKey("Loadout");
		}
	}

	void Start()
	{
		// Scenes without a RoomManager use only the getters and setters below.
		if (roomManager == null)
		{
			return;
		}
		// Tech is pushed into the bunker only when the key exists; otherwise BunkerAttributes
		// keeps its own value.
		if (PlayerPrefs.HasKey("Tech"))
		{
			bunkerAttributes.SetTech(PlayerPrefs.GetInt("Tech"));
		}
		// Awake does not clear IsNewGame, so Awake and Start agree within the same load. Clearing
		// it here makes the next load of the bunker scene take LoadGame.
		if (PlayerPrefs.GetInt("IsNewGame", 1) == 1)
		{
			PlayerPrefs.SetInt("IsNewGame", 0);
			bunkerAttributes.SetStartingPopulation(GetBunkerStartingPopulation());
			roomManager.GenerateStartingBunker();
		}
		else
		{
			LoadGame();
		}
		//the new game's rooms and one empty tile show, and one more for each upgrade that adds a room
		int availableRooms = roomManager.numNewGameRooms;
		foreach (string upgrade in roomManager.GetUpgradesBuilt())
		{
			Object upgradePrefab = FindMetaItem(upgrade);
			if (upgradePrefab != null && ((Transform)upgradePrefab).GetComponent<RoomUpgradeAttributes>().increaseBunkerRooms)
			{
				availableRooms++;
			}
		}
		roomManager.SetNumAvailableRooms(availableRooms);
		roomManager.RemoveUnavailableRooms();
	}

	private void LoadGame()
	{
		// GUIControl is found by name. LoadGame is reached only from Start, so the bunker scene
		// must have that object with a SimGUIControl.
		SimGUIControl guiCon = GameObject.Find("GUIControl").GetComponent<SimGUIControl>();
		for (int i = 0; i < roomManager.rooms.Length; i++)
		{
			RoomAttributes tile = roomManager.rooms[i].GetComponent<RoomAttributes>();
			// An empty or missing key leaves the tile as it stands, but its tier text is still
			// refreshed below.
			string roomName = PlayerPrefs.GetString("Room" + i);
			if (roomName != string.Empty)
			{
				tile.SetCurrentRoom(((GameObject)Resources.Load("Sim/RoomTypes/" + roomName)).transform);
				// Tiers are restored before the upgrade slots. Each slot is then filled by
				// matching the saved name against the tile's upgrades list; a name that no entry
				// has leaves that slot unset.
				tile.SetUpgrade1Tier(PlayerPrefs.GetInt("Room" + i + "Upgrade1Tier"));
				tile.SetUpgrade2Tier(PlayerPrefs.GetInt("Room" + i + "Upgrade2Tier"));
				tile.SetUpgrade3Tier(PlayerPrefs.GetInt("Room" + i + "Upgrade3Tier"));
				foreach (Transform upgrade in tile.upgrades)
				{
					if (upgrade.name == PlayerPrefs.GetString("Room" + i + "Upgrade1")) tile.SetUpgrade1(upgrade);
					if (upgrade.name == PlayerPrefs.GetString("Room" + i + "Upgrade2")) tile.SetUpgrade2(upgrade);
					if (upgrade.name == PlayerPrefs.GetString("Room" + i + "Upgrade3")) tile.SetUpgrade3(upgrade);
				}
			}
			guiCon.UpdateRoomTierText(roomManager.rooms[i]);
		}
		bunkerAttributes.SetCreds(PlayerPrefs.GetInt("Creds"));
		RecruitmentManager recruitment = GetComponent<RecruitmentManager>();
		// Without a saved value, the recruitment odds start at the manager's
		// startingRecruitmentOdds.
		recruitment.SetRecruitmentOdds(PlayerPrefs.GetFloat("RecruitmentOdds", recruitment.startingRecruitmentOdds));
	}

	/// <summary>
	/// Needs RoomManager, BunkerAttributes, CharacterManager, RecruitmentManager and
	/// EquipmentManager on the same object, since each one is read here without a null check.
	/// </summary>
	public void SaveGame()
	{
		// Every tile is written, empty ones as empty strings along with their tiers, so each save
		// overwrites every index and no room from an older save lingers.
		for (int i = 0; i < roomManager.rooms.Length; i++)
		{
			RoomAttributes tile = roomManager.rooms[i].GetComponent<RoomAttributes>();
			PlayerPrefs.SetString("Room" + i, tile.GetRoom() != null ? tile.GetRoom().name : string.Empty);
			PlayerPrefs.SetString("Room" + i + "Upgrade1", tile.GetUpgrade1() != null ? tile.GetUpgrade1().name : string.Empty);
			PlayerPrefs.SetString("Room" + i + "Upgrade2", tile.GetUpgrade2() != null ? tile.GetUpgrade2().name : string.Empty);
			PlayerPrefs.SetString("Room" + i + "Upgrade3", tile.GetUpgrade3() != null ? tile.GetUpgrade3().name : string.Empty);
			PlayerPrefs.SetInt("Room" + i + "Upgrade1Tier", tile.GetUpgrade1Tier());
			PlayerPrefs.SetInt("Room" + i + "Upgrade2Tier", tile.GetUpgrade2Tier());
			PlayerPrefs.SetInt("Room" + i + "Upgrade3Tier", tile.GetUpgrade3Tier());
		}
		PlayerPrefs.SetInt("Creds", bunkerAttributes.GetCreds());
		PlayerPrefs.SetInt("Tech", bunkerAttributes.GetTech());
		CharacterManager characterManager = GetComponent<CharacterManager>();
		// CharacterManager.LoadPunks splits these on | and drops empty names and names with no
		// prefab under Characters, so an empty roster loads back as an empty list.
		PlayerPrefs.SetString("Roster", string.Join("|", characterManager.GetCharacters().ConvertAll(c => c.name).ToArray()));
		PlayerPrefs.SetString("DeadPunks", string.Join("|", characterManager.GetDeadCharacters().ConvertAll(c => c.name).ToArray()));
		PlayerPrefs.SetFloat("RecruitmentOdds", GetComponent<RecruitmentManager>().GetRecruitmentOdds());
		//the runner's loadout, in EquipmentManager's order
		EquipmentManager e = GetComponent<EquipmentManager>();
		// Empty slots become empty strings and keep their place. With only a torso piece T and
		// weapon W equipped, the stored string is ||T||W|.
		Transform[] loadout = { e.GetCurrentHeadArmor(), e.GetCurrentHandArmor(), e.GetCurrentTorsoArmor(), e.GetCurrentFootArmor(), e.GetCurrentWeaponA(), e.GetCurrentWeaponB() };
		PlayerPrefs.SetString("Loadout", string.Join("|", System.Array.ConvertAll(loadout, ItemName)));
		PlayerPrefs.Save();
	}

	//The run takes the runner's equipment with it
	public void StartNewRun()
	{
		// SaveGame runs first, so the bunker and roster are stored before the run takes the runner
		// away.
		SaveGame();
		EquipmentManager equipment = GetComponent<EquipmentManager>();
		// These are the keys that SaveGameManager.LoadPrefs and ArmorManager.Start read on the
		// first floor. An empty name makes ArmorManager.LoadArmor keep the piece it already has.
		PlayerPrefs.SetString("currWeapon", ItemName(equipment.GetCurrentWeaponA()));
		PlayerPrefs.SetString("altWeapon", ItemName(equipment.GetCurrentWeaponB()));
		PlayerPrefs.SetString("headArmor", ItemName(equipment.GetCurrentHeadArmor()));
		PlayerPrefs.SetString("handArmor", ItemName(equipment.GetCurrentHandArmor()));
		PlayerPrefs.SetString("torsoArmor", ItemName(equipment.GetCurrentTorsoArmor()));
		PlayerPrefs.SetString("footArmor", ItemName(equipment.GetCurrentFootArmor()));
		//and the runner's health and bonuses, with the bunker's; the ammo is the weapons' own
		CharacterStats runner = ((GameObject)Resources.Load("Characters/" + GetCurrentRunnerName())).GetComponent<CharacterStats>();
		// The runner prefab is loaded by the name that SaveCurrentRunner stored, so that call must
		// come first. UpdateModifiers runs before any of its getters is read.
		SimModifierCollector modifiers = GetComponent<SimModifierCollector>();
		modifiers.UpdateModifiers();
		// Health starts full: both values are the runner's MaxHealth plus the bunker's bonus.
		PlayerPrefs.SetFloat("maxHealth", runner.MaxHealth + modifiers.GetMaxHealthModifier());
		PlayerPrefs.SetFloat("currentHealth", runner.MaxHealth + modifiers.GetMaxHealthModifier());
		// Damage modifiers are percentages around 100. For example, a runner bonus of 10 and a
		// bunker bonus of 5 give 115.
		PlayerPrefs.SetFloat("DamageModifierPistol", 100 + runner.PistolModifier + modifiers.GetPistolModifier());
		PlayerPrefs.SetFloat("DamageModifierAuto", 100 + runner.RifleModifier + modifiers.GetRifleModifier());
		PlayerPrefs.SetFloat("DamageModifierShotgun", 100 + runner.ShotgunModifier + modifiers.GetShotgunModifier());
		PlayerPrefs.SetFloat("DamageModifierRocket", 100 + runner.ExplosiveModifier + modifiers.GetExplosiveModifier());
		// The speed bonus is scaled by 0.01, so 20 is stored as 0.2.
		PlayerPrefs.SetFloat("SpeedModifier", modifiers.GetSpeedModifier() * 0.01f);
		PlayerPrefs.SetInt("ComboKillHeal", modifiers.GetComboKillHealMultiplier());
		// With these keys gone, LoadPrefs finds no ammoCurrent or maxArmor and skips restoring
		// ammo and armour on the first floor.
		PlayerPrefs.DeleteKey("ammoCurrent");
		PlayerPrefs.DeleteKey("ammoAlt");
		PlayerPrefs.DeleteKey("currentArmor");
		PlayerPrefs.DeleteKey("maxArmor");
		// CharacterManager reads both flags back when the bunker scene starts. isCurrentlyRunning
		// stays 1 unless SaveGameManager.SetCurrentBuildingAsComplete resets it. A 1 there means
		// the runner died, and a 0 means a completed building, which is processed as a turn.
		PlayerPrefs.SetInt("isCurrentlyRunning", 1);
		PlayerPrefs.SetInt("hasStartedNewRun", 1);
		PlayerPrefs.Save();
	}

	private string ItemName(Transform item)
	{
		return item != null ? item.name : string.Empty;
	}

	public int GetGameSeed()
	{
		return PlayerPrefs.GetInt("GameSeed");
	}

	public int GetTotalGamesPlayed()
	{
		return PlayerPrefs.GetInt("TotalGamesPlayed");
	}

	public int GetHasSeenBunker()
	{
		return PlayerPrefs.GetInt("HasSeenBunker");
	}

	public void PlayerHasSeenBunker()
	{
		PlayerPrefs.SetInt("HasSeenBunker", 1);
		PlayerPrefs.Save();
	}

	public int GetHasBeenToMetaStore()
	{
		return PlayerPrefs.GetInt("HasBeenToMetaStore");
	}

	public void SetHasBeenToMetaStore()
	{
		PlayerPrefs.SetInt("HasBeenToMetaStore", 1);
		PlayerPrefs.Save();
	}

	public void SetActiveScene(string sceneName)
	{
		PlayerPrefs.SetString("ActiveScene", sceneName);
		PlayerPrefs.Save();
	}

	public void SaveCurrentRunner(string runnerName)
	{
		PlayerPrefs.SetString("CurrentRunner", runnerName);
		PlayerPrefs.Save();
	}

	public string GetCurrentRunnerName()
	{
		return PlayerPrefs.GetString("CurrentRunner");
	}

	public string GetCurrentWeapon()
	{
		return PlayerPrefs.GetString("currWeapon");
	}

	public string GetAltWeapon()
	{
		return PlayerPrefs.GetString("altWeapon");
	}

	public string GetHeadArmor()
	{
		return PlayerPrefs.GetString("headArmor");
	}

	public string GetHandArmor()
	{
		return PlayerPrefs.GetString("handArmor");
	}

	public string GetTorsoArmor()
	{
		return PlayerPrefs.GetString("torsoArmor");
	}

	public string GetFootArmor()
	{
		return PlayerPrefs.GetString("footArmor");
	}

	//The bunker chosen on the map: its floors' level types and seeds, and its difficulty
	public void SetBunkerToRun(Transform bunker, int index)
	{
		CorpBunkerAttributes cba = bunker.GetComponent<CorpBunkerAttributes>();
		// Deleting currentBuildingSpawnRow sends SaveGameManager.SetCurrentBuildingAsComplete to
		// its MapBunkersCompleted branch with this index.
		PlayerPrefs.SetInt("currentBuildingSpawnIndex", index);
		PlayerPrefs.DeleteKey("currentBuildingSpawnRow");
		// Floors are indexed from 0 to floors.Length - 1, and the current floor is reset to 0.
		// levelSeeds is read with the same index, so it needs at least as many entries as floors.
		PlayerPrefs.SetInt("currentBuildingTotalFloors", cba.floors.Length);
		PlayerPrefs.SetInt("currentBuildingCurrentFloor", 0);
		for (int i = 0; i < cba.floors.Length; i++)
		{
			PlayerPrefs.SetString("currentBuildingFloorType" + i, cba.floors[i].name);
			PlayerPrefs.SetInt("currentBuildingFloorSeed" + i, cba.levelSeeds[i]);
		}
		PlayerPrefs.SetInt("CurrentDifficultyLevel", cba.baseDifficultyLevel);
		PlayerPrefs.Save();
	}

	public int GetCurrentFloorSeed()
	{
		// Returns the seed of whichever floor SaveGameManager.LevelComplete has advanced to.
		return PlayerPrefs.GetInt("currentBuildingFloorSeed" + PlayerPrefs.GetInt("currentBuildingCurrentFloor"));
	}

	public int GetCurrentDifficultyLevel()
	{
		return PlayerPrefs.GetInt("CurrentDifficultyLevel");
	}

	//A bunker completed on a run is unlocked; the others stay as the map laid them out
	public bool GetMapBunkerIsLocked(int i)
	{
		MapPanelController map = FindObjectOfType<MapPanelController>();
		// A completed bunker is never locked; otherwise the map's prefab decides. This needs a
		// MapPanelController in the scene and i within corporateBunkers.
		return !GetMapBunkerIsCompleted(i) && map.corporateBunkers[i].GetComponent<CorpBunkerAttributes>().isLocked;
	}

	public bool GetMapBunkerIsCompleted(int i)
	{
		// The list is kept as ,3,5, because SaveGameManager starts it with a comma. Searching for
		// ,5, finds 5, while ,1, does not match inside ,13,. A missing key reads as empty, so no
		// bunker counts as completed.
		return PlayerPrefs.GetString("MapBunkersCompleted").Contains("," + i + ",");
	}

	public int GetBunkerStartingPopulation()
	{
		//3 punks, as BunkerAttributes starts a bunker with
		return PlayerPrefs.GetInt("BunkerStartingPopulation", 3);
	}

	public void SetBunkerStartingPopulation(int i)
	{
		PlayerPrefs.SetInt("BunkerStartingPopulation", i);
		PlayerPrefs.Save();
	}

	public void LoadTechInventory()
	{
		// Uses the same Tech key as Start, SaveGame and SaveGameManager.SavePrefs, so the store
		// sees the bunker's tech.
		GetComponent<MetaStoreInventory>().SetTechInventory(PlayerPrefs.GetInt("Tech"));
	}

	public void SaveTechInvetory()
	{
		PlayerPrefs.SetInt("Tech", GetComponent<MetaStoreInventory>().techInventory);
		PlayerPrefs.Save();
	}

	//Meta store: an item is unlocked when it was bought, or when its prefab says it is unlocked on a new game
	public bool GetItemLocked(string itemName)
	{
		// A bought item is always unlocked, and an unknown name is locked. Otherwise the first
		// component check below that matches decides, and a prefab with none of those components
		// is locked.
		if (GetItemPurchased(itemName))
		{
			return false;
		}
		Transform item = FindMetaItem(itemName) as Transform;
		if (item == null)
		{
			return true;
		}
		if (item.GetComponent<RoomAttributes>()) return !item.GetComponent<RoomAttributes>().unlockedOnNewGame;
		if (item.GetComponent<RoomUpgradeAttributes>()) return !item.GetComponent<RoomUpgradeAttributes>().unlockedOnNewGame;
		if (item.GetComponent<CharacterStats>()) return !item.GetComponent<CharacterStats>().unlockedOnNewGame;
		if (item.GetComponent<WastelandMerchantAttributes>()) return !item.GetComponent<WastelandMerchantAttributes>().unlockedOnNewGame;
		if (item.GetComponent<WeaponAttributes>()) return !item.GetComponent<WeaponAttributes>().GetIsUnLockedOnNewGame();
		if (item.GetComponent<ArmorAttributes>()) return !item.GetComponent<ArmorAttributes>().isUnlockedOnNewGame;
		return true;
	}

	public bool GetRoomTypeLocked(string roomTypeName)
	{
		return GetItemLocked(roomTypeName);
	}

	public bool GetRoomUpgradeLocked(string upgradeName)
	{
		return GetItemLocked(upgradeName);
	}

	private bool GetItemPurchased(string itemName)
	{
		// Names are stored between | marks, so one name cannot match inside another.
		return PlayerPrefs.GetString("UnlockedMetaItems").Contains("|" + itemName + "|");
	}

	private Object FindMetaItem(string itemName)
	{
		// Searches every Transform in any Resources folder and returns the first whose name
		// matches. When two share a name, Resources.LoadAll's order decides which comes first.
		foreach (Object item in Resources.LoadAll("", typeof(Transform)))
		{
			if (item.name == itemName)
			{
				return item;
			}
		}
		return null;
	}

	public void UnlockMetaItem(GameObject itemPrefab)
	{
		if (!GetItemPurchased(itemPrefab.name))
		{
			// Appending and then collapsing || keeps one mark between names. An empty list plus A
			// gives |A|; adding B gives |A||B|, which collapses to |A|B|. Buying an item already
			// listed changes nothing.
			PlayerPrefs.SetString("UnlockedMetaItems", (PlayerPrefs.GetString("UnlockedMetaItems") + "|" + itemPrefab.name + "|").Replace("||", "|"));
		}
		PlayerPrefs.Save();
	}

	public void ResetMetaStoreItems()
	{
		// Clears purchases and the unlock-everything flag. Items unlocked on a new game stay
		// unlocked, since GetItemLocked reads that from the prefabs.
		PlayerPrefs.DeleteKey("UnlockedMetaItems");
		PlayerPrefs.DeleteKey("EverythingIsUnlocked");
		PlayerPrefs.Save();
	}

	public void SetEverythingIsUnlocked(bool b)
	{
		PlayerPrefs.SetInt("EverythingIsUnlocked", b ? 1 : 0);
		PlayerPrefs.Save();
	}

	//Hands each store item, with whether it was bought, to the old tech-tree store
	public void LoadMetaStore()
	{
		// MetaGUIControl must share this object, as it does on GUIControl in the store scene built
		// by MetaScenes. Each room type is sent before its upgrades, all under "bunker", and then
		// every punk under "punks".
		MetaGUIControl guiCon = GetComponent<MetaGUIControl>();
		foreach (Object room in Resources.LoadAll("Sim/RoomTypes/", typeof(Transform)))
		{
			guiCon.SetMetaStoreButton((Transform)room, GetItemPurchased(room.name), "bunker");
			foreach (Transform upgrade in ((Transform)room).GetComponent<RoomAttributes>().upgrades)
			{
				guiCon.SetMetaStoreButton(upgrade, GetItemPurchased(upgrade.name), "bunker");
			}
		}
		foreach (Object punk in Resources.LoadAll("Characters", typeof(Transform)))
		{
			guiCon.SetMetaStoreButton((Transform)punk, GetItemPurchased(punk.name), "punks");
		}
	}
}

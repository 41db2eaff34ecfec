/*
 * Totals the player's stat bonuses from built rooms, their upgrades and dead characters, and
 * exposes those totals through getters. Awake caches the RoomManager and CharacterManager on this
 * GameObject. UpdateModifiers then zeroes every total, refetches the room list, adds each room's
 * and upgrade's SimModifiers values at their tier, and finally adds dead characters' stats. The
 * totals live only in fields, so the getters return whatever the last UpdateModifiers call
 * produced. Before any call they are zero or false, except numOfPunksRecruited, which starts at 1.
 */
using UnityEngine;

public class SimModifierCollector : MonoBehaviour {

    private RoomManager roomManager;
    /// <summary>
    /// Refreshed by GetRooms on Start and on every UpdateModifiers call, so rooms added after Start
    /// are still counted.
    /// </summary>
    private Transform[] rooms;

    private int speedModifier;
    private int maxHealthModifier;
    private int strengthModifier;
    private int pistolModifier;
    private int rifleModifier;
    private int shotgunModifier;
    private int explosiveModifier;
    private int energyModifier;
    private int meleeModifier;
    
    private int armorBonusBullet;
    private int armorBonusExplosive;
    private int armorBonusMelee;
    private int armorBonusEnergy;

    private int lootBonusCreds;
    private int lootBonusTech;
    private int carryAdditionalWeapon;

    private int lootBonusAmmo;
    private int lootBonusHealth;

    /// <summary>
    /// Set by any DoubleJump slot at a tier above zero; unlike the int totals, a second source
    /// changes nothing.
    /// </summary>
    private bool canDoubleJump;
    private int comboKillHealMultiplier;
    private int healBetweenLevels;
    private int healBetweenRaids;
    private int sprinting;

    private CharacterManager charManager;

    /// <summary>
    /// Summed like the other totals but exposed only as a bool: GetCanMeleeAttack is true only when
    /// the sum is above zero.
    /// </summary>
    private int canMeleeAttack;

    /// <summary>
    /// Starts from a base of one before bonuses, and UpdateModifiers resets it to 1 rather than 0,
    /// so a single +2 bonus yields 3.
    /// </summary>
    private int numOfPunksRecruited = 1;

	void Awake () {
        // Both managers must be on this same GameObject; otherwise GetComponent returns null and
        // GetRooms or GetEpitaphModifiers would throw.
        roomManager = GetComponent<RoomManager>();
        charManager = GetComponent<CharacterManager>();
	}
	
	void Start () {
        // Fills the room cache once at startup; UpdateModifiers refetches it before every use
        // anyway.
        GetRooms();
    }

	void Update () {
	
	}

    /// <summary>
    /// Rebuilds every total from scratch; callers must invoke it after rooms, upgrades or deaths
    /// change, since nothing here recomputes on its own.
    /// </summary>
    public void UpdateModifiers() {
        // The reset comes first because the collection steps below only add, so skipping it would
        // double-count on each call.
        speedModifier = 0;
        maxHealthModifier = 0;
        strengthModifier = 0;
        pistolModifier = 0;
        rifleModifier = 0;
        shotgunModifier = 0;
        explosiveModifier = 0;
        energyModifier = 0;
        meleeModifier = 0;

        armorBonusBullet = 0;
        armorBonusExplosive = 0;
        armorBonusMelee = 0;
        armorBonusEnergy = 0;

        lootBonusCreds = 0;
        lootBonusTech = 0;

        // bools are determined by a single upgrade, no added effects
        canDoubleJump = false;

        lootBonusAmmo = 0;
        lootBonusHealth = 0;

        sprinting = 0;
        comboKillHealMultiplier = 0;

        healBetweenLevels = 0;
        healBetweenRaids = 0;
        numOfPunksRecruited = 1;
        canMeleeAttack = 0;

        carryAdditionalWeapon = 0;
            
        // Refetch so that rooms built since the last call are included.
        GetRooms();
        for (int i = 0; i < rooms.Length; i++)
            GetModifiersFromRoom(rooms[i]);
        // Dead characters' bonuses are added after the room values; the sum is the same in either
        // order.
        GetEpitaphModifiers();
    }

    /// <summary>
    /// Adds one room's contribution. It adds nothing if the slot has no room object or the room is
    /// of type Quarters, and it reads upgrades only when the room object itself carries
    /// SimModifiers.
    /// </summary>
    private void GetModifiersFromRoom(Transform room) {

        RoomAttributes roomAttributes = room.GetComponent<RoomAttributes>();

        Transform roomObject = roomAttributes.GetRoom();
        // roomType is compared by its enum name, so renaming the Quarters member would remove this
        // exclusion.
        if (roomObject != null && roomAttributes.roomType.ToString() != "Quarters") {

            SimModifiers modifiers = roomObject.GetComponent<SimModifiers>();

            if (modifiers != null) {
                // tier 1 is room
                CollectModifiers(roomObject, 1);

                // Determines tier from current model of upgrade objects
                CollectModifiers(roomAttributes.GetUpgrade1(), roomAttributes.GetUpgrade1Tier());
                CollectModifiers(roomAttributes.GetUpgrade2(), roomAttributes.GetUpgrade2Tier());
                CollectModifiers(roomAttributes.GetUpgrade3(), roomAttributes.GetUpgrade3Tier());
            }

            
        }
    }

    /// <summary>
    /// Skips empty upgrade slots; a non-null Transform must carry SimModifiers or the lookup in
    /// GetValuesFromModifiers throws.
    /// </summary>
    private void CollectModifiers(Transform t, int tier) {
        if (t != null) { GetValuesFromModifiers(t, tier); }
    }

    /// <summary>
    /// Routes each of the object's two slots by type name into the matching total, adding that
    /// slot's value for currentTier. For example, a room at tier 1 with modifierType1 Speed and
    /// modifiers1 {5, 10} adds 5, and an upgrade at tier 2 with the same type and values adds 10,
    /// giving speedModifier 15. Types with no branch, such as None or JetPack, add nothing.
    /// </summary>
    private void GetValuesFromModifiers(Transform t, int currentTier) {

        SimModifiers roomModifiers = t.GetComponent<SimModifiers>();

        string mod1 = roomModifiers.GetModifierType1();
        // DoubleJump reads no value: any tier above zero just sets the flag, and the flag stays
        // set for the rest of this pass.
        if (mod1 == "Speed")
            speedModifier += roomModifiers.GetModifier1(currentTier);
        else if (mod1 == "MaxHealth")
            maxHealthModifier += roomModifiers.GetModifier1(currentTier);
        else if (mod1 == "Strength")
            strengthModifier += roomModifiers.GetModifier1(currentTier);
        else if (mod1 == "WeaponBonusPistol")
            pistolModifier += roomModifiers.GetModifier1(currentTier);
        else if (mod1 == "WeaponBonusRifle")
            rifleModifier += roomModifiers.GetModifier1(currentTier);
        else if (mod1 == "WeaponBonusShotgun")
            shotgunModifier += roomModifiers.GetModifier1(currentTier);
        else if (mod1 == "WeaponBonusExplosive")
            explosiveModifier += roomModifiers.GetModifier1(currentTier);
        else if (mod1 == "WeaponBonusMelee")
            meleeModifier += roomModifiers.GetModifier1(currentTier);
        else if (mod1 == "WeaponBonusEnergy")
            energyModifier += roomModifiers.GetModifier1(currentTier);
        else if (mod1 == "ArmorBonusBullet")
            armorBonusBullet += roomModifiers.GetModifier1(currentTier);
        else if (mod1 == "ArmorBonusExplosive")
            armorBonusExplosive += roomModifiers.GetModifier1(currentTier);
        else if (mod1 == "ArmorBonusMelee")
            armorBonusMelee += roomModifiers.GetModifier1(currentTier);
        else if (mod1 == "ArmorBonusEnergy")
            armorBonusEnergy += roomModifiers.GetModifier1(currentTier);
        else if (mod1 == "LootBonusCreds")
            lootBonusCreds += roomModifiers.GetModifier1(currentTier);
        else if (mod1 == "LootBonusTech")
            lootBonusTech += roomModifiers.GetModifier1(currentTier);
        else if (mod1 == "DoubleJump" && currentTier > 0)
            canDoubleJump = true;
        else if (mod1 == "PickupBonusAmmo")
            lootBonusAmmo += roomModifiers.GetModifier1(currentTier);
        else if (mod1 == "PickupBonusHealth")
            lootBonusHealth += roomModifiers.GetModifier1(currentTier);
        else if (mod1 == "Sprinting") {
            sprinting += roomModifiers.GetModifier1(currentTier);
        } else if (mod1 == "ComboKillHeal") {
            comboKillHealMultiplier += roomModifiers.GetModifier1(currentTier);
        } else if (mod1 == "HealBetweenLevels") {
            healBetweenLevels += roomModifiers.GetModifier1(currentTier);
        } else if (mod1 == "HealBetweenRaids") {
            healBetweenRaids += roomModifiers.GetModifier1(currentTier);
        } else if (mod1 == "NumOfPunksRecruited") {
            numOfPunksRecruited += roomModifiers.GetModifier1(currentTier);
        } else if (mod1 == "CanMeleeAttack") {
            canMeleeAttack += roomModifiers.GetModifier1(currentTier);
        } else if (mod1 == "CarryAdditionalWeapon") {
            carryAdditionalWeapon += roomModifiers.GetModifier1(currentTier);
        }

        // The second slot is handled independently of the first, so both slots can feed the same
        // total.
        string mod2 = roomModifiers.GetModifierType2();
        if (mod2 == "Speed")
            speedModifier += roomModifiers.GetModifier2(currentTier);
        else if (mod2 == "MaxHealth")
            maxHealthModifier += roomModifiers.GetModifier2(currentTier);
        else if (mod2 == "Strength")
            strengthModifier += roomModifiers.GetModifier2(currentTier);
        else if (mod2 == "WeaponBonusPistol")
            pistolModifier += roomModifiers.GetModifier2(currentTier);
        else if (mod2 == "WeaponBonusRifle")
            rifleModifier += roomModifiers.GetModifier2(currentTier);
        else if (mod2 == "WeaponBonusShotgun")
            shotgunModifier += roomModifiers.GetModifier2(currentTier);
        else if (mod2 == "WeaponBonusExplosive")
            explosiveModifier += roomModifiers.GetModifier2(currentTier);
        else if (mod2 == "WeaponBonusEnergy")
            energyModifier += roomModifiers.GetModifier2(currentTier);
        else if (mod2 == "WeaponBonusMelee")
            meleeModifier += roomModifiers.GetModifier2(currentTier);
        else if (mod2 == "ArmorBonusBullet")
            armorBonusBullet += roomModifiers.GetModifier2(currentTier);
        else if (mod2 == "ArmorBonusExplosive")
            armorBonusExplosive += roomModifiers.GetModifier2(currentTier);
        else if (mod2 == "ArmorBonusMelee")
            armorBonusMelee += roomModifiers.GetModifier2(currentTier);
        else if (mod2 == "ArmorBonusEnergy")
            armorBonusEnergy += roomModifiers.GetModifier2(currentTier);
        else if (mod2 == "LootBonusCreds")
            lootBonusCreds += roomModifiers.GetModifier2(currentTier);
        else if (mod2 == "LootBonusTech")
            lootBonusTech += roomModifiers.GetModifier2(currentTier);
        else if (mod2 == "DoubleJump" && currentTier > 0)
            canDoubleJump = true;
        else if (mod2 == "PickupBonusAmmo")
            lootBonusAmmo += roomModifiers.GetModifier2(currentTier);
        else if (mod2 == "PickupBonusHealth")
            lootBonusHealth += roomModifiers.GetModifier2(currentTier);
        else if (mod2 == "Sprinting") {
            sprinting += roomModifiers.GetModifier2(currentTier);
        } else if (mod2 == "ComboKillHeal") {
            comboKillHealMultiplier += roomModifiers.GetModifier2(currentTier);
        } else if (mod2 == "HealBetweenLevels") {
            healBetweenLevels += roomModifiers.GetModifier2(currentTier);
        } else if (mod2 == "HealBetweenRaids") {
            healBetweenRaids += roomModifiers.GetModifier2(currentTier);
        } else if (mod2 == "NumOfPunksRecruited") {
            numOfPunksRecruited += roomModifiers.GetModifier2(currentTier);
        } else if (mod2 == "CanMeleeAttack") {
            canMeleeAttack += roomModifiers.GetModifier2(currentTier);
        } else if (mod2 == "CarryAdditionalWeapon") {
            carryAdditionalWeapon += roomModifiers.GetModifier2(currentTier);
        }
    }
                
    

    /// <summary>
    /// Adds each dead character's pistol, rifle, shotgun, explosive and melee modifiers and its
    /// bullet armor from its CharacterStats; every Transform in the list must carry that component.
    /// </summary>
    private void GetEpitaphModifiers() {

        System.Collections.Generic.List<Transform> epitaphs = charManager.GetDeadCharacters();

        for (int i = 0; i < epitaphs.Count; i++ ) {

            CharacterStats deadCharStats = epitaphs[i].GetComponent<CharacterStats>();

            pistolModifier += deadCharStats.PistolModifier;
            rifleModifier += deadCharStats.RifleModifier;
            shotgunModifier += deadCharStats.ShotgunModifier;
            explosiveModifier += deadCharStats.ExplosiveModifier;
            meleeModifier += deadCharStats.meleeModifier;
            armorBonusBullet += deadCharStats.BulletArmorModifier;

        }

 
    }


    // GETTERS

    private void GetRooms() {
        // Replaces the cached array with the manager's current list.
        rooms = roomManager.GetRooms();
    }

    public int GetSpeedModifier() {
        return speedModifier;
    }

    public int GetMaxHealthModifier() {
        return maxHealthModifier;
    }

    public int GetStrengthModifier() {
        return strengthModifier;
    }

    public int GetPistolModifier() {
        return pistolModifier;
    }

    public int GetRifleModifier() {
        return rifleModifier;
    }

    public int GetShotgunModifier() {
        return shotgunModifier;
    }

    public int GetExplosiveModifier() {
        return explosiveModifier;
    }

    public int GetMeleeModifier() {
        return meleeModifier;
    }

    public int GetEnergyModifier() {
        return energyModifier;
    }

    public int GetArmorBonusBullet() {
        return armorBonusBullet;
    }

    public int GetArmorBonusExplosive() {
        return armorBonusExplosive;
    }

    public int GetArmorBonusMelee() {
        return armorBonusMelee;
    }

    public int GetArmorBonusEnergy() {
        return armorBonusEnergy;
    }

    public int GetLootBonusCreds() {
        return lootBonusCreds;
    }

    public int GetLootBonusTech() {
        return lootBonusTech;
    }

    public bool GetCanDoubleJump() {
        return canDoubleJump;
    }

    public int GetLootBonusAmmo() {
        return lootBonusAmmo;
    }

    public int GetLootBonusHealth() {
        return lootBonusHealth;
    }

    public int GetSprinting() {
        return sprinting;
    }

    public int GetComboKillHealMultiplier() {
        return comboKillHealMultiplier;
    }

    public int GetHealBetweenLevels() {
        return healBetweenLevels;
    }

    public int GetHealBetweenRaids() {
        return healBetweenRaids;
    }

    public int GetNumOfPunksRecruited() {
        return numOfPunksRecruited;
    }

    public bool GetCanMeleeAttack() {

        if (canMeleeAttack > 0)
            return true;
        else
            return false;
    }

    public int GetCarryAdditionaWeapon() {
        return carryAdditionalWeapon;
    }

}

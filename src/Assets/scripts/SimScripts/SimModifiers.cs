/*
 * Holds per-object bonus data: two slots, each pairing a ModifierType with an array of values
 * indexed by tier. It returns a slot's type as its enum name and its value for a 1-based tier.
 */
using UnityEngine;

public class SimModifiers : MonoBehaviour {

    public ModifierType modifierType1;
    public int[] modifiers1;

    public ModifierType modifierType2;
    public int[] modifiers2;

    /// <summary>
    /// Unity stores enum fields by their underlying number, so inserting members mid-list shifts
    /// values already set in the inspector.
    /// </summary>
    public enum ModifierType {
        None,
        Speed,
        MaxHealth,
        Strength,
        LootBonusCreds,
        LootBonusTech,
        LootBonusSalvage,
        BlackMarket,
        PassiveAbilities,
        ActiveAbilities,
        LevelStats,
        MeterRecovery,
        MeterCapacity,
        MapResourcesRevealed,
        MapSecurityRevealed,
        NumOfPunksRecruited,
        RareDropModifier,
        WeaponBonusPistol,
        WeaponBonusRifle,
        WeaponBonusShotgun,
        WeaponBonusExplosive,
        WeaponBonusEnergy,
        ArmorBonusBullet,
        ArmorBonusExplosive,
        ArmorBonusMelee,
        ArmorBonusEnergy,
        RechargableShield,
        DoubleJump,
        Sprinting,
        MapNumberOfBunkerLevels,
        CarryAdditionalWeapon,
        WeaponBonusMelee,
        PickupBonusHealth,
        PickupBonusAmmo,
        HealOverTime,
        ComboKillHeal,
        HealBetweenLevels,
        JetPack,
        ShopUnlock,
        HealBetweenRaids,
        CanMeleeAttack
    }

    public string GetModifierType1() {
        return modifierType1.ToString();
    }

    public string GetModifierType2() {
        return modifierType2.ToString();
    }

    // tier will start at index 1
    public int GetModifier1(int i) {
        // Tier 1 reads index 0; a tier below 1 or above the array length throws
        // IndexOutOfRangeException.
        return modifiers1[i - 1];
    }

    public int GetModifier2(int i) {
        return modifiers2[i - 1];
    }

}

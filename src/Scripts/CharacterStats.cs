/*
 * Holds one character's profile (name, portrait, text blurbs, gang, rank, gender, age) and tuning
 * numbers (health, strength, healing, food use, speed, weapon-type and bullet-armor modifiers,
 * unlock cost), set in the inspector. The properties and Get methods read and write the same
 * public fields directly, so inspector values and code changes share one store, with no checks or
 * clamping.
 */
using UnityEngine;

public class CharacterStats : MonoBehaviour
{
    [Header("Player Details")]

    public string characterName;
    public bool unlockedOnNewGame;
    public Sprite portrait;
    public Transform defaultWeapon;
    public string height;
    public string quote;

    /// <summary>
    /// TextArea only sizes the inspector box at 1 to 6 lines; it puts no limit on the text.
    /// </summary>
    [TextArea (1,6)]
    public string description;
    [TextArea(1, 6)]
    public string shortDescription;
    [TextArea(1, 6)]
    public string metaDescription;

    /// <summary>
    /// Unity stores enum fields by their number, so reordering or inserting members here changes
    /// what saved characters and prefabs load as.
    /// </summary>
    public enum Gangs
    {
        Freelance,
        ZeroSumGang,
        SixteenBitTemplars,
        VelocityKids,
        GlitchKings
    };

    public Gangs gangAffiliation;

    /// <summary>
    /// The same storage rule applies here: keep the members in their order.
    /// </summary>
    public enum Ranks
    {
        Leader,
        Second,
        Punk,
        Noob
    };

    public Ranks rank;

    /// <summary>
    /// Also stored by number, so new members belong at the end.
    /// </summary>
    public enum Genders
    {
        Male,
        Female
    };

    public Genders gender;

    public int age;

    //some example stats
    public int maxHealth, curHealth, strength;
    public float healingRate = 1f;
    public int foodConsumption = 1;
    public float speed = 13;
    public int pistolModifier;
    public int shotgunModifier;
    public int rifleModifier;
    public int explosiveModifier;
    public int meleeModifier;
    public int bulletArmorModifier;
    public int unlockCost;

    public float Speed
    {
        get { return speed; }
        set { speed = value; }
    }

    public int PistolModifier
    {
        get { return pistolModifier; }
        set { pistolModifier = value; }
    }

    public int ShotgunModifier
    {
        get { return shotgunModifier; }
        set { shotgunModifier = value; }
    }


    public int RifleModifier
    {
        get { return rifleModifier; }
        set { rifleModifier = value; }
    }

    public int ExplosiveModifier
    {
        get { return explosiveModifier; }
        set { explosiveModifier = value; }
    }

    public int MeleeModifier
    {
        get { return meleeModifier; }
        set { meleeModifier = value; }
    }

    public int BulletArmorModifier
    {
        get { return bulletArmorModifier; }
        set { bulletArmorModifier = value; }
    }

    public string CharacterName
    {
        get { return characterName; }
        set { characterName = value; }
    }

    public int UnlockCost
    {
        get { return unlockCost; }
        set { unlockCost = value; }
    }

    


    public string GetDescription()
    {
        return description;
    }

    public string GetMetaDescription()
    {
        return metaDescription;
    }

    public string GetShortDescription()
    {
        return shortDescription;
    }

    public string GetQuote()
    {
        return quote;
    }

    public string GetHeight()
    {
        return height;
    }

    public Sprite GetPortrait()
    {
        return portrait;
    }

    public int MaxHealth
    {
        get { return maxHealth; }
        set { maxHealth = value; }
    }

    public int CurHealth
    {
        get { return curHealth; }
        set { curHealth = value; }
    }

    public int Strength
    {
        get { return strength; }
        set { strength = value; }
    }

    public float HealingRate
    {
        get { return healingRate; }
        set { healingRate = value; }
    }

    public int FoodConsumption
    {
        get { return foodConsumption; }
        set { foodConsumption = value; }
    }

    public void SetRank(string r)
    {

    }
}

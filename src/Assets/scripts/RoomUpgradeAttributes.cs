using UnityEngine;

public class RoomUpgradeAttributes : MonoBehaviour 
{
    // The top of the script allows easy use of script for different rooms!
    public enum RoomType
    {
        /// <summary>
        /// Unity stores enum fields by their numeric value, so reordering or inserting entries
        /// changes what existing inspector settings mean; None is the default 0.
        /// </summary>
        None,
        FiringRange,
        Communications,   // Also called the Command Center
        Logistics,
        Utilities,
        Quarters,         // Also called the Barracks
        Gym,
        Lab,
        Infirmary,
        Armory
    }

	public RoomType roomType;

    public string UpgradeName = string.Empty;
    public string UpgradeDescription = string.Empty;
    public string completedUpgradeDescription = string.Empty;
    public Transform weaponToAddToInventory;   // This should point to a prefab.

    public int unlockCost;   // The amount of credits needed to unlock the weapon room


    public bool unlockedOnNewGame;
    public bool notImplemented;


    public string buildUpgradeSoundID;
    public string cannotBuildUpgradeSoundID;


    public Sprite upgradeIcon;
    public Sprite UpgradeImage;


    public string metaUpgradeDescription;


	// Use this for initialization
	void Start( )
    {
	}
	

	void Update( )
    {
	}




    // This method is used so that all rooms play the same sound.
    public string GetBuildUpgradeSoundID( )
    {
        return buildUpgradeSoundID;
    }


    // This method is used so that all rooms play the same sound.
    public string GetCannotBuildUpgradeSoundID( )
    {
        return cannotBuildUpgradeSoundID;
    }


    public string GetMetaDescription( )
    {
        // This method allows for a very specialized description to show in a meta menu

        return metaUpgradeDescription;
    }




    public string GetUpgradeDescription( int tier)
    {
        // This method grabs just one description, but allows the designer to put in #Value1s in the meta-data.
        //  Needed in this method so we can access "costCreds"
        string upDes = UpgradeDescription;

        // A tier equal to the number of cost entries is the final tier, which shows the completed
        // description.
        if ( costCreds.Length == tier)
        {
            // Using extra parameters, the designer may describe the constant change to the bunker room by using print values in the upgrade description file.
            upDes = completedUpgradeDescription;
        }


        // Needs a SimModifiers component on this object. #Value1 shows the modifier for the given
        // tier and #Value2 the one for the next tier; tier 2 gives GetModifier1(2) and
        // GetModifier1(3).
        if ( upDes.Contains( "#Value1"))
        {
            SimModifiers simMod = this.gameObject.GetComponent<SimModifiers>( );
            string mod1 = simMod.GetModifier1( tier).ToString( );
            upDes = upDes.Replace( "#Value1", mod1);
        }


        if ( upDes.Contains( "#Value2"))
        {
            SimModifiers simMod = this.gameObject.GetComponent<SimModifiers>( );
            string mod1 = simMod.GetModifier1( tier + 1).ToString( );
            upDes = upDes.Replace( "#Value2", mod1);
        }

        return upDes;
    }



    public int GetMaxTier( )
    {
        // Max tier is the count of cost entries, never below 0; costCreds {100, 250, 500} gives 3.
        int maxTier = 0;
        if ( costCreds.Length > maxTier)
                maxTier = costCreds.Length;
        return maxTier;
    }



    public int GetCostCreds( int currentTier)
    {
        // Any tier at or past the last entry costs 0, so the max tier reads as free; a negative
        // tier indexes out of range.
        int cost = 0;
        if ( ( costCreds.Length > currentTier) && ( costCreds.Length != 0))
            cost = costCreds[ currentTier];
        return cost;
    }


    public bool increaseBunkerRooms;
    public int[] costCreds;

}

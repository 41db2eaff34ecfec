/*
 * Checks scripts that finish their work with only the test engine: bunker names built from
 * per-level word lists, upgrade tier text and costs, the decal pool, the ownership check at
 * start-up, and ordinal suffixes. Each test builds one component through Make, so its fields are
 * set before Awake runs, then reads the results directly or after running frames with Host.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs that the scripts do whole with the stand-in engine alone.</summary>
public class IssueTwoJobsTests : TestBase
{
    [Fact]
    public void B7_BunkerNamesComeFromTheListsOfTheLevelType()
    {
        // Every list holds one entry, so the generated name has only one possible outcome and can
        // be compared exactly.
        var gen = Make<BunkerNameGenerator>("MapControl", g =>
        {
            g.medicalSirNames = new[] { "Dr. Benevolence" };
            g.medicalBuildingNames = new[] { "Asylum" };
            g.officeSirNames = new[] { "Mr. Awkward" };
            g.officeBuildingNames = new[] { "HighRise" };
            // The research, security and multi lists share one array because these asserts only
            // ask for medical and office levels.
            g.researchSirNames = g.securitySirNames = g.multiSirNames = new[] { "Capt. Graves" };
            g.researchBuildingNames = g.securityBuildingNames = g.multiBuildingNames = new[] { "Branch" };
            g.buildingDescriptors = new[] { "East" };
        });
        // The expected name is the sir name, then the building name, then the descriptor, each
        // separated by a space, for the level type given.
        Assert.Equal("Dr. Benevolence Asylum East", gen.GetGeneratedName("Level_Medical"));
        Assert.Equal("Mr. Awkward HighRise East", gen.GetGeneratedName("Level_Offices"));
    }

    [Fact]
    public void B3_UpgradeTierDescriptionShowsTheModifierOfTheTier()
    {
        var up = Make<RoomUpgradeAttributes>("Upgrade_Gym", u =>
        {
            u.UpgradeDescription = "Max health +#Value1";
            u.completedUpgradeDescription = "Done: +#Value1";
            u.costCreds = new[] { 10, 20 };
        });
        var mods = up.gameObject.AddComponent<SimModifiers>();
        mods.modifiers1 = new[] { 5, 10, 15, 20 };
        // The expected text is the description with "#Value1" replaced by the tier's modifier1, so
        // tier 1 and tier 2 must each read their own entry of the modifiers array.
        Assert.Equal("Max health +" + mods.GetModifier1(1), up.GetUpgradeDescription(1));
        Assert.Equal("Done: +" + mods.GetModifier1(2), up.GetUpgradeDescription(2));
        // With costCreds {10, 20}, tier 1 is expected to cost 20, the entry at index 1.
        Assert.Equal(20, up.GetCostCreds(1));
        // Tier 2 lies past the end of the two-entry cost array and is expected to cost 0 rather
        // than throw.
        Assert.Equal(0, up.GetCostCreds(2));
    }

    [Fact]
    public void X3_DecalFactoryKeepsItsPoolAndPlacesADecal()
    {
        // Each decal prefab is registered under "Decals/<name>", so a clone is named
        // "<name>(Clone)", which the blood count below relies on.
        Transform Decal(string n) => Host.Prefab("Decals/" + n, null).transform;
        var factory = Make<DecalFactory>("GameControl", d =>
        {
            d.splatterPrefabBlood = Decal("Blood"); d.splatterPrefabOil = Decal("Oil");
            d.decalPrefabBullet = Decal("Bullet"); d.decalPrefabShotgun = Decal("Shotgun");
            d.startingInventoryBlood = 3; d.minInventoryBlood = 4;
            d.startingInventoryOil = d.startingInventoryBullet = d.startingInventoryShotgun = 1;
            d.minInventoryOil = d.minInventoryBullet = d.minInventoryShotgun = 1;
        });
        // One frame is expected to fill the pool under DecalContainer: four blood decals and two
        // of each other kind, ten in all.
        Host.Frame();
        Transform container = GameObject.Find("DecalContainer").transform;
        Assert.Equal(4 + 2 + 2 + 2, container.childCount);
        // After 0.2 s more, the blood decals are expected to number five.
        Host.Run(0.2f);
        int blood = container.Cast<Transform>().Count(t => t.name == "Blood(Clone)");
        Assert.Equal(5, blood);

        var wall = new GameObject("Wall").transform;
        // A placed decal is expected to become a child of the surface it hits, at the given
        // position.
        factory.ApplyDecal("Bullet", new Vector3(1, 2, 3), Quaternion.identity, wall);
        Assert.Equal(1, wall.childCount);
        Assert.Equal(new Vector3(1, 2, 3), wall.GetChild(0).position);
    }

    [Fact]
    public void X2_SteamCheckQuitsWhenOwnershipIsRefused()
    {
        // With the check on, the game keeps running for 0.4 s and is expected to be quitting by
        // 0.6 s, with the refusal written to the error log.
        Make<SteamVerification>("Steam", s => s.enableSteamVerification = true);
        Host.Run(0.4f);
        Assert.False(Application.isQuitting);
        Host.Run(0.2f);
        Assert.True(Application.isQuitting);
        Assert.Contains("This game is not in the Steam Library", Debug.Errors);
    }

    [Fact]
    public void X2_SteamCheckOffLetsTheGameRun()
    {
        // With the flag left at its default, a full second passes without a quit.
        Make<SteamVerification>("Steam");
        Host.Run(1);
        Assert.False(Application.isQuitting);
    }

    [Fact]
    public void X2_TextToolsSuffixes()
    {
        var t = Make<TextTools>("Tools");
        // The inputs 11 and 21 show that only the last digit decides the suffix here: 11 gives
        // "th" and 21 gives "st".
        Assert.Equal(new[] { "st", "nd", "rd", "th", "th", "st" }, new[] { 1, 2, 3, 4, 11, 21 }.Select(t.GetIntSuffix));
    }
}

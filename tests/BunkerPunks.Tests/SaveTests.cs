/*
 * Follows the save data across scenes: a bunker chosen on the map becomes a run whose floors,
 * seeds and runner come from SimSaveLoad and SaveGameManager, and finishing it shows up on the map
 * afterwards. A second test checks which data a new game clears and which meta-store unlocks it
 * keeps. The scenes load through Program.Setup, and both tests rely on PlayerPrefs persisting
 * between reloads.
 */
using System.Linq;
using BunkerPunks.Start;
using UnityEngine;
using Xunit;

/// <summary>SimSaveLoad and SaveGameManager: the run chosen on the map, its floors, its end, and the meta store's locks.</summary>
public class SaveTests : TestBase
{
    static T On<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// Loads the bunker scene and gives it 0.3 s to start, then returns its map panel found under
    /// Canvas, which is reached through the transform so that it can be found even while inactive.
    /// </summary>
    static MapPanelController StartBunker()
    {
        Program.Setup();
        Host.LoadScene(BunkerScene.Name);
        Host.Run(0.3f);
        return GameObject.Find("Canvas").transform.Find("MapPanel").GetComponent<MapPanelController>();
    }

    [Fact]
    public void TheChosenBunkersFloorsReachTheRunAndItsEndReachesTheMap()
    {
        CorpBunkerAttributes first = StartBunker().corporateBunkers[0].GetComponent<CorpBunkerAttributes>();
        // The bunker's transform and index 0 are saved as the run's target before the runner and
        // the start of the run.
        On<SimSaveLoad>("SimGameControl").SetBunkerToRun(first.transform, 0);
        On<SimSaveLoad>("SimGameControl").SaveCurrentRunner("Rex");
        PlayerPrefs.SetFloat("maxArmor", 50); // the last run's, kept between its floors
        On<SimSaveLoad>("SimGameControl").StartNewRun();
        // Starting a new run deletes the previous run's maxArmor key instead of carrying it over.
        Assert.False(PlayerPrefs.HasKey("maxArmor"));
        // The expected pistol damage is 100 plus 10 plus the collector's pistol modifier.
        Assert.Equal(100 + 10 + On<SimModifierCollector>("SimGameControl").GetPistolModifier(), PlayerPrefs.GetFloat("DamageModifierPistol"));

        var run = new GameObject("GameControl").AddComponent<SaveGameManager>();
        var saveLoad = run.gameObject.AddComponent<SimSaveLoad>();
        Assert.Equal(2, run.GetCurrentBuildingTotalFloors());
        Assert.Equal("Rex", saveLoad.GetCurrentRunnerName());
        Assert.Equal(first.levelSeeds[0], saveLoad.GetCurrentFloorSeed());
        Assert.Equal(first.floors[0].name, run.GetCurrentBuildingCurrentFloorType());
        // LevelComplete moves to floor 1, so the floor seed and floor type now come from index 1
        // of the bunker's lists.
        run.LevelComplete();
        Assert.Equal(1, run.GetCurrentBuildingCurrentFloor());
        Assert.Equal(first.levelSeeds[1], saveLoad.GetCurrentFloorSeed());
        Assert.Equal(first.floors[1].name, run.GetCurrentBuildingCurrentFloorType());
        run.SetCurrentBuildingAsComplete();

        // Reloading the bunker scene, after 0.1 s more, shows the first bunker completed and the
        // second still locked.
        MapPanelController map = StartBunker();
        Host.Run(0.1f);
        Assert.True(map.corporateBunkers[0].GetComponent<CorpBunkerAttributes>().isCompleted);
        Assert.True(map.corporateBunkers[1].GetComponent<CorpBunkerAttributes>().isLocked);
        // Selecting unlocks the next bunker, the second but not yet the third.
        map.OnSelect();
        Assert.False(map.corporateBunkers[1].GetComponent<CorpBunkerAttributes>().isLocked);
        Assert.True(map.corporateBunkers[2].GetComponent<CorpBunkerAttributes>().isLocked);
        map.OnDeselect();
        // After a deselect, a new select and a frame, bunkers 1 and 3 each hold one child while
        // the second holds none.
        map.OnSelect();
        Host.Frame();
        Assert.Equal(new[] { 1, 0, 1 }, map.corporateBunkers.Take(3).Select(b => b.childCount));
        // Once the map has taken the result of the run, hasStartedNewRun is expected to be back to
        // 0.
        Assert.Equal(0, PlayerPrefs.GetInt("hasStartedNewRun"));
    }

    [Fact]
    public void ANewGameForgetsTheLastGameButNotTheMetaStore()
    {
        StartBunker();
        var saveLoad = On<SimSaveLoad>("SimGameControl");
        Assert.True(saveLoad.GetRoomTypeLocked("Lab"));
        Assert.False(saveLoad.GetRoomTypeLocked("Gym"));
        // In a fresh save, Lab, Ace and Shotgun start locked, while Gym is open.
        Assert.True(saveLoad.GetItemLocked("Ace"));
        Assert.True(saveLoad.GetItemLocked("Shotgun"));
        // The unlocks take the loaded prefabs from Resources, not names.
        saveLoad.UnlockMetaItem(Resources.Load<GameObject>("Sim/RoomTypes/Lab"));
        saveLoad.UnlockMetaItem(Resources.Load<GameObject>("Characters/Ace"));
        Assert.False(saveLoad.GetRoomTypeLocked("Lab"));
        int games = saveLoad.GetTotalGamesPlayed();
        // NewGamePrefs adds one to the games played and restarts the bunker with three characters
        // and 500 creds, while leaving the meta-store unlocks as they were.
        new GameObject("GameControl").AddComponent<SaveGameManager>().NewGamePrefs();

        StartBunker();
        saveLoad = On<SimSaveLoad>("SimGameControl");
        Assert.Equal(games + 1, saveLoad.GetTotalGamesPlayed());
        Assert.False(saveLoad.GetItemLocked("Ace"));
        Assert.Equal(1, PlayerPrefs.GetInt("IsNewGameMap"));
        Assert.Equal(3, On<CharacterManager>("SimGameControl").GetCurrentCharacterCount());
        Assert.Equal(500, On<BunkerAttributes>("SimGameControl").GetCreds());

        // Only ResetMetaStoreItems locks the meta-store items again.
        saveLoad.ResetMetaStoreItems();
        Assert.True(saveLoad.GetRoomTypeLocked("Lab"));
    }
}

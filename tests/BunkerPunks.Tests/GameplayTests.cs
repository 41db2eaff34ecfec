/*
 * Tests for the gameplay scene, from building a floor to leaving it. StartFloor writes the saved
 * raid state for one floor, loads the scene and gives it four seconds to build. Tests then inspect
 * the generated map, the enemies and props placed on it, pausing, the elevators and exit switch,
 * floor-to-floor and floor-to-bunker transitions, and the cheat panel. ThrowTheExitSwitch is
 * internal, so other tests can use it to finish a floor as well.
 */
using System.Linq;
using BunkerPunks.Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The gameplay scene: a floor built from its seed and type, populated, started, paused and left.</summary>
public class GameplayTests : TestBase
{
    static T On<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static GameObject Player => GameObject.FindGameObjectWithTag("Player");

    /// <summary>The floor of a raid, as SimSaveLoad.SetBunkerToRun left it.</summary>
    public static void StartFloor(int seed, int floor = 0, int floors = 2, string type = "Level_Medical", int difficulty = 1)
    {
        // Seed and type are saved under keys ending in the floor index, so floor 0 reads the
        // "…Seed0" and "…Type0" keys.
        PlayerPrefs.SetInt("currentBuildingFloorSeed" + floor, seed);
        PlayerPrefs.SetString("currentBuildingFloorType" + floor, type);
        PlayerPrefs.SetInt("currentBuildingTotalFloors", floors);
        PlayerPrefs.SetInt("currentBuildingCurrentFloor", floor);
        PlayerPrefs.SetInt("CurrentDifficultyLevel", difficulty);
        StartAt(GameplayScene.Name);
        // Four seconds of run time gives the floor time to generate and its objects time to start
        // before any test looks at them.
        Host.Run(4f);
    }

    /// <summary>
    /// Every one of the 128 × 128 map cells is joined in row order, then the door and light counts
    /// are appended, so two floors compare equal only if layout and both counts match.
    /// </summary>
    static string Floor() => string.Join("", Enumerable.Range(0, 128 * 128).Select(i => GameObject.Find("world").GetComponent<MapGeneration>().map[i / 128, i % 128]))
        + Object.FindObjectsOfType(typeof(DoorControl)).Length + "doors" + Object.FindObjectsOfType(typeof(Light)).Length + "lights";

    [Fact]
    public void G1_TheSameSeedBuildsTheSameFloorAndAnotherSeedAnother()
    {
        StartFloor(1234);
        Assert.Empty(Debug.Errors);
        string first = Floor();
        Assert.Contains("World Gen Seed: 1234", On<Text>("SeedText").text);
        Assert.Equal("Level_Medical", On<LevelManager>("GameControl").currentLevelType);
        Assert.Null(GameObject.Find("LoadingPanel"));
        Assert.True(Object.FindObjectsOfType(typeof(MeshCollider)).Cast<MeshCollider>().Sum(m => m.sharedMesh.triangles.Length) > 1000);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("DoorElevator").Length);

        Host.Reset();
        // The reset clears the host, so the preferences file path is set again before the second
        // build.
        PlayerPrefs.FilePath = prefsFile;
        StartFloor(1234);
        Assert.Equal(first, Floor());
        StartFloor(99);
        // A different seed must give a different fingerprint.
        Assert.NotEqual(first, Floor());
    }

    [Fact]
    public void G2_TheFloorIsPopulated()
    {
        StartFloor(1234);
        Assert.NotNull(Player);
        Assert.NotNull(GameObject.Find("EndPoint(Clone)"));
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        Assert.NotEmpty(enemies);
        // Each enemy's placement range from minLevel to maxLevel must include level 1.
        Assert.All(enemies, e => Assert.InRange(1, e.GetComponent<AI_PlacementVars>().minLevel, e.GetComponent<AI_PlacementVars>().maxLevel));
        Assert.Contains(Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>(), t => t.name == "Chest_2(Clone)");
        Assert.Contains(Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>(), t => t.name == "Crate(Clone)");

        GameObject carrier = enemies.First(e => e.GetComponent<AI_DropManager>() != null);
        // Killing the first enemy that has a drop manager should leave a red keycard behind.
        carrier.GetComponent<Health>().ChangeCurHealth(-1000);
        Host.Frame();
        Assert.NotNull(GameObject.Find("RedKeycard(Clone)"));

        // at difficulty 7 each room's enemies add up to 8 (the curve) give or take 2
        StartFloor(99, difficulty: 7);
        // An enemy counts for a room when its x lies within half the room's width plus 1 of the
        // centre, and its z lies within half the height plus 2 of r.y - r.height / 2; bosses are
        // left out.
        foreach (Rect r in Object.FindObjectsOfType(typeof(Room_Attributes)).Cast<Room_Attributes>().Select(a => a.rectangle))
            Assert.InRange(GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.GetComponent<AI_PlacementVars>())
                .Where(p => !p.isBoss && Mathf.Abs(p.transform.position.x - r.center.x) < r.width / 2 + 1 && Mathf.Abs(p.transform.position.z - (r.y - r.height / 2)) < r.height / 2 + 2)
                .Sum(p => p.difRanking), 6, 10);
    }

    [Fact]
    public void G3_ObjectsStartOnceTheFloorIsBuiltAndPauseWithTheGame()
    {
        PlayerPrefs.SetFloat("maxHealth", 150);
        PlayerPrefs.SetFloat("currentHealth", 120);
        PlayerPrefs.SetString("currWeapon", "Shotgun");
        StartFloor(1234);
        Assert.Equal(150, Player.GetComponent<Health>().maxHealth);
        Assert.Equal("120", On<GUIController>("GUIControl").healthText.text);
        Assert.Equal("Shotgun", Player.GetComponent<WeaponManager>().currWeaponAtt.wName);
        // Music must start exactly once even though several objects start with the floor.
        Assert.Single(FMOD_StudioSystem.Played, e => e.path == "event:/music/medical" && e.playing);

        Press(KeyCode.Escape);
        Assert.Equal(0, Time.timeScale);
        Assert.True(On<PauseGame>("GameControl").pauseMenu.gameObject.activeSelf);
        Vector3 at = Player.transform.position;
        Input.SetAxis("Vertical", 1);
        Host.Run(0.2f);
        // While paused, holding forward for 0.2 seconds must not move the player at all.
        Assert.Equal(at, Player.transform.position);
        Input.SetAxis("Vertical", 0);
        Press(KeyCode.Escape);
        Assert.Equal(1, Time.timeScale);
        Assert.False(On<PauseGame>("GameControl").pauseMenu.gameObject.activeSelf);
        // Unpausing is followed by an analytics event whose data has a "Level 1" key.
        Assert.Contains(UnityEngine.Cloud.Analytics.UnityAnalytics.Events, e => e.data.ContainsKey("Level 1"));

        Host.Frame();
        Press(KeyCode.Escape);
        GameObject.Find("ExitButton").GetComponent<Button>().OnPointerClick(null);
        Assert.NotNull(GameObject.Find("FadeToBlackLayer(Clone)"));
        // The exit button first spawns a fade layer, and the menu scene is loaded only after it
        // has run for a second.
        Host.Run(1f);
        Assert.Equal(MenuScenes.Menu, Application.loadedLevelName);
    }

    static string[] Events() => On<GUIController>("GUIControl").eventLog.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
    /// <summary>
    /// Picks the first elevator door whose isExit matches; the floor has two, checked in G1.
    /// </summary>
    static DoorControlElevator Elevator(bool exit) => GameObject.FindGameObjectsWithTag("DoorElevator").Select(g => g.GetComponent<DoorControlElevator>()).First(d => d.isExit == exit);
    /// <summary>
    /// The tenth of a second lets triggers at the new position react before the caller asserts.
    /// </summary>
    static void Teleport(Vector3 to) { Player.transform.position = to; Host.Run(0.1f); }

    [Fact]
    public void G7_TheExitStaysLockedUntilTheLastRoomIsCleared()
    {
        StartFloor(1234);
        Host.Run(3f);
        DoorControlElevator entrance = Elevator(false), exit = Elevator(true);
        Assert.Contains(FMOD_StudioSystem.Played, e => e.path == "event:/doors/elevator_open" && e.position == entrance.transform.position);
        // The entrance elevator opens when the floor starts, but the exit stays shut.
        Assert.DoesNotContain(FMOD_StudioSystem.Played, e => e.path == "event:/doors/elevator_open" && e.position == exit.transform.position);

        Teleport(exit.transform.position);
        Assert.Contains("The elevator is locked", Events());
        Teleport(entrance.transform.position + Vector3.up);

        GameObject[] lastRoom = GameObject.FindGameObjectsWithTag("Enemy").Where(e => e.GetComponent<AI_PlacementVars>().GetIsInFinalRoom()).ToArray();
        Assert.NotEmpty(lastRoom);
        // All but one of the final-room enemies are killed first, to show that the exit does not
        // unlock early.
        foreach (GameObject enemy in lastRoom.Skip(1)) enemy.GetComponent<Health>().ChangeCurHealth(-1000);
        Host.Frame();
        Assert.DoesNotContain("The exit is unlocked", Events());
        lastRoom[0].GetComponent<Health>().ChangeCurHealth(-1000);
        Host.Frame();
        Assert.Contains("The exit is unlocked", Events());
        Teleport(exit.transform.position);
        Assert.Contains(FMOD_StudioSystem.Played, e => e.path == "event:/doors/elevator_open" && e.position == exit.transform.position);
    }

    internal static void ThrowTheExitSwitch()
    {
        Transform exit = GameObject.Find("EndPoint(Clone)").transform;
        Teleport(exit.position + new Vector3(1, 0.5f, 0));
        // A 5-point melee hit sent from beside the switch, at the player's position, is what
        // throws it.
        exit.GetComponent<Hit_Manager>().SendHit(5, "Melee", exit.position, Player.transform.position, 0);
        Host.Run(0.3f);
    }

    [Fact]
    public void G8_TheExitSwitchLeadsToTheNextFloor()
    {
        // The next floor's seed is saved ahead of time so the following build can be checked
        // against it.
        PlayerPrefs.SetInt("currentBuildingFloorSeed1", 77);
        StartFloor(1234);
        Player.GetComponent<PlayerInventory>().ChangeCredsInventory(30);
        ThrowTheExitSwitch();
        Assert.True(On<GUIController>("GUIControl").postGamePopup.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("currentBuildingCurrentFloor"));
        // Creds collected on the floor are written to the saved total once the floor is finished.
        Assert.Equal(30, PlayerPrefs.GetInt("Creds"));
        Assert.Equal("Pistol", PlayerPrefs.GetString("currWeapon"));
        Assert.Contains(FMOD_StudioSystem.Played, e => e.path == "event:/MusicControllerGameplay/endLevelMusicID");

        MouseClick(GameObject.Find("ContinueButton").transform);
        Host.Run(0.5f);
        Assert.Equal(GameplayScene.Name, Application.loadedLevelName);
        Host.Run(4f);
        // Continuing rebuilds the gameplay scene for floor 1, which must use the saved seed 77.
        Assert.Equal(77, GameObject.Find("world").GetComponent<MapGeneration>().GetWorldSeed());
    }

    [Fact]
    public void G8_TheLastFloorCompletesTheBuildingAndReturnsToTheBunker()
    {
        PlayerPrefs.SetInt("currentBuildingSpawnIndex", 1);
        PlayerPrefs.SetInt("isCurrentlyRunning", 1);
        // Floor 1 of 2 is the last floor, so the switch finishes the whole building.
        StartFloor(1234, floor: 1, floors: 2);
        ThrowTheExitSwitch();
        // The spawn index 1 is recorded in the completed list between commas.
        Assert.Equal(",1,", PlayerPrefs.GetString("MapBunkersCompleted"));
        Assert.Equal(0, PlayerPrefs.GetInt("isCurrentlyRunning"));
        Assert.Contains(FMOD_StudioSystem.Played, e => e.path == "event:/MusicControllerGameplay/endRaidMusicID");
        GameObject.Find("ContinueButton").GetComponent<Button>().OnPointerClick(null);
        Host.Run(0.5f);
        Assert.Equal(BunkerScene.Name, Application.loadedLevelName);
    }

    [Fact]
    public void G10_TheCheatPanelAndKeys()
    {
        StartFloor(1234);
        CheatMenuController panel = On<CheatMenuController>("CheatPanel");
        Press(KeyCode.Alpha0);
        // Without cheats, pressing 0 leaves the panel at y 2000 instead of moving it to its home
        // position.
        Assert.Equal(2000f, ((RectTransform)panel.transform).anchoredPosition.y);

        Host.LoadScene(GameplayScene.Name);
        // The flag is set after the load but before any frame runs, so the panel sees cheats on
        // when it starts.
        On<CheatsActive>("GameControl").cheatsActive = true;
        Host.Run(4f);
        panel = On<CheatMenuController>("CheatPanel");
        Press(KeyCode.Alpha0);
        Assert.Equal(panel.homePos, ((RectTransform)panel.transform).anchoredPosition);
        GameObject.Find("GodModeButton").GetComponent<Button>().OnPointerClick(null);
        Player.GetComponent<Health>().Hit(50);
        // With god mode on, a 50-point hit leaves health at 100.
        Assert.Equal(100, Player.GetComponent<Health>().GetCurrentHealth());

        Press(KeyCode.Alpha0);
        GameObject.Find("GiveShotgunButton").GetComponent<Button>().OnPointerClick(null);
        Assert.Equal("Shotgun", Player.GetComponent<WeaponManager>().currWeaponAtt.wName);
        int guards = GameObject.FindObjectsOfType(typeof(AI_Movement)).Length;
        GameObject.Find("SpawnGuardButton").GetComponent<Button>().OnPointerClick(null);
        Assert.Equal(guards + 1, GameObject.FindObjectsOfType(typeof(AI_Movement)).Length);
        GameObject.Find("SprintButton").GetComponent<Button>().OnPointerClick(null);
        Input.Set("Sprint", true);
        // The sprint sound must play once, even though the key is held past the sprint's end.
        Host.Run(7f); // a six-second sprint, held on past its end
        Input.Set("Sprint", false);
        Assert.Single(FMOD_StudioSystem.Played, e => e.path.EndsWith("/sprint"));
        Assert.Empty(Debug.Errors);

        ThrowTheExitSwitch();
        GameObject.Find("ContinueButton").GetComponent<Button>().OnPointerClick(null);
        Host.Run(4.5f);
        // The Shotgun given by the cheat carries over to the next floor.
        Assert.Equal("Shotgun", Player.GetComponent<WeaponManager>().currWeaponAtt.wName);
        Assert.Empty(Debug.Errors);

        // The new floor's controller starts with cheats off, so they are turned on again before
        // the 1 key is pressed.
        On<CheatsActive>("GameControl").cheatsActive = true;
        Press(KeyCode.Alpha1);
        Host.Run(2.2f);
        Assert.Equal(BunkerScene.Name, Application.loadedLevelName);
    }
}

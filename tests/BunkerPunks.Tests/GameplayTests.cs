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
    public static void StartFloor(int seed, int floor = 0, int floors = 2, string type = "Level_Medical")
    {
        PlayerPrefs.SetInt("currentBuildingFloorSeed" + floor, seed);
        PlayerPrefs.SetString("currentBuildingFloorType" + floor, type);
        PlayerPrefs.SetInt("currentBuildingTotalFloors", floors);
        PlayerPrefs.SetInt("currentBuildingCurrentFloor", floor);
        PlayerPrefs.SetInt("CurrentDifficultyLevel", 1);
        Program.Setup();
        Host.LoadScene(GameplayScene.Name);
        Host.Run(4f);
    }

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
        PlayerPrefs.FilePath = prefsFile;
        StartFloor(1234);
        Assert.Equal(first, Floor());
        StartFloor(99);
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
        Assert.All(enemies, e => Assert.InRange(1, e.GetComponent<AI_PlacementVars>().minLevel, e.GetComponent<AI_PlacementVars>().maxLevel));
        Assert.Contains(Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>(), t => t.name == "Chest_2(Clone)");
        Assert.Contains(Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>(), t => t.name == "Crate(Clone)");

        GameObject carrier = enemies.First(e => e.GetComponent<AI_DropManager>() != null);
        carrier.GetComponent<Health>().ChangeCurHealth(-1000);
        Host.Frame();
        Assert.NotNull(GameObject.Find("RedKeycard(Clone)"));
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
        Assert.Single(FMOD_StudioSystem.Played, e => e.path == "event:/music/medical" && e.playing);

        Press(KeyCode.Escape);
        Assert.Equal(0, Time.timeScale);
        Assert.True(On<PauseGame>("GameControl").pauseMenu.gameObject.activeSelf);
        Vector3 at = Player.transform.position;
        Input.SetAxis("Vertical", 1);
        Host.Run(0.2f);
        Assert.Equal(at, Player.transform.position);
        Input.SetAxis("Vertical", 0);
        Press(KeyCode.Escape);
        Assert.Equal(1, Time.timeScale);
        Assert.False(On<PauseGame>("GameControl").pauseMenu.gameObject.activeSelf);
    }
}

/*
 * Drives the main menu, the upgrade station and the older standalone scripts through whole scenes,
 * using simulated clicks, pointer events, keys and mouse input. Assertions read the sounds
 * recorded by FMOD_StudioSystem.Played, the events in UnityAnalytics.Events, PlayerPrefs and the
 * loaded level name. Each helper runs at least one frame after its input, so the scripts' Update
 * has reacted before the next assert.
 */
using System.IO;
using System.Linq;
using BunkerPunks.Start;
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu, the old upgrade station, UI effects, analytics and the older scripts.</summary>
public class MenuTests : TestBase
{
    /// <summary>
    /// Looks an object up by name and fails with a null reference if no active object has that
    /// name.
    /// </summary>
    static T On<T>(string name) => GameObject.Find(name).GetComponent<T>();
    /// <summary>
    /// Calls the Button's click handler directly with no event data, then runs a frame so that
    /// sounds and scene changes queued by the click can happen.
    /// </summary>
    static void Click(string name) { GameObject.Find(name).GetComponent<Button>().OnPointerClick(null); Host.Frame(); }

    /// <summary>
    /// Program.Setup has to run before the scene loads; 0.2 s is then enough for the menu's
    /// start-up music and analytics.
    /// </summary>
    static void Open(string scene)
    {
        Program.Setup();
        Host.LoadScene(scene);
        Host.Run(0.2f);
    }

    [Fact]
    public void X_TheStartOpensOnTheMainMenuWhoseButtonsGoToTheirScenes()
    {
        Open(MenuScenes.Menu);
        Assert.False(Application.isQuitting);
        Assert.Contains(FMOD_StudioSystem.Played, e => e.path.StartsWith("event:/MusicController_FMOD/song") && e.playing);
        Assert.Contains(FMOD_StudioSystem.Played, e => e.path == "event:/MusicController_FMOD/ambienceID" && e.playing);
        Click("MerchantsButton");
        Assert.Contains(FMOD_StudioSystem.Played, e => e.path == "event:/ui/btn_normal");
        Host.Run(0.2f);
        Assert.Equal(MetaScenes.Merchants, Application.loadedLevelName);

        // The menu is reloaded so the Continue button starts again from its first state.
        Host.LoadScene(MenuScenes.Menu);
        Host.Frame();
        Click("ContinueButton");
        Host.Run(0.2f);
        // Without the HasSeenBunker key, Continue is expected to leave the menu loaded; once the
        // key is 1, the same click loads the bunker scene.
        Assert.Equal(MenuScenes.Menu, Application.loadedLevelName);
        PlayerPrefs.SetInt("HasSeenBunker", 1);
        Host.LoadScene(MenuScenes.Menu);
        Host.Frame();
        Click("ContinueButton");
        Host.Run(0.2f);
        Assert.Equal(BunkerScene.Name, Application.loadedLevelName);
    }

    /// <summary>The mouse over an EZ GUI button, through the camera, pressed and released.</summary>
    static void PointAndClick(string button)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(GameObject.Find(button).transform.position);
        Input.SetMouseButton(0, true);
        // The press and the release happen in separate frames, so a script that checks the button
        // in Update sees each change once.
        Host.Frame();
        Input.SetMouseButton(0, false);
        Host.Frame();
    }

    [Fact]
    public void G11_TheChosenUpgradeReachesThePlayerOfTheNextFloor()
    {
        // A fixed building seed and a fixed floor seed make the upgrades offered at the station
        // the same on every run.
        PlayerPrefs.SetInt("currentBuildingFloorSeed1", 77);
        GameplayTests.StartFloor(1234);
        GameObject.FindGameObjectWithTag("Player").GetComponent<Health>().Hit(20);
        GameplayTests.ThrowTheExitSwitch();
        Host.LoadScene(MenuScenes.Station);
        Host.Run(0.2f);
        var stats = On<UpgradeMenuPlayerStatsControl>("PlayerStats");
        // The player took 20 damage out of 100 before the exit, so the station is expected to show
        // "80/100".
        Assert.Equal(new[] { "80/100", "60", "0" }, new[] { stats.healthText, stats.ammoCurrText, stats.ammoAltText }.Select(t => t.Text));
        Assert.Equal("IncreaseMaxHealth", GameObject.Find("UpgradeButton1").transform.Find("UpgradeNameText").GetComponent<SpriteText>().Text);
        // Single finds the one button labelled "Sprinter" among UpgradeButton1 to 5 and fails if
        // none or more than one carries that label.
        string sprinter = Enumerable.Range(1, 5).Select(i => "UpgradeButton" + i).Single(b => GameObject.Find(b).transform.Find("UpgradeNameText").GetComponent<SpriteText>().Text == "Sprinter");

        PointAndClick(sprinter);
        PointAndClick("NextButton");
        Assert.Empty(Debug.Errors);
        Host.Run(0.1f);
        Assert.Equal(GameplayScene.Name, Application.loadedLevelName);
        // Four seconds let the next floor load and its player spawn before its components are
        // read.
        Host.Run(4f);
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // Sprinter is expected to give a speed modifier of 0.2, to three decimals, while the 80
        // health carries over unchanged from the last floor.
        Assert.Equal(0.2f, player.GetComponent<FPSWalkerEnhanced>().GetSpeedModifier(), 3);
        Assert.Equal(80, player.GetComponent<Health>().currentHealth);
    }

    [Fact]
    public void X1_UiEffectsAndTheExitToTheMenu()
    {
        Open(MenuScenes.Menu);
        var pop = On<RectTransSizeFX>("MerchantsButton");
        Vector2 size = ((RectTransform)pop.transform).sizeDelta;
        // Entering the button plays the rollover sound at once; 0.3 s later it has grown, and 1 s
        // after leaving it is back to its start width.
        Enter(pop);
        Assert.Equal("event:/ui/btn_rollover_main", FMOD_StudioSystem.Played.Last().path);
        Host.Run(0.3f);
        Assert.True(((RectTransform)pop.transform).sizeDelta.x > size.x);
        Leave(pop);
        Host.Run(1f);
        Assert.Equal(size.x, ((RectTransform)pop.transform).sizeDelta.x, 0);

        Text title = On<Text>("Title");
        Color start = title.color;
        Enter(title);
        // Up to 30 frames are run while hovered, and the title's colour must change in at least
        // one of them; leaving restores the starting colour at once.
        Assert.Contains(Enumerable.Range(0, 30).Select(_ => { Host.Frame(); return title.color; }), c => c != start);
        Leave(title);
        Assert.Equal(start, title.color);

        RectTransform credits = On<ScrollingText>("CreditsPanel").textRect;
        // Clicking Credits opens the panel and starts the scroll, so the text is higher after 0.5
        // s.
        MouseClick(GameObject.Find("CreditsButton").transform);
        float y = credits.anchoredPosition.y;
        Host.Run(0.5f);
        Assert.True(credits.anchoredPosition.y > y);
        // Escape is expected both to put the text back at or below its starting height and to hide
        // the panel.
        Press(KeyCode.Escape);
        Assert.True(credits.anchoredPosition.y <= y, "Escape stops the scroll at its start");
        Assert.False(GameObject.Find("Canvas").transform.Find("CreditsPanel").gameObject.activeSelf);

        Assert.Equal("ContinueButton", On<ToolTip>("ContinueButton").GetToolTipText());
        // After one click the button turns non-interactable, and the click sound is recorded
        // exactly once across the whole test.
        Click("MerchantsButton");
        Assert.False(On<Button>("MerchantsButton").interactable);
        Assert.Single(FMOD_StudioSystem.Played, e => e.path == "event:/ui/btn_normal");
    }

    [Fact]
    public void X2_AnalyticsEventsAndTheVictoryLoadout()
    {
        // These loadout prefs are set before the menu opens, and the Victory event later reports
        // them.
        PlayerPrefs.SetString("headArmor", "Helmet");
        PlayerPrefs.SetString("altWeapon", "Shotgun");
        Open(MenuScenes.Menu);
        Assert.Equal("YOUR_UNITY_ANALYTICS_PROJECT_ID", UnityAnalytics.ProjectId);
        Assert.Contains(UnityAnalytics.Events, e => e.name == "Bunker Punks Progression" && e.data.ContainsKey("Main Menu"));

        // SimSaveLoad is added before EndGameSceneEvent so that it is present when the event
        // script starts on the next frame.
        var victory = new GameObject("Victory");
        victory.AddComponent<SimSaveLoad>();
        victory.AddComponent<EndGameSceneEvent>();
        Host.Frame();
        var loadout = UnityAnalytics.Events.Last();
        Assert.Equal("Victory", loadout.name);
        Assert.Equal("Helmet", loadout.data["headArmor"]);
        Assert.Equal("Shotgun", loadout.data["altWeapon"]);
    }

    [Fact]
    public void X2_ScreenshotsDatesAndTime()
    {
        // Screenshots go into the test's temporary prefs folder, which Dispose deletes.
        string folder = Path.Combine(Path.GetDirectoryName(prefsFile), "shots");
        Program.Setup();
        Host.LoadScene(MenuScenes.Menu);
        var shots = On<ScreenshotCapture>("GameControl");
        shots.folder = folder;
        shots.screenshotsEnabled = true;
        // P is held for 0.1 s, and six screenshot files are expected.
        Input.Set(KeyCode.P, true);
        Host.Run(0.1f);
        Input.Set(KeyCode.P, false);
        Assert.Equal(6, Directory.GetFiles(folder).Length);
        // Each file is a binary PPM, three bytes per pixel plus its text header; for example, at
        // 640×480 that is 921600 + 15 = 921615 bytes.
        Assert.Equal(3 * Screen.width * Screen.height + ("P6\n" + Screen.width + " " + Screen.height + "\n255\n").Length, new FileInfo(Directory.GetFiles(folder)[0]).Length);

        var date = new GameObject("Clock").AddComponent<TimeAndDate>();
        Assert.Equal(System.DateTime.Now.Year, date.GetCurrentYear());
        var timer = date.gameObject.AddComponent<GameTimer>();
        Host.Run(1f);
        // The range allows for frame steps around the one second that was run.
        Assert.InRange(timer.GetCurrentTime(), 0.9f, 1.3f);
    }

    [Fact]
    public void X3_OlderScriptsDoWhatTheirCodeSays()
    {
        // The camera stays at the origin, so the spark at z = 5 moves toward it along z.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        var spark = new GameObject("Spark");
        spark.transform.position = new Vector3(0, 0, 5);
        spark.AddComponent<ParticleMoveTowardsCam>();
        spark.AddComponent<DestroyAfterTime>().lifeSpan = 0.5f;
        new GameObject("Cursor").AddComponent<LockCursorToScreen>();
        new GameObject("Pointer").AddComponent<MousePointerHide>();
        var lamp = new GameObject("Lamp");
        lamp.AddComponent<Light>();
        var flicker = lamp.AddComponent<LightFlicker>();
        flicker.oddsOfFlickering = 100;
        Host.Frame();
        // One frame is expected to move the spark 0.2 units closer, from 5 to 4.8.
        Assert.Equal(4.8f, spark.transform.position.z, 3);
        Assert.True(Screen.lockCursor);
        Assert.False(Screen.showCursor);
        bool sawOff = false;
        // With odds of 100, at least one of the 120 frames should find the light off.
        for (int i = 0; i < 120; i++) { Host.Frame(); sawOff |= !lamp.GetComponent<Light>().enabled; }
        Assert.True(sawOff, "the light flickers off");
        // Unity's bool conversion of an object is false once it is destroyed; after all these
        // frames, DestroyAfterTime with its 0.5 s life is expected to have removed the spark.
        Assert.False(spark);
    }
}

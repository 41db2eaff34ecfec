/*
 * Drives the bunker scene through its UI and checks the results in scene objects, PlayerPrefs keys
 * and the sounds recorded by the FMOD stub. Most tests start the scene with StartBunker and then
 * find components by the name of their GameObject. They press buttons by calling OnPointerClick
 * directly and then advancing one frame, and use MouseClick, Enter, Leave and Press from TestBase
 * for the other input. Runs and deaths are simulated by saving a runner, starting a new run and
 * reloading the scene. The restart test resets the host and reads the same prefs file again.
 */
using System.Linq;
using BunkerPunks.Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The bunker scene, "RecruitPunks", as the start builds it.</summary>
public class BunkerTests : TestBase
{
    /// <summary>
    /// Number of room tiles, taken from BunkerScene so that indexes such as Tiles - 1 follow the
    /// scene.
    /// </summary>
    const int Tiles = BunkerScene.Tiles;
    /// <summary>
    /// Looks the object up again on every call, so it finds the objects a scene reload has made
    /// rather than stale ones.
    /// </summary>
    static T On<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// Every test that uses this begins from the scene after half a second of running.
    /// </summary>
    static void StartBunker()
    {
        StartAt(BunkerScene.Name);
        Host.Run(0.5f);
    }

    [Fact]
    public void B1_NewGameLaysOutTheStartingBunker()
    {
        StartBunker();
        Assert.Empty(Debug.Errors);
        RoomManager rooms = On<RoomManager>("SimGameControl");
        // Maps each tile to its room, drops tiles with no room, and keeps the room names; three
        // rooms are expected at the start.
        string[] built = rooms.rooms.Select(r => r.GetComponent<RoomAttributes>().GetRoom()).Where(r => r != null).Select(r => r.name).ToArray();
        Assert.Equal(3, built.Length);
        Assert.Contains("Quarters", built);
        Assert.Equal(3, On<CharacterManager>("SimGameControl").GetCurrentCharacterCount());
        Assert.Equal("500", On<SimGUIControl>("GUIControl").credsText.text);
        // With rooms on tiles 0 to 2, tile 3 is the one empty tile placed on screen, and the last
        // tile sits above y 1000, out of view.
        Assert.True(((RectTransform)rooms.rooms[Tiles - 1]).anchoredPosition.y > 1000, "tiles past the available ones are hidden");
        Assert.True(((RectTransform)rooms.rooms[3]).anchoredPosition.y < 1000, "one empty tile shows");
        Assert.True(GameObject.Find("TutorialPanel").activeSelf);
        Assert.Equal(1, On<SimSaveLoad>("SimGameControl").GetHasSeenBunker());
    }

    static RoomAttributes Tile(int i) => On<RoomManager>("SimGameControl").rooms[i].GetComponent<RoomAttributes>();
    static BunkerAttributes Bunker => On<BunkerAttributes>("SimGameControl");
    /// <summary>
    /// Calls the button's handler without going through the input module's hit test, then runs one
    /// frame so the frame's updates after the click are seen.
    /// </summary>
    static void Click(Component c) { c.GetComponent<Button>().OnPointerClick(null); Host.Frame(); }
    /// <summary>
    /// Path of the most recent sound event; throws if none has played.
    /// </summary>
    static string LastSound => FMOD_StudioSystem.Played.Last().path;

    [Fact]
    public void B2_BuildARoomOnAnEmptyTileForCreds()
    {
        StartBunker();
        Click(Tile(3));
        RoomPanelController panel = On<SimGUIControl>("GUIControl").roomSelectionPanel.GetComponent<RoomPanelController>();
        Assert.True(panel.gameObject.activeSelf);
        // The first choice whose Button is interactable; the next assert shows Lab is not offered
        // at the start.
        RoomButton free = panel.btns.Select(b => b.GetComponent<RoomButton>()).First(b => b.GetComponent<Button>().interactable);
        Assert.DoesNotContain(panel.btns, b => b.GetComponent<RoomButton>().GetRoomPrefab()?.name == "Lab");

        // With 150 creds the build fails and plays the cannot_build sound.
        Bunker.SetCreds(150);
        MouseClick(free);
        Assert.Null(Tile(3).GetRoom());
        Assert.Equal("event:/ui/bunker/cannot_build", LastSound);

        Bunker.SetCreds(500);
        // With 500 creds the build succeeds and leaves 300, so this room costs 200 (500 - 300).
        MouseClick(free);
        Assert.Equal(free.GetRoomPrefab(), Tile(3).GetRoom());
        Assert.Equal(300, Bunker.GetCreds());
        Assert.False(panel.gameObject.activeSelf);
        // The built room's name is saved under "Room" plus the tile index.
        Assert.Equal(free.GetRoomPrefab().name, PlayerPrefs.GetString("Room3"));
    }

    [Fact]
    public void B3_BuyAnUpgradeThenRaiseItsTier()
    {
        StartBunker();
        RoomAttributes quarters = Tile(0);
        // With no upgrade yet in slot 1, the slot's button opens the upgrade panel.
        Click(quarters.upgradeBtn1);
        RoomPanelController panel = On<SimGUIControl>("GUIControl").roomUpgradePanel.GetComponent<RoomPanelController>();
        Assert.True(panel.gameObject.activeSelf);
        MouseClick(panel.btns[0]);
        // Buying Bunks takes creds from 500 to 400, so it costs 100; it starts at tier 1 of 3.
        Assert.Equal("Bunks", quarters.GetUpgrade1().name);
        Assert.Equal(1, quarters.GetUpgrade1Tier());
        Assert.Equal("1/3", quarters.tierText1.text);
        Assert.Equal(400, Bunker.GetCreds());

        // Raising Bunks to tier 2 costs 200 (400 to 200).
        Click(quarters.upgradeBtn1);
        Assert.Equal(2, quarters.GetUpgrade1Tier());
        Assert.Equal(200, Bunker.GetCreds());
        // The third click leaves the tier at 2 and plays cannot_build; the saved tier stays 2.
        Click(quarters.upgradeBtn1);
        Assert.Equal(2, quarters.GetUpgrade1Tier());
        Assert.Equal("event:/ui/bunker/cannot_build", LastSound);
        Assert.Equal(2, PlayerPrefs.GetInt("Room0Upgrade1Tier"));
    }

    [Fact]
    public void B4_HoveringARoomShowsItsTooltip()
    {
        StartBunker();
        RoomInfoPanelController info = On<SimGUIControl>("GUIControl").roomInfoPanel.GetComponent<RoomInfoPanelController>();
        Vector3 home = info.transform.position;
        // The tooltip is still empty after half a second of hovering and filled by one second, so
        // it appears between 0.5 and 1 s into the hover.
        Enter(Tile(0));
        Host.Run(0.5f);
        Assert.Equal(string.Empty, info.nameText.text);
        Host.Run(0.5f);
        Assert.Equal("Quarters", info.nameText.text);
        Assert.Equal("The quarters.", info.descriptionText.text);
        // The panel moves away from its resting place while shown and goes back to it as soon as
        // the pointer leaves.
        Assert.NotEqual(home, info.transform.position);
        Leave(Tile(0));
        Assert.Equal(home, info.transform.position);
        Assert.Empty(Debug.Errors);
    }

    /// <summary>
    /// The punk's card, found by prefab name in the character display; First throws if no card
    /// matches.
    /// </summary>
    static CharacterInfoDisplay Card(string punk) => On<SimGUIControl>("GUIControl").characterDisplayContainer
        .Select(c => c.GetComponent<CharacterInfoDisplay>()).First(c => c.characterPrefab.name == punk);

    [Fact]
    public void B5_RoomAndUpgradeBonusesShowOnThePunkCards()
    {
        StartBunker();
        string punk = On<CharacterManager>("SimGameControl").GetCharacters()[0].name;
        int Health() => int.Parse(Card(punk).characterHealth.text);
        // Tiles 0 to 2 hold the three starting rooms, which may or may not include an Infirmary.
        // If none of them is one, an Infirmary is built on tile 3, and that build must raise the
        // punk's health by 1.
        RoomAttributes infirmary = Enumerable.Range(0, 3).Select(Tile).FirstOrDefault(t => t.GetRoom().name == "Infirmary");
        if (infirmary == null)
        {
            int before = Health();
            Click(Tile(3));
            Click(On<SimGUIControl>("GUIControl").roomSelectionPanel.GetComponent<RoomPanelController>().btns.First(b => b.GetComponent<RoomButton>().GetRoomPrefab().name == "Infirmary"));
            infirmary = Tile(3);
            Assert.Equal(before + 1, Health());
        }
        int health = Health();
        // The Medbay upgrade raises health by one more.
        Click(infirmary.upgradeBtn1);
        Click(On<SimGUIControl>("GUIControl").roomUpgradePanel.GetComponent<RoomPanelController>().btns[0]);
        Assert.Equal("Medbay", infirmary.GetUpgrade1().name);
        Assert.Equal(health + 1, Health());
    }

    [Fact]
    public void B6_EachCompletedBuildingRaisesTheRecruitmentOddsUntilAPunkIsRecruited()
    {
        StartBunker();
        float odds = On<RecruitmentManager>("SimGameControl").GetRecruitmentOdds();
        // Loops while the roster still has 3 punks, which means no punk has been recruited yet.
        // Each turn saves a runner, starts a new run and marks the building complete through a new
        // SaveGameManager. It then reloads the scene.
        for (int turn = 1; On<CharacterManager>("SimGameControl").GetCurrentCharacterCount() == 3; turn++)
        {
            // Fails if 49 turns pass with no recruit.
            Assert.True(turn < 50, "a punk is recruited in time");
            On<SimSaveLoad>("SimGameControl").SaveCurrentRunner(On<CharacterManager>("SimGameControl").GetCharacters()[0].name);
            On<SimSaveLoad>("SimGameControl").StartNewRun();
            new GameObject("GameControl").AddComponent<SaveGameManager>().SetCurrentBuildingAsComplete();
            Host.LoadScene(BunkerScene.Name);
            Host.Run(0.2f);
            float now = On<RecruitmentManager>("SimGameControl").GetRecruitmentOdds();
            // While nobody joins, each completed building raises the odds by exactly 2.
            if (On<CharacterManager>("SimGameControl").GetCurrentCharacterCount() == 3) Assert.Equal(odds + 2, now);
            odds = now;
        }
        var punks = On<CharacterManager>("SimGameControl").GetCharacters();
        Assert.DoesNotContain(punks, p => p.name == "Ace");
        // After a recruit the odds are back at their starting value, and the saved Roster lists 4
        // names separated by '|'.
        Assert.Equal(On<RecruitmentManager>("SimGameControl").startingRecruitmentOdds, odds);
        Assert.Equal(4, PlayerPrefs.GetString("Roster").Split('|').Length);
    }

    [Fact]
    public void B7_TheMapIsMadeFromTheSeedAndABunkerIsChosenToRaid()
    {
        StartBunker();
        // The map panel starts inactive, so it is reached through the Canvas's transform rather
        // than by a name search.
        MapPanelController map = GameObject.Find("Canvas").transform.Find("MapPanel").GetComponent<MapPanelController>();
        CorpBunkerAttributes[] bunkers = map.corporateBunkers.Select(b => b.GetComponent<CorpBunkerAttributes>()).ToArray();
        Assert.False(map.gameObject.activeSelf);
        Assert.False(bunkers[0].isLocked);
        Assert.True(bunkers[1].isLocked);
        Assert.Equal(3, bunkers[1].floors.Length);
        // Counts words in each bunker name: a name has 3 words, plus one more unless it is the
        // last bunker. For example, a name of 4 words that is not the last gives 4 - 1 = 3.
        Assert.All(bunkers, b => Assert.Equal(3, b.bunkerName.Split(' ').Length - (b.isLastBunker ? 0 : 1)));

        Click(GameObject.Find("MapButton").transform);
        Assert.True(map.gameObject.activeSelf);
        Enter(map.corporateBunkers[1]);
        Assert.Equal("Locked", map.mapInfoPanelDescriptionText.text);
        // Clicking a locked bunker saves nothing, so currentBuildingTotalFloors stays at 0.
        Click(map.corporateBunkers[1]);
        Assert.Equal(0, PlayerPrefs.GetInt("currentBuildingTotalFloors"));
        Leave(map.corporateBunkers[1]);

        Enter(map.corporateBunkers[0]);
        Assert.True(map.mapInfoPanel.gameObject.activeSelf);
        Assert.Equal(bunkers[0].bunkerName, map.mapInfoPanelNameText.text);
        Assert.Equal("Click to Raid", map.mapInfoPanelDescriptionText.text);
        Leave(map.corporateBunkers[0]);
        Assert.False(map.mapInfoPanel.gameObject.activeSelf);
        Click(map.corporateBunkers[0]);
        // Choosing bunker 0 saves its floor count and one floor type key per floor index.
        Assert.Equal(2, PlayerPrefs.GetInt("currentBuildingTotalFloors"));
        Assert.Equal(bunkers[0].floors[1].name, PlayerPrefs.GetString("currentBuildingFloorType1"));
        Assert.True(GameObject.Find("SelectRunnerPanel").activeSelf);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void B7_TheSameSeedMakesTheSameMap()
    {
        StartBunker();
        // One string of each bunker's name, first level seed and first floor. After a reload it
        // must match, so the map depends only on the saved seed.
        string Names() => string.Join(",", GameObject.Find("Canvas").transform.Find("MapPanel").GetComponent<MapPanelController>().corporateBunkers
            .Select(b => b.GetComponent<CorpBunkerAttributes>()).Select(b => b.bunkerName + b.levelSeeds[0] + b.floors[0].name));
        string first = Names();
        Host.LoadScene(BunkerScene.Name);
        Host.Run(0.2f);
        Assert.Equal(first, Names());
    }

    /// <summary>
    /// Opens the map, chooses bunker 0 by calling SetBunkerToRun instead of clicking it, runs a
    /// frame, and then clicks the runner card at the given index.
    /// </summary>
    static void PickRunner(int card)
    {
        Click(GameObject.Find("MapButton").transform);
        MapPanelController map = GameObject.Find("MapPanel").GetComponent<MapPanelController>();
        map.SetBunkerToRun(map.corporateBunkers[0]);
        Host.Frame();
        Click(On<SimGUIControl>("GUIControl").characterSelectDisplayContainer[card]);
    }

    [Fact]
    public void B8_PickARunnerAndEquipArmour()
    {
        StartBunker();
        PickRunner(1);
        string runner = On<CharacterManager>("SimGameControl").GetCharacters()[1].name;
        Assert.Equal(runner, PlayerPrefs.GetString("CurrentRunner"));
        // The selection voice line was started exactly once.
        Assert.Contains(FMOD_StudioSystem.Played, e => e.path == "event:/vo/molly_pop/select" && e.starts == 1);
        EquipPanelController equip = On<EquipPanelController>("EquipPanel");
        Assert.Equal(runner, equip.characterNameText.text);

        // Single fails unless the armour list holds exactly one button, the helmet.
        RectTransform helmet = equip.buttonContainer.Cast<Transform>().Select(t => (RectTransform)t).Single();
        Assert.Equal("Helmet", helmet.Find("NameText").GetComponent<Text>().text);
        Click(helmet);
        Assert.Equal("Helmet", On<EquipmentManager>("SimGameControl").GetCurrentHeadArmor().name);
        Enter(equip.headSlot);
        Assert.Equal("Helmet", Object.FindObjectOfType<ItemInfoPanelController>().nameText.text);
        Leave(equip.headSlot);
        // A second click on the helmet takes it off again, so the head slot then reads Empty.
        Click(helmet);
        Enter(equip.headSlot);
        Assert.Equal("Empty", Object.FindObjectOfType<ItemInfoPanelController>().nameText.text);
        Leave(equip.headSlot);

        Enter(equip.footSlot);
        Assert.Equal("Empty", Object.FindObjectOfType<ItemInfoPanelController>().nameText.text);
        Leave(equip.footSlot);
        // Leaving a slot clears the item info panel's name.
        Assert.Equal(string.Empty, Object.FindObjectOfType<ItemInfoPanelController>().nameText.text);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void B9_StartingTheRunSavesTheLoadoutAndLoadsGameplay()
    {
        StartBunker();
        PickRunner(0);
        EquipPanelController equip = On<EquipPanelController>("EquipPanel");
        Click(equip.buttonContainer.GetChild(0));
        Click(GameObject.Find("StartRunButton").transform);
        Assert.Equal("Helmet", PlayerPrefs.GetString("headArmor"));
        Assert.Equal(1, PlayerPrefs.GetInt("isCurrentlyRunning"));
        // Only bunker UI sounds are considered, so any other sound played after the click does not
        // hide start_run.
        Assert.Equal("event:/ui/bunker/start_run", FMOD_StudioSystem.Played.Last(e => e.path.StartsWith("event:/ui/bunker")).path);
        Assert.NotNull(GameObject.Find("FadeToBlackLayer(Clone)"));
        // After one second the bunker is still loaded and after 1.2 s Gameplay is, so the scene
        // change happens between the two.
        Host.Run(1f);
        Assert.Equal(BunkerScene.Name, Application.loadedLevelName);
        Host.Run(0.2f);
        Assert.Equal("Gameplay", Application.loadedLevelName);
        // The generated world uses the seed saved for floor 0.
        Assert.Equal(PlayerPrefs.GetInt("currentBuildingFloorSeed0"), GameObject.Find("world").GetComponent<MapGeneration>().GetWorldSeed());
    }

    /// <summary>The runner leaves on a run and the bunker scene starts again without the building completed: the runner fell.</summary>
    static void LoseARun(string runner)
    {
        On<SimSaveLoad>("SimGameControl").SaveCurrentRunner(runner);
        On<SimSaveLoad>("SimGameControl").StartNewRun();
        // Unlike B6, the building is not marked complete before this reload.
        Host.LoadScene(BunkerScene.Name);
        Host.Run(0.2f);
    }

    [Fact]
    public void B10_AFallenRunnerGetsAnEpitaphAndTheLastOneEndsTheGame()
    {
        StartBunker();
        Transform gameOver = On<SimGUIControl>("GUIControl").gameOverPanel;
        // The game-over panel's resting place, 2000 units left of where it starts; the asserts
        // show it moves there only after the last punk falls.
        Vector3 home = gameOver.position - new Vector3(2000, 0, 0);
        string[] punks = On<CharacterManager>("SimGameControl").GetCharacters().Select(c => c.name).ToArray();
        LoseARun(punks[0]);
        Assert.Equal(punks[0] + " has died.", On<EpitaphPanelController>("EpitaphPanel").headerText.text);
        Assert.Equal(2, On<CharacterManager>("SimGameControl").GetCurrentCharacterCount());
        Assert.Equal(punks[0], On<CharacterManager>("SimGameControl").GetDeadCharacters().Single().name);
        // The two survivors are shown first, in their original order.
        Assert.Equal(punks.Skip(1), On<SimGUIControl>("GUIControl").characterDisplayContainer.Take(2).Select(c => c.GetComponent<CharacterInfoDisplay>().characterPrefab.name));
        Assert.NotEqual(home, On<SimGUIControl>("GUIControl").gameOverPanel.position);

        LoseARun(punks[1]);
        LoseARun(punks[2]);
        EpitaphPanelController epitaph = On<EpitaphPanelController>("EpitaphPanel");
        Assert.Equal(punks[2] + " has died.", epitaph.headerText.text);
        // The last epitaph shows a single "+10%" buff: the first icon is on and the second is off.
        Assert.Equal("+10%", epitaph.buff1Text.text);
        Assert.True(epitaph.icon1.enabled);
        Assert.False(epitaph.icon2.enabled);
        Assert.Equal(home, On<SimGUIControl>("GUIControl").gameOverPanel.position);
        Assert.Contains(UnityEngine.Cloud.Analytics.UnityAnalytics.Events, e => e.name == "Game Over");
        Click(GameObject.Find("MainMenuButton").transform);
        Assert.Equal("MainMenu", Application.loadedLevelName);

        // a new game from the merchants: a fresh bunker
        int seed = PlayerPrefs.GetInt("GameSeed"), games = PlayerPrefs.GetInt("TotalGamesPlayed");
        Click(GameObject.Find("MerchantsButton").transform);
        Host.Run(0.2f);
        Click(GameObject.Find("NewGameButton").transform);
        Host.Run(1.2f);
        Assert.Equal(BunkerScene.Name, Application.loadedLevelName);
        Assert.Equal(3, On<CharacterManager>("SimGameControl").GetCurrentCharacterCount());
        Assert.Empty(On<CharacterManager>("SimGameControl").GetDeadCharacters());
        Assert.NotEqual(seed, PlayerPrefs.GetInt("GameSeed"));
        Assert.Equal(games + 1, PlayerPrefs.GetInt("TotalGamesPlayed"));
    }

    [Fact]
    public void B11_TheBunkerOutlivesARestart()
    {
        StartBunker();
        PickRunner(0);
        EquipPanelController equip = On<EquipPanelController>("EquipPanel");
        Click(equip.buttonContainer.GetChild(0));
        Click(equip.weaponTab);
        Click(equip.buttonContainer.Cast<Transform>().First(b => b.Find("NameText").GetComponent<Text>().text == "Pistol"));
        Click(Tile(3));
        Click(On<SimGUIControl>("GUIControl").roomSelectionPanel.GetComponent<RoomPanelController>().btns.First(b => b.GetComponent<Button>().interactable));
        Click(Tile(0).upgradeBtn1);
        Click(On<SimGUIControl>("GUIControl").roomUpgradePanel.GetComponent<RoomPanelController>().btns[0]);
        string[] rooms = Enumerable.Range(0, Tiles).Select(i => Tile(i).GetRoom()?.name).ToArray();
        string punks = string.Join(",", On<CharacterManager>("SimGameControl").GetCharacters().Select(c => c.name));
        int seed = On<SimSaveLoad>("SimGameControl").GetGameSeed();

        // After the reset, PlayerPrefs is pointed back at the same file, so the second start reads
        // what the first saved.
        Host.Reset();
        PlayerPrefs.FilePath = prefsFile;
        StartBunker();
        Assert.Equal(rooms, Enumerable.Range(0, Tiles).Select(i => Tile(i).GetRoom()?.name).ToArray());
        Assert.Equal("Bunks", Tile(0).GetUpgrade1().name);
        Assert.Equal("1/3", Tile(0).tierText1.text);
        // 500 creds, less 200 for the room and 100 for Bunks, leaves 200.
        Assert.Equal(200, Bunker.GetCreds());
        Assert.Equal(punks, string.Join(",", On<CharacterManager>("SimGameControl").GetCharacters().Select(c => c.name)));
        Assert.Equal(seed, On<SimSaveLoad>("SimGameControl").GetGameSeed());
        // On this second start the tutorial panel stays hidden.
        Assert.False(GameObject.Find("Canvas").transform.Find("TutorialPanel").gameObject.activeSelf);
        PickRunner(0);
        equip = On<EquipPanelController>("EquipPanel");
        Enter(equip.headSlot);
        Assert.Equal("Helmet", Object.FindObjectOfType<ItemInfoPanelController>().nameText.text);
        Enter(equip.weaponASlot);
        Assert.Equal("Pistol", Object.FindObjectOfType<ItemInfoPanelController>().nameText.text);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void B12_PanelsCloseOnEscapeAndOnAClickOutside()
    {
        StartBunker();
        Assert.True(GameObject.Find("TutorialPanel").activeSelf);
        Press(KeyCode.Escape);
        // Find gives null here, so after Escape the tutorial panel is no longer an active object.
        Assert.Null(GameObject.Find("TutorialPanel"));

        Click(Tile(3));
        GameObject panel = On<SimGUIControl>("GUIControl").roomSelectionPanel.gameObject;
        Assert.True(panel.activeSelf);
        // The button is held down at (5, 5) for one frame and then released without running
        // another frame; that press alone closes the room selection panel.
        Input.mousePosition = new Vector3(5, 5, 0);
        Input.SetMouseButton(0, true);
        Host.Frame();
        Input.SetMouseButton(0, false);
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void B12_TheResolutionDropDownSetsTheScreen()
    {
        StartBunker();
        Transform list = GameObject.Find("ResolutionList").transform;
        // One list entry per resolution that Screen reports.
        Assert.Equal(Screen.resolutions.Length, list.childCount);
        Click(GameObject.Find("ResolutionButton").transform);
        Transform option = list.Cast<Transform>().First(o => o.GetComponentInChildren<Text>().text == "1920 x 1080");
        Click(option);
        Assert.Equal(1920, Screen.width);
        Assert.Equal("1920 x 1080", GameObject.Find("ResolutionButton").GetComponentInChildren<Text>().text);
        // Puts the screen back to 1280 x 720 so the chosen resolution does not carry over.
        Screen.SetResolution(1280, 720, false);
    }
}

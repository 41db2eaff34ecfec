/*
 * Exercises the merchants' screen, the older tech-tree store and the city map through their
 * scenes, driven by clicks, pointer enter and exit events, keys and mouse positions. Tech is
 * seeded in PlayerPrefs before a scene opens, and purchases are checked by the Tech balance and
 * item locks they leave behind. City tests start from NewGamePrefs and sort buildings by row and
 * index, so the same building can be named on every run.
 */
using System.Linq;
using BunkerPunks.Start;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The merchants' screen, the old tech-tree store and the city map.</summary>
public class MetaTests : TestBase
{
    static T On<T>(string name) => GameObject.Find(name).GetComponent<T>();
    /// <summary>
    /// Invokes the Button's click handler on the component's object and runs a frame so that the
    /// purchase or scene change takes effect.
    /// </summary>
    static void Click(Component c) { c.GetComponent<Button>().OnPointerClick(null); Host.Frame(); }
    /// <summary>
    /// The most recent FMOD event path; this throws if nothing has played yet.
    /// </summary>
    static string LastSound => FMOD_StudioSystem.Played.Last().path;

    /// <summary>
    /// The tech balance has to be in PlayerPrefs before StartAt, which opens the main menu first so
    /// analytics start.
    /// </summary>
    static void Open(string scene, int tech)
    {
        PlayerPrefs.SetInt("Tech", tech);
        StartAt(scene);
        Host.Run(0.2f);
    }

    [Fact]
    public void M1_TheMerchantsScreenShowsTechAndTheUnlockedMerchants()
    {
        Open(MetaScenes.Merchants, 320);
        Assert.Equal("320", On<GUIControlWastelandMerch>("GameControl").techInventoryText.text);
        Assert.True(On<Button>("Merchant_Scrapper").enabled);
        Assert.False(On<Button>("Merchant_Medic").enabled);
        Assert.False(On<Image>("Merchant_Medic").enabled);
        // The tutorial panel shows on the first visit; the test expects it to be gone when the
        // scene is loaded a second time.
        Assert.True(GameObject.Find("TutorialPanel").activeSelf);
        Host.LoadScene(MetaScenes.Merchants);
        Host.Run(0.1f);
        Assert.Null(GameObject.Find("TutorialPanel"));
    }

    [Fact]
    public void M2_HoverAMerchantOpenTheStallAndHoverAnItem()
    {
        Open(MetaScenes.Merchants, 320);
        Enter(GameObject.Find("Merchant_Scrapper").transform);
        Assert.Equal("Scrapper Jo", On<MerchantInfoPanelController>("MerchantInfoPanel").merchantName.text);
        // Leaving the merchant parks the info panel at (10000, 10000), off screen, rather than
        // hiding it.
        Leave(GameObject.Find("Merchant_Scrapper").transform);
        Assert.Equal(new Vector2(10000, 10000), ((RectTransform)GameObject.Find("MerchantInfoPanel").transform).anchoredPosition);
        Click(GameObject.Find("Merchant_Scrapper").transform);
        StorePanelManager stall = On<StorePanelManager>("StorePanel");
        // The Scrapper's stall offers one bunker item, one punk and one weapon, in that order.
        Assert.Equal(new[] { "Lab", "Ace", "Shotgun" }, new[] { stall.item1Button, stall.item2Button, stall.item3Button }.Select(b => b.GetComponent<MerchantButtonAttributes>().ItemName));
        Assert.Equal(new[] { "Bunker", "Punk", "Weapon" }, new[] { stall.item1LabelText, stall.item2LabelText, stall.item3LabelText }.Select(t => t.text));
        Assert.Equal(Color.white, stall.item1PriceText.color);
        // The greeting is typed out over time: it is shorter than the full text straight after
        // opening and complete after 0.6 s.
        Assert.True(stall.itemDescriptionText.text.Length < "Welcome, punk.".Length);
        Host.Run(0.6f);
        Assert.Equal("Welcome, punk.", stall.itemDescriptionText.text);
        Enter(stall.item2Button);
        Assert.Equal("Ace", stall.itemNameText.text);
        Assert.Equal("event:/StorePanelManager/mouseOverSoundID", LastSound);
        Leave(stall.item2Button);
        // Leaving an item clears the name text to an empty string, not null.
        Assert.Equal(string.Empty, stall.itemNameText.text);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void M3_BuyingForTechUnlocksRefillsAndSaves()
    {
        // 400 tech before buying and 100 after shows that the Lab costs 300; buying it also adds
        // one to the bunker's starting population.
        Open(MetaScenes.Merchants, 400);
        Click(GameObject.Find("Merchant_Scrapper").transform);
        StorePanelManager stall = On<StorePanelManager>("StorePanel");
        int population = On<SimSaveLoad>("GameControl").GetBunkerStartingPopulation();
        Click(stall.item1Button);
        Assert.Equal(100, PlayerPrefs.GetInt("Tech"));
        Assert.False(On<SimSaveLoad>("GameControl").GetItemLocked("Lab"));
        Assert.Equal(population + 1, On<SimSaveLoad>("GameControl").GetBunkerStartingPopulation());
        // Buying shifts the stall's slots, so Ace moves into slot 1 and Doc Stitch fills slot 3.
        Assert.Equal("Ace", stall.item1Button.GetComponent<MerchantButtonAttributes>().ItemName);
        Assert.Equal("Doc Stitch", stall.item3Button.GetComponent<MerchantButtonAttributes>().ItemName);

        // The count of refusal sounds before the click is stored so that exactly one new refusal
        // can be checked, since earlier ones may already be recorded.
        int refused = FMOD_StudioSystem.Played.Count(e => e.path == "event:/StorePanelManager/cannotBuySoundID");
        Click(stall.item1Button);
        Assert.Equal(refused + 1, FMOD_StudioSystem.Played.Count(e => e.path == "event:/StorePanelManager/cannotBuySoundID"));
        Assert.True(On<SimSaveLoad>("GameControl").GetItemLocked("Ace"));
        // Doc Stitch takes the remaining 100 tech to 0, and buying it enables the Medic merchant.
        Click(stall.item3Button);
        Assert.Equal(0, PlayerPrefs.GetInt("Tech"));
        Assert.True(On<Button>("Merchant_Medic").enabled);

        // With 1000 tech added, two purchases from slot 1 leave 600, so they cost 400 together,
        // and slot 1 then shows "Sold Out".
        On<MetaStoreInventory>("GameControl").ChangeTechInventory(1000);
        Click(stall.item1Button);
        Click(stall.item1Button);
        Assert.Equal("Sold Out", stall.item1Button.GetComponent<MerchantButtonAttributes>().ItemName);
        Assert.Equal(600, PlayerPrefs.GetInt("Tech"));
    }

    [Fact]
    public void M4_StartANewGameFromTheMerchantsOrTheStore()
    {
        Open(MetaScenes.Merchants, 0);
        Click(GameObject.Find("NewGameButton").transform);
        Assert.Equal("Start New Game", UnityEngine.Cloud.Analytics.UnityAnalytics.Events.Last().name);
        // The new game loads the bunker scene after a delay; 1.1 s covers that delay.
        Host.Run(1.1f);
        Assert.Equal(BunkerScene.Name, Application.loadedLevelName);

        // IsNewGame is cleared first, so the 1 read below can only come from the store's Done
        // button.
        PlayerPrefs.SetInt("IsNewGame", 0);
        Host.LoadScene(MetaScenes.Store);
        Host.Frame();
        Click(GameObject.Find("DoneButton").transform);
        Assert.Equal(1, PlayerPrefs.GetInt("IsNewGame"));
        Assert.Equal(1, PlayerPrefs.GetInt("IsNewGameMap"));
        Assert.Equal("RecruitPunks", PlayerPrefs.GetString("ActiveScene"));
        Assert.Equal(BunkerScene.Name, Application.loadedLevelName);
    }

    [Fact]
    public void M5_TheOldStoreShowsSwitchesTabsAndSellsForTech()
    {
        Open(MetaScenes.Store, 350);
        Assert.True(GameObject.Find("TutorialPanel").activeSelf);
        StoreButton lab = On<StoreButton>("Store_Lab"), scanner = On<StoreButton>("Store_Scanner"), gym = On<StoreButton>("Store_Gym");
        Assert.False(lab.GetIsLocked());
        Assert.True(scanner.GetIsLocked());
        Assert.False(gym.GetIsPurchased());

        Enter(lab);
        Assert.Equal("Lab", On<MetaInfoPanelController>("InfoPanel").nameText.text);
        // The info panel shows the item's price as text; with 350 tech, the Lab's price of 300
        // leaves 50 after buying it.
        Assert.Equal("300", On<MetaInfoPanelController>("InfoPanel").priceText.text);
        Leave(lab);
        Assert.Equal(string.Empty, On<MetaInfoPanelController>("InfoPanel").nameText.text);

        // Opening the punks tab is expected to leave InfoPanel as the canvas's last child, which
        // the UI draws on top of the others.
        Click(GameObject.Find("PunksPanel").transform.Find("ButtonContainer/TabButton"));
        Assert.Equal("InfoPanel", GameObject.Find("Canvas").transform.GetChild(GameObject.Find("Canvas").transform.childCount - 1).name);

        // The test returns to the bunker tab before buying, so that the Lab button is the one
        // shown.
        Click(GameObject.Find("BunkerPanel").transform.Find("ButtonContainer/TabButton"));
        Click(lab);
        Assert.True(lab.GetIsPurchased());
        // Buying the Lab unlocks the Scanner, which depends on it.
        Assert.False(scanner.GetIsLocked());
        Assert.Equal("50", On<MetaGUIControl>("GUIControl").techInventoryText.text);
        Assert.Equal(50, PlayerPrefs.GetInt("Tech"));
        Assert.False(On<SimSaveLoad>("GUIControl").GetItemLocked("Lab"));

        // Ace cannot be bought in this state, so the button stays unpurchased and the
        // cannot-purchase sound plays.
        Click(On<StoreButton>("Store_Ace"));
        Assert.False(On<StoreButton>("Store_Ace").GetIsPurchased());
        Assert.Equal("event:/MetaGUIControl/soundIDCannotPurchase", LastSound);
        Assert.Empty(Debug.Errors);

        // With cheats on, R is expected to lock the bought Lab again.
        On<MetaGameControl>("GUIControl").cheatsEnabled = true;
        Press(KeyCode.R);
        Assert.True(On<SimSaveLoad>("GUIControl").GetItemLocked("Lab"));
    }

    [Fact]
    public void M5_ItemsForSaleOnANewGameShowTheirInfoAndOnlyBoughtOnesArePurchased()
    {
        // The unlocked list is a pipe-delimited string, and here it names only Ace.
        PlayerPrefs.SetString("UnlockedMetaItems", "|Ace|");
        Open(MetaScenes.Store, 0);
        Assert.True(On<StoreButton>("Store_Lab").canBeMousedOver);
        Assert.True(On<StoreButton>("Store_Ace").GetIsPurchased());
        // Portrait is expected to count as purchased even though it is absent from the unlocked
        // list.
        Assert.True(On<StoreButton>("Store_Portrait").GetIsPurchased());
        Assert.False(On<StoreButton>("Store_Lab").GetIsPurchased());
    }

    static void NewCity()
    {
        // NewGamePrefs runs before the scene loads so that the map finds new-game prefs and lays
        // out a fresh city.
        new GameObject("GameControl").AddComponent<SaveGameManager>().NewGamePrefs();
        Program.Setup();
        Host.LoadScene(MetaScenes.City);
        Host.Run(0.1f);
    }
    /// <summary>
    /// The sort key row × 10 + index orders buildings by row, then by index within a row, as long
    /// as each index is below 10; for example, row 2 index 3 gives 23.
    /// </summary>
    static BuildingInfo[] Buildings() => Object.FindObjectsOfType(typeof(BuildingInfo)).Cast<BuildingInfo>().OrderBy(b => b.GetSpawnRow() * 10 + b.GetSpawnIndex()).ToArray();
    static void PointAt(BuildingInfo b)
    {
        Camera cam = Camera.main;
        // The mouse is put at the centre of the building's collider on screen so that the map's
        // pointer check hits that building.
        Input.mousePosition = cam.WorldToScreenPoint(b.GetComponent<Collider>().bounds.center);
        Host.Frame();
    }

    [Fact]
    public void C1_ANewCityIsLaidOutAndTheSavedOneRestored()
    {
        // A fixed Random seed makes the generated city repeat from run to run.
        Random.seed = 7;
        NewCity();
        BuildingInfo[] city = Buildings();
        // Only row 1 starts active; the HQ is the single building in row 3, and row 2 holds two or
        // three buildings.
        Assert.All(city.Where(b => b.GetSpawnRow() == 1), b => Assert.True(b.GetIsActive()));
        Assert.All(city.Where(b => b.GetSpawnRow() > 1), b => Assert.False(b.GetIsActive()));
        Assert.Single(city, b => b.GetSpawnRow() == 3 && b.buildingType == BuildingInfo.BuildingType.HQ);
        Assert.InRange(city.Count(b => b.GetSpawnRow() == 2), 2, 3);
        // Names with positions give a fingerprint of the layout; reloading the scene must rebuild
        // exactly the same layout from the save.
        string layout = string.Join(",", city.Select(b => b.name + b.transform.position));

        Host.LoadScene(MetaScenes.City);
        Host.Run(0.1f);
        Assert.Equal(layout, string.Join(",", Buildings().Select(b => b.name + b.transform.position)));
        Press(KeyCode.Escape);
        Assert.Equal(MenuScenes.Menu, Application.loadedLevelName);
    }

    [Fact]
    public void C2_HoverABuildingThenAttackIt()
    {
        NewCity();
        // The first building is in row 1 and so can be attacked; the last is in the highest row
        // and is expected to be locked.
        BuildingInfo target = Buildings().First(b => b.GetSpawnRow() == 1), locked = Buildings().Last();
        MapScreenGUIController gui = On<MapScreenGUIController>("GameControl");
        PointAt(locked);
        Assert.Equal("Locked", gui.lockedText.text);
        PointAt(target);
        Assert.Equal(target.buildingName, gui.buildingNameText.text);
        Assert.Equal(string.Empty, gui.lockedText.text);
        // Hovering an attackable building tints its sprite yellow.
        Assert.Equal(Color.yellow, target.GetComponentInChildren<SpriteRenderer>().color);

        Vector3 camStart = Camera.main.transform.position;
        Input.SetMouseButton(0, true);
        Host.Frame();
        Input.SetMouseButton(0, false);
        // The building type is saved without Unity's "(Clone)" suffix.
        Assert.Equal(target.name.Replace("(Clone)", ""), PlayerPrefs.GetString("currentBuildingType"));
        Assert.Equal(target.GetNumberOfFloors(), PlayerPrefs.GetInt("currentBuildingTotalFloors"));
        // The test expects spawn row 0 to be stored, together with a "Row0Index<n>" key for the
        // building's index.
        Assert.Equal(0, PlayerPrefs.GetInt("currentBuildingSpawnRow"));
        Assert.Equal(target.name.Replace("(Clone)", ""), PlayerPrefs.GetString("Row0Index" + target.GetSpawnIndex()));
        // The click spawns a fade layer and moves the camera toward the target; after about 2 s
        // the gameplay scene is loaded.
        Assert.NotNull(GameObject.Find("FadeToBlackLayer(Clone)"));
        Host.Run(1f);
        Assert.True(Vector3.Distance(Camera.main.transform.position, target.transform.position) < Vector3.Distance(camStart, target.transform.position));
        Host.Run(1.1f);
        Assert.Equal("Gameplay", Application.loadedLevelName);
    }

    [Fact]
    public void C2_ACompletedBuildingIsNotLabelledLocked()
    {
        NewCity();
        BuildingInfo first = Buildings().First();
        // Saving the first building as the one to attack, with two floors, lets a SaveGameManager
        // in the next run read it and mark it complete.
        GameObject.Find("GameControl").GetComponent<MapSaveLoad>().SetBuildingToAttack(first.name, 2, first.GetSpawnRow(), first.GetSpawnIndex());
        var run = new GameObject("RunControl").AddComponent<SaveGameManager>();
        Assert.Equal(2, run.GetCurrentBuildingTotalFloors());
        run.SetCurrentBuildingAsComplete();
        Host.LoadScene(MetaScenes.City);
        Host.Run(0.1f);
        BuildingInfo done = Buildings().First();
        Assert.True(done.GetIsCompleted());
        PointAt(done);
        // A completed building shows an empty locked text when hovered, not "Locked".
        Assert.Equal(string.Empty, GameObject.Find("GameControl").GetComponent<MapScreenGUIController>().lockedText.text);
    }
}

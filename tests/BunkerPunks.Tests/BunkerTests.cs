using System.Linq;
using BunkerPunks.Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The bunker scene, "RecruitPunks", as the start builds it.</summary>
public class BunkerTests : TestBase
{
    const int Tiles = BunkerScene.Tiles;
    static T On<T>(string name) => GameObject.Find(name).GetComponent<T>();

    static void StartBunker()
    {
        Program.Setup();
        Host.LoadScene(BunkerScene.Name);
        Host.Run(0.5f);
    }

    [Fact]
    public void B1_NewGameLaysOutTheStartingBunker()
    {
        StartBunker();
        Assert.Empty(Debug.Errors);
        RoomManager rooms = On<RoomManager>("SimGameControl");
        string[] built = rooms.rooms.Select(r => r.GetComponent<RoomAttributes>().GetRoom()).Where(r => r != null).Select(r => r.name).ToArray();
        Assert.Equal(3, built.Length);
        Assert.Contains("Quarters", built);
        Assert.Equal(3, On<CharacterManager>("SimGameControl").GetCurrentCharacterCount());
        Assert.Equal("500", On<SimGUIControl>("GUIControl").credsText.text);
        Assert.True(((RectTransform)rooms.rooms[Tiles - 1]).anchoredPosition.y > 1000, "tiles past the available ones are hidden");
        Assert.True(((RectTransform)rooms.rooms[3]).anchoredPosition.y < 1000, "one empty tile shows");
        Assert.True(GameObject.Find("TutorialPanel").activeSelf);
        Assert.Equal(1, On<SimSaveLoad>("SimGameControl").GetHasSeenBunker());
    }

    static RoomAttributes Tile(int i) => On<RoomManager>("SimGameControl").rooms[i].GetComponent<RoomAttributes>();
    static BunkerAttributes Bunker => On<BunkerAttributes>("SimGameControl");
    static void Click(Component c) { c.GetComponent<Button>().OnPointerClick(null); Host.Frame(); }
    static string LastSound => FMOD_StudioSystem.Played.Last().path;

    [Fact]
    public void B2_BuildARoomOnAnEmptyTileForCreds()
    {
        StartBunker();
        Click(Tile(3));
        RoomPanelController panel = On<SimGUIControl>("GUIControl").roomSelectionPanel.GetComponent<RoomPanelController>();
        Assert.True(panel.gameObject.activeSelf);
        RoomButton free = panel.btns.Select(b => b.GetComponent<RoomButton>()).First(b => b.GetComponent<Button>().interactable);
        Assert.DoesNotContain(panel.btns, b => b.GetComponent<RoomButton>().GetRoomPrefab()?.name == "Lab");

        Bunker.SetCreds(150);
        Click(free);
        Assert.Null(Tile(3).GetRoom());
        Assert.Equal("event:/ui/bunker/cannot_build", LastSound);

        Bunker.SetCreds(500);
        Click(free);
        Assert.Equal(free.GetRoomPrefab(), Tile(3).GetRoom());
        Assert.Equal(300, Bunker.GetCreds());
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal(free.GetRoomPrefab().name, PlayerPrefs.GetString("Room3"));
    }

    [Fact]
    public void B3_BuyAnUpgradeThenRaiseItsTier()
    {
        StartBunker();
        RoomAttributes quarters = Tile(0);
        Click(quarters.upgradeBtn1);
        RoomPanelController panel = On<SimGUIControl>("GUIControl").roomUpgradePanel.GetComponent<RoomPanelController>();
        Assert.True(panel.gameObject.activeSelf);
        Click(panel.btns[0]);
        Assert.Equal("Bunks", quarters.GetUpgrade1().name);
        Assert.Equal(1, quarters.GetUpgrade1Tier());
        Assert.Equal("1/3", quarters.tierText1.text);
        Assert.Equal(400, Bunker.GetCreds());

        Click(quarters.upgradeBtn1);
        Assert.Equal(2, quarters.GetUpgrade1Tier());
        Assert.Equal(200, Bunker.GetCreds());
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
        UnityEngine.EventSystems.ExecuteEvents.Execute(Tile(0).gameObject, new UnityEngine.EventSystems.PointerEventData(null), UnityEngine.EventSystems.ExecuteEvents.pointerEnterHandler);
        Host.Run(0.5f);
        Assert.Equal(string.Empty, info.nameText.text);
        Host.Run(0.5f);
        Assert.Equal("Quarters", info.nameText.text);
        Assert.Equal("The quarters.", info.descriptionText.text);
    }
}

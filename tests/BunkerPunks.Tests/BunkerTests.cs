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
}

/*
 * Checks that sound events reach the FMOD stub's Played list. The first test covers a button click
 * and a rollover through the UI sound components. The second covers a door that plays its opening
 * sound at the door's own position once the player comes near. Each test builds its objects inside
 * Host.Build, advances time with Host.Frame or Host.Run, and reads the most recently played event.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The sound players that stand on PlayerAudioController: UI sounds (AudioController) and 3D sounds (AI_AudioController).</summary>
public class AudioTests : TestBase
{
    /// <summary>
    /// The most recent entry in Played; Last throws if nothing has played yet.
    /// </summary>
    static FMOD.Studio.EventInstance Last => FMOD_StudioSystem.Played.Last();

    [Fact]
    public void X1_ButtonClickAndRolloverPlayTheirUiSounds()
    {
        Host.Build(() => { _ = FMOD_StudioSystem.instance; return new GameObject("AudioControl").AddComponent<AudioController>(); });
        var button = Host.Build(() => new GameObject("NewGameButton", typeof(RectTransform)).AddComponent<Button>());
        var click = button.gameObject.AddComponent<OnClickPlaySound>();
        var rollover = button.gameObject.AddComponent<OnRolloverPlaySound>();
        // Wired as a persistent listener, the way the inspector would wire it, so the button's
        // Invoke looks up PlayClickSound by name on the click component.
        button.onClick.AddPersistentListener(click, "PlayClickSound");
        Host.Frame();

        // A null event is passed because the stub Button ignores its event data.
        button.OnPointerClick(null);
        Assert.Equal("event:/ui/btn_normal", Last.path);
        Assert.Equal(1, Last.starts);

        rollover.OnRollOver();
        Assert.Equal("event:/ui/btn_rollover_main", Last.path);

        // Played holds one click and one rollover, so a count still at 2 after this muted click
        // means the click played nothing.
        click.SetMute(true);
        button.OnPointerClick(null);
        Assert.Equal(2, FMOD_StudioSystem.Played.Count);
    }

    [Fact]
    public void G7_DoorOpensForThePlayerWithItsSoundAtTheDoor()
    {
        var door = Host.Build(() =>
        {
            _ = FMOD_StudioSystem.instance;
            var go = new GameObject("Door");
            go.transform.position = new Vector3(10, 0, 0);
            var box = go.AddComponent<BoxCollider>();
            box.isTrigger = true; box.size = new Vector3(2, 2, 2);
            go.AddComponent<AI_AudioController>();
            var d = go.AddComponent<DoorControl>();
            d.doorContainer = new GameObject("DoorPanel").transform;
            d.doorContainer.parent = go.transform;
            d.doorContainer.localPosition = Vector3.zero;
            d.soundOpen = "event:/door/open";
            return d;
        });
        var player = Host.Build(() => { var p = new GameObject("Player"); p.tag = "Player"; p.AddComponent<CharacterController>(); p.transform.position = new Vector3(0, 0, 0); return p; });
        Host.Run(0.1f);
        Assert.DoesNotContain(FMOD_StudioSystem.Played, e => e.path == "event:/door/open");

        // The door's trigger box is 2 units wide and centred at x 10, so it spans 9 to 11: 9.5 is
        // inside it, while the start at 0 is not.
        player.transform.position = new Vector3(9.5f, 0, 0);
        Host.Run(1f);
        Assert.Equal("event:/door/open", Last.path);
        Assert.Equal(new Vector3(10, 0, 0), Last.position);
        Assert.True(Last.released);
        Assert.True(door.doorContainer.position.x < 8.1f, "the panel slid open by the door's width");
    }
}

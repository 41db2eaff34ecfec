using System;
using System.IO;
using BunkerPunks.Start;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh stand-in engine for each test, with its PlayerPrefs file in a temporary folder.</summary>
public abstract class TestBase : IDisposable
{
    /// <summary>
    /// Each test instance gets its own GUID-named folder, so prefs files never meet. Host and
    /// PlayerPrefs are static, which is why the assembly runs tests one at a time.
    /// </summary>
    protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "bunkerpunks-test-" + Guid.NewGuid().ToString("N"), "prefs.txt");

    protected TestBase()
    {
        // The engine state is cleared first, then pointed at this test's own prefs file.
        Host.Reset();
        PlayerPrefs.FilePath = prefsFile;
    }

    public void Dispose()
    {
        Host.Reset();
        // Deletes the whole folder, including any screenshots written into it.
        if (Directory.Exists(Path.GetDirectoryName(prefsFile))) Directory.Delete(Path.GetDirectoryName(prefsFile), true);
    }

    /// <summary>A scene object with one component, made as a scene load makes it (Awake after its fields are set).</summary>
    protected static T Make<T>(string name, Action<T> set = null) where T : Component =>
        Host.Build(() => { T c = new GameObject(name).AddComponent<T>(); set?.Invoke(c); return c; });

    /// <summary>The game as it starts: its main menu (which starts the analytics) for a frame, then the scene.</summary>
    protected static void StartAt(string scene)
    {
        Program.Setup();
        Host.LoadScene(MenuScenes.Menu);
        Host.Frame();
        Host.LoadScene(scene);
    }

    /// <summary>The pointer enters, or leaves, a UI object: the EventSystem calls its pointer handlers.</summary>
    protected static void Enter(Component c) { ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler); Host.Frame(); }
    protected static void Leave(Component c) { ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerExitHandler); Host.Frame(); }

    /// <summary>A mouse click: pressed on the button's pixel (the overlay canvas's units are pixels), then released on it.</summary>
    protected static void MouseClick(Component c)
    {
        // On an overlay canvas a world position is a screen pixel, so it can serve directly as the
        // mouse position.
        Input.mousePosition = c.transform.position;
        Input.SetMouseButton(0, true);
        Host.Frame();
        Input.SetMouseButton(0, false);
        Host.Frame();
    }

    protected static void Press(KeyCode key)
    {
        Input.Set(key, true);
        Host.Frame();
        // The key is released with no frame after it, so it is held for exactly one frame.
        Input.Set(key, false);
    }
}

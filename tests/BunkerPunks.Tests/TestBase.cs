using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh stand-in engine for each test, with its PlayerPrefs file in a temporary folder.</summary>
public abstract class TestBase : IDisposable
{
    protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "bunkerpunks-test-" + Guid.NewGuid().ToString("N"), "prefs.txt");

    protected TestBase()
    {
        Host.Reset();
        PlayerPrefs.FilePath = prefsFile;
    }

    public void Dispose()
    {
        Host.Reset();
        if (Directory.Exists(Path.GetDirectoryName(prefsFile))) Directory.Delete(Path.GetDirectoryName(prefsFile), true);
    }

    /// <summary>A scene object with one component, made as a scene load makes it (Awake after its fields are set).</summary>
    protected static T Make<T>(string name, Action<T> set = null) where T : Component =>
        Host.Build(() => { T c = new GameObject(name).AddComponent<T>(); set?.Invoke(c); return c; });

    protected static void Press(KeyCode key)
    {
        Input.Set(key, true);
        Host.Frame();
        Input.Set(key, false);
    }
}

// Stand-in for FMOD Studio's Unity integration (FMOD.Studio, FMOD_StudioSystem, FMOD_StudioEventEmitter).
// It plays nothing: it keeps every event that was created, with its path, start, stop, release, position and parameters,
// so that the host or a test can see what the game played.
using System.Collections.Generic;
using UnityEngine;

namespace FMOD
{
    public enum RESULT { OK, ERR_EVENT_NOTFOUND }
}

namespace FMOD.Studio
{
    public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }
    public struct _3D_ATTRIBUTES { public Vector3 position; }

    public static class UnityUtil
    {
        public static _3D_ATTRIBUTES to3DAttributes(Vector3 pos) => new _3D_ATTRIBUTES { position = pos };
    }

    public class ParameterInstance
    {
        readonly EventInstance owner; readonly string name;
        internal ParameterInstance(EventInstance owner, string name) { this.owner = owner; this.name = name; }
        public RESULT setValue(float v) { owner.parameters[name] = v; return RESULT.OK; }
        public RESULT getValue(out float v) { owner.parameters.TryGetValue(name, out v); return RESULT.OK; }
    }

    public class EventInstance
    {
        public readonly string path;
        public readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public int starts { get; private set; }
        public bool playing { get; private set; }
        public bool released { get; private set; }
        public STOP_MODE? stoppedWith { get; private set; }
        public float volume { get; private set; } = 1;
        public Vector3 position { get; private set; }
        internal EventInstance(string path) { this.path = path; }
        public RESULT start() { starts++; playing = true; return RESULT.OK; }
        public RESULT stop(STOP_MODE mode) { playing = false; stoppedWith = mode; return RESULT.OK; }
        public RESULT release() { released = true; return RESULT.OK; }
        public RESULT setVolume(float v) { volume = v; return RESULT.OK; }
        public RESULT set3DAttributes(_3D_ATTRIBUTES a) { position = a.position; return RESULT.OK; }
        public RESULT setParameterValue(string name, float v) { parameters[name] = v; return RESULT.OK; }
        public RESULT getParameter(string name, out ParameterInstance p) { p = new ParameterInstance(this, name); return RESULT.OK; }
        public override string ToString() => path;
    }
}

/// <summary>The FMOD system object, "FMOD_StudioSystem" in the scene; it is made when first asked for.</summary>
public class FMOD_StudioSystem : MonoBehaviour
{
    /// <summary>Every event instance made since the engine was reset, in order.</summary>
    public static readonly List<FMOD.Studio.EventInstance> Played = new List<FMOD.Studio.EventInstance>();
    static FMOD_StudioSystem current;
    public static FMOD_StudioSystem instance
    {
        get
        {
            if (current) return current;
            GameObject go = GameObject.Find("FMOD_StudioSystem");
            current = go != null ? go.GetComponent<FMOD_StudioSystem>() : null;
            if (current) return current;
            go = new GameObject("FMOD_StudioSystem");
            DontDestroyOnLoad(go);
            return current = go.AddComponent<FMOD_StudioSystem>();
        }
    }
    /// <summary>An instance of the event at path; an empty or malformed path is not found: an error is logged and null returned.</summary>
    public FMOD.Studio.EventInstance GetEvent(string path)
    {
        if (string.IsNullOrEmpty(path) || !path.StartsWith("event:/")) { Debug.LogError("FMOD Error: event not found: " + path); return null; }
        var e = new FMOD.Studio.EventInstance(path);
        Played.Add(e);
        return e;
    }
    public void PlayOneShot(string path, Vector3 position)
    {
        FMOD.Studio.EventInstance e = GetEvent(path);
        if (e == null) return;
        e.set3DAttributes(FMOD.Studio.UnityUtil.to3DAttributes(position));
        e.start();
        e.release();
    }
}

public class FMOD_StudioEventEmitter : MonoBehaviour
{
    public string path = "";
}

// Stand-in for the Unity player loop (UnityEngine): the host (the start or a test) builds scenes and drives frames here.
// Lifecycle: Awake and OnEnable when an object comes alive, Start before its first Update, then FixedUpdate, Update and LateUpdate;
// coroutines, delayed Destroy and Application.LoadLevel are carried out by the same loop.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> Live = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static int assetDepth, deferDepth;
        static readonly List<Component> deferred = new List<Component>();
        static string pendingLevel;
        internal static bool AssetMode => assetDepth > 0;
        /// <summary>Called after each Update pass (iTween's moves run here).</summary>
        internal static event Action AfterUpdate;

        /// <summary>Registers the builder of a scene that Application.LoadLevel can load by name.</summary>
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Builds a prefab (an asset outside the scene: no lifecycle runs on it) and registers it under a Resources path.</summary>
        public static GameObject Prefab(string path, Action<GameObject> build)
        {
            assetDepth++;
            try
            {
                var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
                build?.Invoke(go);
                if (path.Length > 0) Resources.Register(path, go);
                return go;
            }
            finally { assetDepth--; }
        }
        /// <summary>Runs build with lifecycle calls held back; Awake and OnEnable then run for everything it made, as a scene load does.</summary>
        public static T Build<T>(Func<T> build)
        {
            deferDepth++;
            T result;
            try { result = build(); }
            finally { deferDepth--; }
            if (deferDepth == 0) FlushDeferred();
            return result;
        }

        /// <summary>Loads a scene now: every object not kept by DontDestroyOnLoad goes, then the scene's builder runs.</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings."); return; }
            foreach (GameObject go in Live.Where(g => g.transform.parent == null && !g.transform.root.gameObject.keptOnLoad).ToList()) DestroyNow(go);
            Application.loadedLevelName = name;
            // LoadScene itself sends no OnLevelWasLoaded message, which Unity's
            // Application.LoadLevel sends to scripts after a load.
            Build(() => { build(); return 0; });
        }
        internal static void RequestLoad(string name) => pendingLevel = name;

        /// <summary>Removes every object, pending call and registration: a fresh engine for the next test or start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Live.ToList()) DestroyNow(go);
            Live.Clear(); behaviours.Clear(); startQueue.Clear(); doomed.Clear(); scenes.Clear(); deferred.Clear();
            Coroutines.Clear(); Resources.Clear(); Physics.Reset(); Input.Reset(); Time.Reset(); Debug.Clear(); AfterUpdate = null;
            pendingLevel = null; Application.Reset(); PlayerPrefs.Reset();
            FMOD_StudioSystem.Played.Clear(); Cloud.Analytics.UnityAnalytics.Reset(); iTween.Reset();
        }

        internal static void Register(GameObject go) => Live.Add(go);
        internal static void SetAsset(GameObject go, bool asset)
        {
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
            {
                GameObject g = t.gameObject;
                if (g.isAsset == asset) continue;
                g.isAsset = asset;
                if (asset) { Live.Remove(g); foreach (Component c in g.components) if (c is MonoBehaviour mb) behaviours.Remove(mb); }
                else { Live.Add(g); foreach (Component c in g.components) Added(c); }
            }
        }

        internal static void Added(Component c)
        {
            if (c is Collider col) Physics.colliders.Add(col);
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (deferDepth > 0) deferred.Add(mb);
            else if (c.gameObject.activeInHierarchy) Wake(mb);
        }
        static void FlushDeferred()
        {
            List<Component> list = deferred.ToList();
            deferred.Clear();
            foreach (MonoBehaviour mb in list) if (!mb.destroyed && mb.gameObject.activeInHierarchy && !mb.awoken) { mb.awoken = true; Messages.Call(mb, "Awake"); }
            foreach (MonoBehaviour mb in list) if (!mb.destroyed && mb.isActiveAndEnabled) Messages.Call(mb, "OnEnable");
            foreach (MonoBehaviour mb in list) QueueStart(mb);
        }
        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Messages.Call(mb, "Awake"); }
            if (!mb.destroyed && mb.isActiveAndEnabled) { Messages.Call(mb, "OnEnable"); QueueStart(mb); }
        }
        static void QueueStart(MonoBehaviour mb)
        {
            if (mb.started || mb.startQueued || mb.destroyed || !mb.isActiveAndEnabled) return;
            mb.startQueued = true;
            startQueue.Add(mb);
        }
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.isAsset) return;
            var all = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
                if (mb.gameObject.activeInHierarchy == nowActive) all.Add(mb);
            if (deferDepth > 0) { if (nowActive) deferred.AddRange(all); return; }
            foreach (MonoBehaviour mb in all)
            {
                if (nowActive) Wake(mb);
                else { if (mb.enabled) Messages.Call(mb, "OnDisable"); Coroutines.Stop(mb, c => true); }
            }
        }
        internal static void EnabledChanged(MonoBehaviour mb, bool on)
        {
            if (deferDepth > 0) return;
            if (on) Wake(mb); else Messages.Call(mb, "OnDisable");
        }

        internal static void ScheduleDestroy(Object obj, float t) => doomed.Add((obj, Time.time + t));
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList()) if (!(c is Transform)) DestroyNow(c);
                go.transform.parentField?.children.Remove(go.transform);
                go.transform.parentField = null;
                go.transform.destroyed = true;
                go.destroyed = true;
                Live.Remove(go);
                return;
            }
            if (obj is Component comp)
            {
                if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
                if (comp is MonoBehaviour mb && !comp.gameObject.isAsset)
                {
                    if (mb.isActiveAndEnabled && mb.awoken) Messages.Call(mb, "OnDisable");
                    if (mb.awoken) Messages.Call(mb, "OnDestroy");
                    Coroutines.Stop(mb, c => true);
                    behaviours.Remove(mb);
                }
                if (comp is Collider col) Physics.colliders.Remove(col);
                comp.gameObject.components.Remove(comp);
            }
            obj.destroyed = true;
        }

        /// <summary>Runs one frame of dt seconds (before Time.timeScale).</summary>
        public static void Frame(float dt = 1f / 60)
        {
            // Of the per-frame messages this loop sends by name only FixedUpdate, Update and
            // LateUpdate; Unity's loop also sends OnGUI and rendering messages such as
            // OnBecameVisible and OnPreRender.
            Input.BeginFrame();
            Time.BeginFrame(dt);
            RunStarts();
            int steps = Time.TakeFixedSteps();
            for (int i = 0; i < steps; i++)
            {
                Time.inFixedStep = true;
                foreach (MonoBehaviour mb in Updatable()) Messages.Call(mb, "FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Coroutines.Resume(Coroutines.Wait.FixedUpdate);
                Time.inFixedStep = false;
            }
            Physics.MouseEvents();
            foreach (MonoBehaviour mb in Updatable()) Messages.Call(mb, "Update");
            Coroutines.Resume(Coroutines.Wait.Frame);
            // iTween itself moves objects from its own component's Update; here its moves run
            // after every script's Update and the coroutines resumed after it.
            AfterUpdate?.Invoke();
            foreach (MonoBehaviour mb in Updatable()) Messages.Call(mb, "LateUpdate");
            Coroutines.Resume(Coroutines.Wait.EndOfFrame);
            foreach (var d in doomed.Where(d => d.at <= Time.time).ToList()) { doomed.Remove(d); DestroyNow(d.obj); }
            if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; LoadScene(level); }
        }
        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Run(float seconds, float dt = 1f / 60)
        {
            for (float t = 0; t < seconds; t += dt) Frame(dt);
        }
        static List<MonoBehaviour> Updatable() => behaviours.Where(mb => mb.started && !mb.destroyed && mb.isActiveAndEnabled).ToList();
        static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                List<MonoBehaviour> batch = startQueue.ToList();
                startQueue.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    mb.startQueued = false;
                    if (mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
                    mb.started = true;
                    Messages.Call(mb, "Start");
                }
            }
        }
    }
}

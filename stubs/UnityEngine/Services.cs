// Stand-in for Unity's engine services (UnityEngine): Time, Input, Application, Screen, Cursor, Debug, PlayerPrefs, Resources.
// Input is set by the host for the next frame; PlayerPrefs live in memory and Save writes them to a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static float scaledDelta, fixedAccumulator;
        internal static bool inFixedStep;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// In a fixed step this gives fixedDeltaTime multiplied by timeScale, unlike Unity, whose
        /// deltaTime inside FixedUpdate is fixedDeltaTime itself; here the number of fixed steps
        /// also follows timeScale, because the accumulator gathers scaled time.
        /// </summary>
        public static float deltaTime => inFixedStep ? fixedDeltaTime * timeScale : scaledDelta;
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }
        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt; unscaledTime += dt;
            scaledDelta = dt * timeScale; time += scaledDelta;
            fixedAccumulator += scaledDelta;
        }
        internal static int TakeFixedSteps()
        {
            if (fixedDeltaTime <= 0) return 0;
            // Nothing caps the steps taken in one frame, unlike Unity, which limits a frame's time
            // to Time.maximumDeltaTime. For example, a 1-second frame at 0.02 gives floor(50.0001)
            // = 50 steps, and the 1e-4 keeps a quotient such as 49.99999 from losing a step.
            int n = (int)Math.Floor(fixedAccumulator / fixedDeltaTime + 1e-4);
            fixedAccumulator -= n * fixedDeltaTime;
            return n;
        }
        internal static void Reset() { time = unscaledTime = scaledDelta = fixedAccumulator = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Mouse0, Mouse1, Mouse2
    }

    /// <summary>Keys, named buttons, axes and the mouse, as the host sets them for the next frame.</summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), next = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>(), prev = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; set; }

        /// <summary>Holds or releases a key, a named button ("Fire1", "PickupWeapon") or a mouse button ("mouse 0") from the next frame on.</summary>
        public static void Set(string name, bool pressed) { if (pressed) next.Add(name.ToLowerInvariant()); else next.Remove(name.ToLowerInvariant()); }
        public static void Set(KeyCode key, bool pressed) => Set(key.ToString(), pressed);
        public static void SetMouseButton(int button, bool pressed) => Set("mouse " + button, pressed);
        public static void SetAxis(string name, float value) => axes[name] = value;

        internal static void BeginFrame()
        {
            prev.Clear(); prev.UnionWith(held);
            held.Clear(); held.UnionWith(next);
            down.Clear(); down.UnionWith(held.Except(prev));
            up.Clear(); up.UnionWith(prev.Except(held));
        }
        internal static void Reset() { held.Clear(); next.Clear(); down.Clear(); up.Clear(); prev.Clear(); axes.Clear(); mousePosition = Vector3.zero; }
        static string Key(string k) => k.Length == 1 && char.IsDigit(k[0]) ? "alpha" + k : k.ToLowerInvariant();

        public static bool GetKey(KeyCode k) => held.Contains(k.ToString().ToLowerInvariant());
        public static bool GetKeyDown(KeyCode k) => down.Contains(k.ToString().ToLowerInvariant());
        /// <summary>
        /// A key name that was never set gives false here, unlike Unity, which throws an
        /// ArgumentException for a key name it does not know.
        /// </summary>
        public static bool GetKey(string k) => held.Contains(Key(k));
        public static bool GetKeyDown(string k) => down.Contains(Key(k));
        /// <summary>
        /// A button name that was never set gives false here, unlike Unity, which throws an
        /// ArgumentException for a button not set up in its input manager.
        /// </summary>
        public static bool GetButton(string b) => held.Contains(b.ToLowerInvariant());
        public static bool GetButtonDown(string b) => down.Contains(b.ToLowerInvariant());
        public static bool GetButtonUp(string b) => up.Contains(b.ToLowerInvariant());
        public static bool GetMouseButtonDown(int b) => down.Contains("mouse " + b);
        public static bool GetMouseButtonUp(int b) => up.Contains("mouse " + b);
        /// <summary>
        /// An axis comes back exactly as SetAxis left it, and one never set gives 0, unlike Unity,
        /// which throws an ArgumentException for an axis not set up in its input manager.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static bool isEditor => false;
        public static bool isQuitting { get; private set; }
        public static void LoadLevel(string name) => Host.RequestLoad(name);
        /// <summary>Quitting is recorded for the host, which stops its frame loop.</summary>
        public static void Quit() { isQuitting = true; Debug.Log("Application.Quit"); }
        /// <summary>Nothing is drawn here, so the screenshot is a blank image of the screen's size (a plain PPM file).</summary>
        public static void CaptureScreenshot(string path, int superSize = 1)
        {
            int w = Screen.width * Math.Max(1, superSize), h = Screen.height * Math.Max(1, superSize);
            using var f = File.Create(path);
            byte[] header = System.Text.Encoding.ASCII.GetBytes("P6\n" + w + " " + h + "\n255\n");
            f.Write(header, 0, header.Length);
            f.Write(new byte[w * h * 3], 0, w * h * 3);
        }
        internal static void Reset() { isQuitting = false; loadedLevelName = ""; }
    }

    public struct Resolution { public int width, height, refreshRate; public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz"; }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; set; }
        public static bool lockCursor { get; set; }
        public static bool showCursor { get; set; } = true;
        public static Resolution[] resolutions { get; set; } =
        {
            new Resolution { width = 1024, height = 768, refreshRate = 60 },
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };
        /// <summary>
        /// The new size takes effect at once here, while Unity applies a resolution change at the
        /// end of the current frame.
        /// </summary>
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public enum LogType { Log, Warning, Error, Exception }

    /// <summary>Prints with its level when echo is on, and keeps every entry for the host to read.</summary>
    public static class Debug
    {
        public static readonly List<(LogType type, string message)> Logged = new List<(LogType, string)>();
        public static bool echo;
        static void Add(LogType t, object m)
        {
            string s = m?.ToString() ?? "Null";
            Logged.Add((t, s));
            if (echo) Console.WriteLine((t == LogType.Log ? "" : "[" + t + "] ") + s);
        }
        public static void Log(object m) => Add(LogType.Log, m);
        public static void Log(object m, Object context) => Add(LogType.Log, m);
        public static void LogWarning(object m) => Add(LogType.Warning, m);
        public static void LogWarning(object m, Object context) => Add(LogType.Warning, m);
        public static void LogError(object m) => Add(LogType.Error, m);
        public static void LogError(object m, Object context) => Add(LogType.Error, m);
        public static void LogException(Exception e) => Add(LogType.Exception, e);
        public static IEnumerable<string> Errors => Logged.Where(l => l.type >= LogType.Error).Select(l => l.message);
        internal static void Clear() => Logged.Clear();
    }

    /// <summary>Preferences in memory for the run; Save writes them to FilePath, which the next start reads.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string filePath = Environment.GetEnvironmentVariable("BUNKERPUNKS_PREFS") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".bunkerpunks", "prefs.txt");
        /// <summary>Where Save writes; setting it drops what is in memory, so the file there is read again.</summary>
        public static string FilePath { get => filePath; set { filePath = value; prefs = null; } }
        static Dictionary<string, object> All
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(filePath))
                    foreach (string line in File.ReadAllLines(filePath))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string key = Uri.UnescapeDataString(p[1]), val = Uri.UnescapeDataString(p[2]);
                        prefs[key] = p[0] == "i" ? int.Parse(val) : p[0] == "f" ? float.Parse(val, System.Globalization.CultureInfo.InvariantCulture) : (object)val;
                    }
                return prefs;
            }
        }
        public static void SetInt(string key, int v) => All[key] = v;
        public static void SetFloat(string key, float v) => All[key] = v;
        public static void SetString(string key, string v) => All[key] = v ?? "";
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int def) => All.TryGetValue(key, out object v) && v is int i ? i : def;
        public static float GetFloat(string key) => GetFloat(key, 0);
        public static float GetFloat(string key, float def) => All.TryGetValue(key, out object v) && v is float f ? f : def;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string def) => All.TryGetValue(key, out object v) && v is string s ? s : def;
        public static bool HasKey(string key) => All.ContainsKey(key);
        public static void DeleteKey(string key) => All.Remove(key);
        public static void DeleteAll() => All.Clear();
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
            File.WriteAllLines(filePath, All.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(p.Key) + "\t" +
                Uri.EscapeDataString(p.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : p.Value.ToString())));
        }
        internal static void Reset() => prefs = null;
    }

    /// <summary>The game's content, registered by the host under Resources paths (prefabs built in code, blank art).</summary>
    public static class Resources
    {
        static readonly List<(string path, Object obj)> assets = new List<(string, Object)>();
        public static void Register(string path, Object obj) { assets.RemoveAll(a => a.path == path); assets.Add((path, obj)); }
        internal static void Clear() => assets.Clear();
        static Object As(Object o, Type t)
        {
            if (o == null || t == null || t.IsInstanceOfType(o)) return o;
            return o is GameObject go && typeof(Component).IsAssignableFrom(t) ? go.GetComponent(t) : null;
        }
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type t)
        {
            foreach (var a in assets) if (a.path == path && As(a.obj, t) != null) return As(a.obj, t);
            return null;
        }
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object[] LoadAll(string folder) => LoadAll(folder, typeof(Object));
        public static Object[] LoadAll(string folder, Type t)
        {
            string prefix = folder.Trim('/') + "/";
            return assets.Where(a => (prefix == "/" || a.path.StartsWith(prefix) || a.path == folder.TrimEnd('/')) && As(a.obj, t) != null).Select(a => As(a.obj, t)).ToArray();
        }
        public static T[] LoadAll<T>(string folder) where T : Object => LoadAll(folder, typeof(T)).Cast<T>().ToArray();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string name) => Application.LoadLevel(name);
    }
}
